using UnityEngine;

/// <summary>
/// Shop entry for one ball or ramp, holding its price and key and forwarding taps to the window.
/// </summary>
public class WobbleItem : MonoBehaviour 
{
	public int mI_Price;
	
	public string mS_Key;

	public UILabel mL_Price;

	public UI2DSprite mySprite;
	//CLEAR SO WE MIGHT HIDE IT
	public GameObject myPriceGO;

	//FOR BALLS THIS VALUE IS TRUE
	public bool canPick;

	public bool scale;


	//RGB HAS ONE SCROLL FOR EASY CALCULTION OF THE POSITION.
	public float ScrollPosition;

	private WobbleShopWindow myWindow ; 

	public void Initialize(WobbleShopWindow mref)
	{
		myWindow = mref;
	}


	void Update()
	{
		//USED WHEN SCALE WORK IS TRUE
		if(scale)
		{
			float helpValue =  
				Mathf.Abs(transform.position.x);

			// This maps world x to a 0 to 1440 range, so an item 0.9 world units off center gives
			// about 360, which the next map turns into a scale of 0.25.
			helpValue = Math2D.Map(helpValue,0f,3.595505f, 0f, 1440f);
				
			Vector3 s =  Vector3.one;

			if(helpValue > 480)
			{
				s = Vector3.zero;
			}

			helpValue = Math2D.Map(helpValue, 0f, 480, 1f, 0f);

			// Past 480 the map turns negative, so the zero scale set above stays.
			if(helpValue >= 0)
				s =  Vector3.one * helpValue;

			transform.localScale = s;
				
		}
	}

	public void Pick()
	{
		if(scale)
		{
			//DISTANCE CHECK SO WE MIGHT NOT COLLECT THE WRONG ITEM , MUST BE VERY CLOSED 
			if(Math2D.GetRange(0f, transform.position.x) < 0.01f)
			{
				
				myWindow.PickBall(this);
			}

		}
		else
		{
			//JUST GO FOR IT 
			myWindow.PickBridge(this);
		}
	}


}
