/*
 * A fire button that, after the base press or release handling, sets nextSprite on the UI2DSprite
 * of the same object to the press or release sprite.
 */
using UnityEngine;

public class FireButton : InputAxisButton
{
	
	public Sprite PressSprite;
	public Sprite ReleaseSprite;

	public override void Press ()
	{
		base.Press ();
		GetComponent<UI2DSprite>().nextSprite = PressSprite;
	}

	public override void Release ()
	{
		base.Release ();
		GetComponent<UI2DSprite>().nextSprite = ReleaseSprite;
	}
}
