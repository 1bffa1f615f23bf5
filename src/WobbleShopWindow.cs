using UnityEngine;
using System.Collections.Generic;
public class WobbleShopWindow : WindowBase 
{

	/// <summary>
	/// Every ball and ramp goes in this list, because Initialize only sets up unlock state, sprites
	/// and the window link for items listed here.
	/// </summary>
	public List<WobbleItem> allItems =
		new List<WobbleItem>();

	public TweenPosition BallsPosition;

	public WobbleItem[] ballsArray;

	public WobbleItem[] rampsArray;

	public int INDEX;

	public GameObject ballPriceGO;

	public UILabel BallPriceLabel, CurrentMoneyLabel;

	public int BALL_INDEX;

	#region WINDOW LOGIC

	public override void Initialize()
	{
		base.Initialize();
		this.gameObject.SetActive(false);

		INDEX = 0;

        string ball_key = GameManager.GetInstance().GetBall();

        string ramp_key = GameManager.GetInstance().GetRamp();

        foreach (WobbleItem item in allItems)
        {
			bool state = GameManager.GetInstance().IsItemUnlocked(item.mS_Key);
			item.canPick = state;
			
			if(state)
			{
				item.mI_Price =0;
				if(item.myPriceGO!= null)
				item.myPriceGO.SetActive(false);
				if(item.mL_Price != null)
					item.mL_Price.text = "FREE";
				if(item.myPriceGO != null)
				{
					// Among unlocked items that have a price object, only the current ramp stays
					// white, which matches what HideRamps does later.
					if(item.mS_Key != GameManager.GetInstance().GetRamp())
						item.mySprite.color = Color.gray;
					else
						item.mySprite.color = Color.white;
				}
					
			}
			else
			if(item.mySprite != null)
				item.mySprite.color = Color.gray;

            item.Initialize(this);

            // The saved ball and ramp sprites are put on the in-game player and enemy at startup,
            // not only when the shop opens.
            if (item.mS_Key == ball_key)
            {

                Sprite ball_spr = item.gameObject.GetComponent<UI2DSprite>().sprite2D;

                IngameManager.GetInstance().player.ChangeSprite(ball_spr);
            }
            if (item.mS_Key == ramp_key)
            {
                Sprite ramp_spr = item.gameObject.GetComponent<UI2DSprite>().sprite2D;
                IngameManager.GetInstance().enemy.ChangeSprite(ramp_spr);
            }
        }
    }



     

    public override void OnEnter()
	{
		base.OnEnter();
		CurrentMoneyLabel.text = IngameManager.mI_Money.ToString();
		// Index 0 is taken to be a free ball, so its price badge is hidden without reading its
		// price.
		if(INDEX == 0)
		{
			ballPriceGO.SetActive(false);
		}
	}

	public override void OnExit()
	{
		base.OnExit();
	}

	#endregion

	#region PUBLIC METHODS UI

	public void Left()
	{
		// INDEX is kept within ballsArray, so ballsArray[INDEX] is always valid after a move.
		if(INDEX -1 <0)
		{
			Debug.LogWarning("Out of range LEFT");
			return;
		}

		INDEX --;
		TweenBalls(ballsArray[INDEX].ScrollPosition);
	}
	public void Right()
	{
		if(INDEX +1 >= ballsArray.Length )
		{
			Debug.LogWarning("Out of range RIGHT");
			return;
		}
		
		INDEX ++;
		TweenBalls(ballsArray[INDEX].ScrollPosition);
	}

	#endregion

	#region WORD LOGIC

	//WORLD METHOD FOR TWEEN THE POINTS
	private void TweenBalls(float value)
	{
		// Disabling the tween first stops a tween that is still running before from and to are
		// rewritten.
		BallsPosition.enabled = false;
		//CURRENT VALUE IS EQUAL TO THE ENDING...
		Vector3 V_Current = BallsPosition.to;
		//DESTINATION POSITION BASED ON VALUE 
		Vector3 V_Target = Vector3.right * value;

		BallsPosition.from = V_Current;

		BallsPosition.to = V_Target;

		BallsPosition.ResetToBeginning();
		BallsPosition.PlayForward();
	}
	//THIS METHOD IS CALLED FROM THE TWEENPOSITION EVENTS PANEL 
	public void EndTweenBalls()
	{
		//DISPLAY THE PRICE BASE ON THE PICK BALL CURRENTLY IS SELECTED
		//FOREACH BALLS IS SET A COST AND HELPER KEY FOR PICK THE POSSIBLE ITEM 
		//IS SAME HELP FOR RAMPS
		string answr =  "FREE";


		// EndTweenBalls reads INDEX after the tween ends, so the price shown belongs to the ball
		// that was scrolled to.
		if(ballsArray[INDEX].mI_Price  > 0)
		{
			//DIFFIRENT FROM 0 SHOW THE PRICE AND THE SPRITE GO
			answr = ballsArray[INDEX].mI_Price.ToString();

			ballPriceGO.SetActive(true);
		}
		else
		{
			//VALUE IS 0 - SHOW THE ANSWER AND HIDE THE PRICE
			
			ballPriceGO.SetActive(false);
		}
		
		BallPriceLabel.text=answr;

	}


