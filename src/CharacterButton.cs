/*
 * Shows one character in a shop list and turns a tap into either a purchase or a selection,
 * following the same LOCKED, UNLOCKED and SELECTED states as the block buttons. SetManager, SetID,
 * SetPrice and SetStatus must be called before a press, since buying calls UnlockCharacter on the
 * manager with myID. Selecting demotes whichever CharacterButton in the scene is selected. The
 * choice is kept in the manager's SelectedCharacter and saved through SaveCharacters rather than
 * Settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterButton : MonoBehaviour
{
	[SerializeField]
	private Text CharacterNameText;
	[SerializeField]
	private Text CharacterStatusText;
	[SerializeField]
	private Image CharacterImage;
	[SerializeField]
	private Image ButtonImage;


	private Characters myManager;

	private UnlockStatus status;
	private int myID;

	private int CharacterPrice;

	public void SetManager(Characters myManager)
	{
		this.myManager = myManager;
	}

	public void SetID(int id)
	{
		this.myID = id;
	}

	public void SetStatus(UnlockStatus newstatus)
	{
		this.status = newstatus;
		UpdateStatusText();
	}

	public void SetPrice(int price)
	{
		this.CharacterPrice = price;
		UpdateStatusText();
	}

	public void SetName(string name)
	{
		CharacterNameText.text = name;
	}

	public UnlockStatus GetStatus()
	{
		return this.status;
	}

	/// <summary>
	/// A locked character's price text is green when Settings.Coins is at least CharacterPrice and
	/// red when it is not. For example, 50 coins against 60 gives red.
	/// </summary>
	public void UpdateStatusText()
	{
		switch (status)
		{
		case UnlockStatus.LOCKED:
			CharacterStatusText.text = "Locked\nCosts: " + CharacterPrice;
			ButtonImage.color = Color.white;
			if (Settings.Coins >= CharacterPrice)
				CharacterStatusText.color = Color.green;
			else
				CharacterStatusText.color = Color.red;
			break;
		case UnlockStatus.UNLOCKED:
			CharacterStatusText.text = "Unlocked";
			CharacterStatusText.color = Color.green;
			ButtonImage.color = Color.white;
			break;
		case UnlockStatus.SELECTED:
			CharacterStatusText.text = "Selected";
			CharacterStatusText.color = Color.green;
			ButtonImage.color = Color.cyan;
			break;
		default:
			break;
		}
	}

	public void SetSprite(Sprite sprite)
	{
		CharacterImage.sprite = sprite;
	}

	public void ButtonPressed()
	{
		switch (status)
		{
		case UnlockStatus.LOCKED:
			// An unaffordable press is ignored. A paid unlock saves both the character data and
			// Settings, then refreshes every shop button so that their affordability colors match
			// the reduced coin count.
			if (Settings.Coins >= CharacterPrice)
			{
				Settings.Coins -= CharacterPrice;
				MenuNavigation.UpdateCoinDisplays();
				myManager.UnlockCharacter(myID);
				myManager.SaveCharacters();
				Settings.Save();
				status = UnlockStatus.UNLOCKED;
				Util.UpdateButtons();
				Util.UnlockAchievement("ACHIEVEMENT_ID_CHARACTER_UNLOCKED");
				UpdateStatusText();
			}
			break;
		case UnlockStatus.UNLOCKED:
			CharacterButton[] characterbuttons = Object.FindObjectsOfType<CharacterButton>();
			foreach (CharacterButton b in characterbuttons)
			{
				if (b.status == UnlockStatus.SELECTED)
					b.SetStatus(UnlockStatus.UNLOCKED);
			}
			this.SetStatus(UnlockStatus.SELECTED);
			// Unlike a block selection, this one is saved only through the manager. Settings.Save
			// is not called here.
			myManager.SelectedCharacter = myID;
			myManager.SaveCharacters();
			break;
		case UnlockStatus.SELECTED:
			break;
		default:
			break;
		}
	}
}
