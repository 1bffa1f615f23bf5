using UnityEngine;

public class ShopItem : MonoBehaviour
{

    //INDEX OF ITEM USED TO KNOW THE SFB 
    //TYPE OF ITEM BALL- RAMP
    //USED KEY STRING TO PICK THE ITEM 
    //IF IS ENABLED TO BE PICKED
    public int mI_ItemIndex;
    public SELECTOR_TYPE myType;
    public string mS_Key;
    public bool mB_IsEnabled;
    public float CenteredPostion;

    //THE SPRITE FOR THIS ITEM
    public UI2DSprite mySprite;

    //PRICE TO UNLOCK THIS ITEM
    public int mI_UnlockPrice = 50;

    /// <summary>
    /// The unlock check runs once on Awake, so a later purchase does not turn the sprite back from
    /// gray or re-enable the item by itself.
    /// </summary>
    void Awake()
    {
        if (GameManager.GetInstance().IsItemUnlocked(mS_Key))
        {
            mI_UnlockPrice = 0;
            mB_IsEnabled = true;
        }
        else
        {
            mySprite.color = Color.gray;
            mB_IsEnabled = false;
        }
    }

    public void TurnAnimator(bool state)
    {
    }
}
