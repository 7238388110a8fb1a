/*
 * Draws one shop entry for an upgradable pickup and buys its next level. MenuNavigation gives it
 * the manager, the index into the manager's Pickups array and the Define; SetDefine redraws at
 * once. The next level costs the current level times 20 coins. A purchase writes through the
 * manager's array, saves both pickups and Settings, and then asks Util to refresh the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class PickupButton : MonoBehaviour {


    [SerializeField]
    private Text PickupNameText;
    [SerializeField]
    private Text PickupLevelText;
    [SerializeField]
    private Text PickupCostText;
    [SerializeField]
    private Image PickupImage;
    [SerializeField]
    private Image ButtonImage;

    [SerializeField]
    private Image CoinImage;

   

    private Pickup.Define mydefine;
    private Pickup myManager;
    private int myID;

    public void SetDefine(Pickup.Define define) {
        this.mydefine = define;
        RedrawButton();
    }


    public void SetManager(Pickup pickup)
    {
        this.myManager = pickup;
    }

    public void SetID(int id)
    {
        this.myID = id;
    }

    public void RedrawButton() {
        PickupImage.sprite = mydefine.PickupSprite;
        PickupNameText.text = mydefine.PickupName;

        // At or above the maximum, the entry shows "Max", hides the price and coin icon, and turns
        // the button cyan.
        if (mydefine.pickup_level >= mydefine.max_pickup_level)
        {
            PickupLevelText.text = "Max";
            PickupCostText.gameObject.SetActive(false);
            CoinImage.gameObject.SetActive(false);
            ButtonImage.color = Color.cyan;
        }
        else
        {
            PickupLevelText.text = mydefine.pickup_level + " / " + mydefine.max_pickup_level;
            // The price is the level times 20, so level 2 shows "40 x"; the texts turn green when
            // Settings.Coins covers the price and red otherwise.
            PickupCostText.text = mydefine.pickup_level * 20 + " x";
            if (Settings.Coins >= mydefine.pickup_level * 20)
            {
                PickupCostText.color = Color.green;
                PickupLevelText.color = Color.green;
                PickupNameText.color = Color.green;

            }
            else
            {
                PickupCostText.color = Color.red;
                PickupLevelText.color = Color.red;
                PickupNameText.color = Color.red;
            }
        }
    }


    public void ButtonPressed()
    {
        // Repeats the level and coin checks from the redraw, so a press cannot buy past the
        // maximum or spend more coins than are held.
        if (mydefine.pickup_level < mydefine.max_pickup_level && Settings.Coins >= mydefine.pickup_level * 20)
        {
            Settings.Coins -= mydefine.pickup_level * 20;
            MenuNavigation.UpdateCoinDisplays();

           // The level is raised on the manager's entry at myID, then pickups and Settings are
           // saved so the coin deduction and the new level are stored together.
           myManager.Pickups[myID].pickup_level++;
           myManager.SavePickups();
            Settings.Save();
            Util.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
            Util.UpdateButtons();
        }
    }
}
