using System;
using UnityEngine;

/// <summary>
/// The playable characters. Unlocks are stored per index under "characters.N" and the selection
/// under "selected_character", the key WallSpawn.SpawnCharacterGhost reads; the first character is
/// always unlocked.
/// </summary>
public class Characters : MonoBehaviour
{
	[Serializable]
	public class CharacterDefine
	{
		public string CharacterName;
		public int Costs;
		public Sprite ShopSprite;
		public bool unlocked;
		// Characters that cannot be bought get no shop button.
		public bool unlockable = true;
		public AnimationClip idleanim;
		public AnimationClip walkanim;
		public AnimationClip jumpanim;
		public AnimationClip deathanim;
		public AudioClip PlayerSpecificMusic;
	}

	public CharacterDefine[] AllCharacters;
	public int SelectedCharacter;

	public void LoadCharacters()
	{
		AllCharacters[0].unlocked = true;
		for (int i = 1; i < AllCharacters.Length; i++)
		{
			AllCharacters[i].unlocked = PlayerPrefs.GetInt("characters." + i) > 0;
		}
		SelectedCharacter = PlayerPrefs.GetInt("selected_character");
	}

	public void SaveCharacters()
	{
		for (int i = 0; i < AllCharacters.Length; i++)
		{
			PlayerPrefs.SetInt("characters." + i, AllCharacters[i].unlocked ? 1 : 0);
		}
		PlayerPrefs.SetInt("selected_character", SelectedCharacter);
	}

	public void UnlockCharacter(int id)
	{
		AllCharacters[id].unlocked = true;
	}
}