	public void PickBall(WobbleItem ball)
	{

        // Keys are lowercased before unlocking and saving, while Initialize compares mS_Key as
        // written, so saved keys need lowercase item keys to match.
        string key = ball.mS_Key.ToLower();

       

        //IF IT CAN PICK ANYWAY 
        if (ball.canPick!=true)
		{
			//TO PICK WATCH HOW MUCH MONEY YOU HAVE
			//IF SUCK THEM WAY CANNOT UNLOCK 

			if(UnlockItem(key,ball.mI_Price))
			{
				//YEAH UNLOCK IT
				ball.mySprite.color = Color.white;
				ballPriceGO.SetActive(false);
				// canPick is not set here, so a later tap on this ball goes through UnlockItem
				// again with cost 0, unlocks it again and saves again.
				ball.mI_Price = 0;
				BallPriceLabel.text ="FREE";

                Sprite ball_spr = ball.gameObject.GetComponent<UI2DSprite>().sprite2D;

                IngameManager.GetInstance().player.ChangeSprite(ball_spr);

                GameManager.GetInstance().SetBallKey(key);
			}
			
			return;
		}

        //IF IT IS SELECTABLE -CHANGE THE CUERRENT BALL IN THE GAME 
        Sprite ball_spr2 = ball.gameObject.GetComponent<UI2DSprite>().sprite2D;

        IngameManager.GetInstance().player.ChangeSprite(ball_spr2);

        GameManager.GetInstance().SetBallKey(key);
    }

	public override void Close ()
	{
		base.Close ();

		if(WindowManager.GetInstance().OpenFromGame)
			WindowManager.GetInstance().ShowWindow(WINDOWSTYPES.LOSE);
		else
        WindowManager.GetInstance().ShowWindow(WINDOWSTYPES.MAIN);
	}

	public void PickBridge(WobbleItem ramp)
	{

        string key = ramp.mS_Key.ToLower();
        //IF IT CAN PICK ANYWAY 
        if (ramp.canPick != true)
		{
			//TO PICK WATCH HOW MUCH MONEY YOU HAVE
			//IF SUCK THEM WAY CANNOT UNLOCK 
			
			if(UnlockItem(key,ramp.mI_Price))
			{
				//YEAH UNLOCK IT
				ramp.myPriceGO.SetActive(false);
				ramp.mySprite.color = Color.white;
				ramp.mL_Price.text ="FREE";
				ramp.canPick = true;

                Sprite ramp_spr = ramp.gameObject.GetComponent<UI2DSprite>().sprite2D;
                IngameManager.GetInstance().enemy.ChangeSprite(ramp_spr);

                GameManager.GetInstance().SetRampKey(key);
                
                // After buying or picking a ramp, all other ramps are grayed so only the active
                // one shows white.
                HideRamps();
			}
			
			return;
		}

        Sprite ramp_spr2 = ramp.gameObject.GetComponent<UI2DSprite>().sprite2D;

        IngameManager.GetInstance().enemy.ChangeSprite(ramp_spr2);

        GameManager.GetInstance().SetRampKey(key);
        HideRamps();


    }

	//SO YOU NEVER SEE WHAT YOU DIDNT BUY!!
	private void HideRamps()
	{
		string helper =  GameManager.GetInstance().GetRamp();

		for(int i=0; i< rampsArray.Length; i++)
		{
			WobbleItem item = rampsArray[i];
			if(item.mS_Key != helper)
			{
				item.mySprite.color = Color.gray;
			}
			else
			{
				item.mySprite.color = Color.white;
			}
		}
	}
	public bool UnlockItem(string key, int cost)
	{
		// Money is only taken when the balance covers the cost, so it never goes negative. The new
		// balance and the unlock are saved right away.
		if(IngameManager.mI_Money>= cost)
		{
			//ACTIVE THIS BALL
			GameManager.GetInstance().UnlockItem(key);

			//REMOVE THE MONEY FOR THIS ITEM
			IngameManager.mI_Money-=cost;

			GameManager.GetInstance().SaveData();

			CurrentMoneyLabel.text = IngameManager.mI_Money.ToString();

			return true;
		}
		return false;
	}
	#endregion
}
