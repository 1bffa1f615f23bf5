/*
 * Drives a shop window with two horizontally scrolled rows, spheres and ramps. The enabled
 * ShopScroll feeds drag steps into UpdateScroll and release into DropScroll, which tweens the row
 * to the active helper's item. SetActiveScroll switches the enabled scroll, the helper and the
 * vertical helper together, and UpwardScroll reads mC_ActiveHelperScroll from here. SelectItem
 * fills the labels for an item, and UnlockItem either logs a pick or buys the item with
 * IngameManager.mI_Money and saves through GameManager.
 */
using UnityEngine;

public class ShopWin : WindowBase
{
    //SELECTOR TYPES BALL -RAMP MENU
    public GameObject Sphere_PickerGO,
        Ramp_PickerGO;

    public ShopHelper Sphere_Helper, Ramp_Helper;

    public UILabel mLabel_PriceLabel, mLabel_ItemName ;

    public ShopScroll SphereInputScroll, RampInputScroll;

    public ShopScroll mC_ActiveScroll;
    public ShopHelper mC_ActiveHelper, mC_ActiveHelperScroll;
    public ShopHelper mC_SphereHelperScroll, mC_RampHelperScroll;

    public UILabel mL_UserMoney;
    public UILabel mL_ButtonState;

    public override void Initialize()
    {
        base.Initialize();
        // The window starts hidden, and both helpers receive a reference to this window before any
        // scrolling reaches them.
        this.gameObject.SetActive(false);

        Sphere_Helper.Initialize(this);

        Ramp_Helper.Initialize(this);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        mC_ActiveScroll = SphereInputScroll;
        mC_ActiveScroll.enabled = true;
        RampInputScroll.enabled = false;

        // The scroll, its input and its helper all reset to spheres, whichever was last active.
        mC_ActiveHelper = Sphere_Helper;

        

        mC_ActiveHelperScroll = mC_SphereHelperScroll;

        mL_UserMoney.text = IngameManager.mI_Money.ToString();
    }

    public override void OnExit()
    {
        base.OnExit();
    }


    #region PUBLIC METHODS FOR SHOP

    public void Back()
    {
        // Back always leads to the main menu, so a flag left by LoseWindow.OpenStore is cleared.
        WindowManager.GetInstance().OpenFromGame = false;
        WindowManager.GetInstance().HideWindow(myWindowType);
        WindowManager.GetInstance().ShowWindow(WINDOWSTYPES.MAIN);
    }

    #endregion

    #region ITEM SELECTION

    public ShopItem mC_CurrentItem;
    //THIS METHOD IS AN EVENT CONECTED WITH UITOGGLE 
    public void SelectItem(ShopItem item)
    {

        mC_CurrentItem = item;
        mLabel_ItemName.text = item.mS_Key;

        if(GameManager.GetInstance().IsItemUnlocked(item.mS_Key))
        {
            mL_ButtonState.text = "Pick";
        }
        else
        {
            mL_ButtonState.text = "Unlock";
        }


        mLabel_PriceLabel.text = item.mI_UnlockPrice.ToString();
    }

    /// <summary>
    /// Needs SelectItem to have set mC_CurrentItem first. A price equal to the balance is allowed:
    /// 50 money and a price of 50 leave 0, while 49 money only logs a warning and changes nothing.
    /// </summary>
    public void UnlockItem()
   {

        if (mC_CurrentItem.mB_IsEnabled)
        {
            Debug.Log(string.Format("Item Assigned ->{0}\nItem Type ->{1}", 
                mC_CurrentItem.mS_Key,
                mC_CurrentItem.myType.ToString()));
        }
        else
        {
            if (IngameManager.mI_Money >= mC_CurrentItem.mI_UnlockPrice)
            {
                IngameManager.mI_Money -= mC_CurrentItem.mI_UnlockPrice;

                GameManager.GetInstance().UnlockItem(mC_CurrentItem.mS_Key);
                GameManager.GetInstance().SaveData();

                Debug.Log(string.Format("Item Assigned ->{0}\nItem Type ->{1}",
                    mC_CurrentItem.mS_Key,
                    mC_CurrentItem.myType.ToString()));

                // Enabled from now on, so pressing again assigns the item instead of unlocking it.
                mC_CurrentItem.mB_IsEnabled = true;
                mC_CurrentItem.mySprite.color = Color.white;
                mC_CurrentItem.mI_UnlockPrice = 0;

                mLabel_PriceLabel.text = "0";

                mL_UserMoney.text = IngameManager.mI_Money.ToString();

                mL_ButtonState.text = "Pick";

            }
            else
            {
                Debug.LogWarning("Not enough cash!!! Extranger");
            }
        }
   }




    #endregion
    #region ITEM SCROLL UPDATE/DROP

    /// <summary>
    /// Negating makes the row follow the pointer: a move from x 100 to x 105 gives delta.x -5,
    /// negated to 5, so the row moves 5 right. Only x changes, and the sentinel delta is ignored.
    /// </summary>
    public void UpdateScroll(Vector3 delta)
    { 
        //FIRST CHECK DELTA IS VALID
        if(delta == Vector3.one * 200f)
        {
            return;
        }
        //INVERT DELTA
        delta = -delta;
        //CHANGE THE POSSITION OF SCROLL -GET AND ADD POSITION
        Vector3 Position = mC_ActiveScroll.transform.localPosition;
        Position.x += delta.x;

        mC_ActiveScroll.transform.localPosition = Position;
    }

    /// <summary>
    /// Tweens from wherever the drag left the row to the active helper's current item position,
    /// keeping y and setting z to 0. Which item counts as current comes from the helper.
    /// </summary>
    public void DropScroll()
    {
        //FIRST GET THE TRANSFORM POSITION FOR NELIEST ITEM
        float target_x = mC_ActiveHelper.mC_ActiveItem.CenteredPostion;
        Vector3 target = new Vector3(target_x, mC_ActiveScroll.transform.localPosition.y,0f);

        //SET THE TWEEN , ROUND MOVEMENT
        mC_ActiveScroll.mC_Tween.from = mC_ActiveScroll.transform.localPosition;
        mC_ActiveScroll.mC_Tween.to = target;

        // Resetting before playing restarts the tween from the new from value, even if a previous
        // snap is still running.
        mC_ActiveScroll.mC_Tween.ResetToBeginning();
        mC_ActiveScroll.mC_Tween.PlayForward();

    }

    public void SetActiveScroll( SELECTOR_TYPE myType)
    {

        if(myType == SELECTOR_TYPE.RAMP)
        {
            Debug.Log("RAMP SCROLL ENABLED");
            mC_ActiveScroll = RampInputScroll;
            mC_ActiveScroll.enabled = true;
            SphereInputScroll.enabled = false;
            mC_ActiveHelper = Ramp_Helper;
            
            mC_ActiveHelperScroll = mC_RampHelperScroll;
        }
        else
        {
            Debug.Log("SPHERE SCROLL ENABLED");
            mC_ActiveScroll = SphereInputScroll;
            mC_ActiveScroll.enabled = true;
            RampInputScroll.enabled = false;
            mC_ActiveHelper = Sphere_Helper;
            
            mC_ActiveHelperScroll = mC_SphereHelperScroll;
        }

        // Reselecting the helper's item refreshes the labels for the row now shown; if there is
        // none, the labels keep the previous row's item.
        if (mC_ActiveHelper.mC_ActiveItem!= null)
        {
            SelectItem(mC_ActiveHelper.mC_ActiveItem);
        }

    }


    #endregion
}
