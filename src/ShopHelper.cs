using UnityEngine;

/// <summary>
/// For a strip: keeps mC_ActiveItem, the item nearest the centre, as the strip moves. For the
/// vertical scroll: CenteredPosition, the height at which its strip sits centred.
/// </summary>
public class ShopHelper : MonoBehaviour {

	public ShopItem[] mA_Items;
	public Transform mT_Strip;
	public ShopItem mC_ActiveItem;
	public float CenteredPosition;

	private ShopWin mC_Window;

	public void Initialize(ShopWin window)
	{
		mC_Window = window;
		UpdateActiveItem();
	}

	void Update()
	{
		if(mC_Window != null && mC_Window.mC_ActiveHelper == this)
		{
			UpdateActiveItem();
		}
	}

	void UpdateActiveItem()
	{
		float best = float.MaxValue;
		foreach(ShopItem item in mA_Items)
		{
			float range = Math2D.GetRange(mT_Strip.localPosition.x, item.CenteredPostion);
			if(range < best)
			{
				best = range;
				mC_ActiveItem = item;
			}
		}
	}
}
