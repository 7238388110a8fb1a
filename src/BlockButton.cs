/*
 * Shows one block style in a shop list and turns a tap into either a purchase or a selection. The
 * owner must call SetManager, SetID, SetPrice and SetStatus before a press, because buying writes
 * through the manager's blocks list at myID and the status text reads the price. Selecting clears
 * SELECTED from every other BlockButton in the scene, so at most one of them stays selected. The
 * chosen index is stored in Settings.SelectedBlockStyle.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlockButton : MonoBehaviour
{
	[SerializeField]
	private Text BlockNameText;
	[SerializeField]
	private Text BlockStatusText;
	[SerializeField]
	private Image BlockImage;
	[SerializeField]
	private Image ButtonImage;


	private WallSpawn myManager;

	private UnlockStatus status;
	private int myID;

	private int BlockStylePrice;

	public void SetManager(WallSpawn myManager)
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
		this.BlockStylePrice = price;
		UpdateStatusText();
	}

	public void SetName(string name)
	{
		BlockNameText.text = name;
	}

	public UnlockStatus GetStatus()
	{
		return this.status;
	}

	/// <summary>
	/// For a locked style the text is green when Settings.Coins covers the price (for example 100
	/// coins against a price of 80) and red otherwise. The color is refreshed only when this method
	/// runs, so a change in coins shows only after another call.
	/// </summary>
	public void UpdateStatusText()
	{
		switch (status)
		{
		case UnlockStatus.LOCKED:
			BlockStatusText.text = "Locked\nCosts: " + BlockStylePrice;
			ButtonImage.color = Color.white;
			if (Settings.Coins >= BlockStylePrice)
				BlockStatusText.color = Color.green;
			else
				BlockStatusText.color = Color.red;
			break;
		case UnlockStatus.UNLOCKED:
			BlockStatusText.text = "Unlocked";
			BlockStatusText.color = Color.green;
			ButtonImage.color = Color.white;
			break;
		case UnlockStatus.SELECTED:
			BlockStatusText.text = "Selected";
			BlockStatusText.color = Color.green;
			ButtonImage.color = Color.cyan;
			break;
		default:
			break;
		}
	}

	public void SetSprite(Sprite sprite)
	{
		BlockImage.sprite = sprite;
	}

	public void ButtonPressed()
	{
		switch (status)
		{
		// With too few coins the press does nothing. Otherwise the coins are taken, and the unlock
		// and the settings are saved before the status changes and the other buttons are redrawn.
		case UnlockStatus.LOCKED:
			if (Settings.Coins >= BlockStylePrice)
			{
				Settings.Coins -= BlockStylePrice;
				MenuNavigation.UpdateCoinDisplays();
				myManager.blocks[myID].unlocked = true;
				myManager.SaveBlocks();
				Settings.Save();
				status = UnlockStatus.UNLOCKED;
				Util.UpdateButtons();
				Util.UnlockAchievement("ACHIEVEMENT_ID_BLOCK_STYLE_UNLOCKED");
				UpdateStatusText();
			}
			break;
		case UnlockStatus.UNLOCKED:
			// Every BlockButton in the scene is searched, not just this list, to find and demote
			// the one that is currently selected.
			BlockButton[] blockbuttons = Object.FindObjectsOfType<BlockButton>();
			foreach (BlockButton b in blockbuttons)
			{
				if (b.status == UnlockStatus.SELECTED)
					b.SetStatus(UnlockStatus.UNLOCKED);
			}
			this.SetStatus(UnlockStatus.SELECTED);
			Settings.SelectedBlockStyle = myID;
			Settings.Save();
			break;
		case UnlockStatus.SELECTED:
			break;
		default:
			break;
		}
	}
}
