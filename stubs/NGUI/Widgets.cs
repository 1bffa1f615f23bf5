// Stand-in for the NGUI widget kit: the widgets keep the state the scripts set; there is no renderer.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UI2DSprite : MonoBehaviour
{
	public Sprite sprite2D;
	public Color color = Color.white;
}

public class UIButton : MonoBehaviour
{
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
}

public class TweenRotation : MonoBehaviour
{
}
