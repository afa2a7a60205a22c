/*
 * Forwards click, press and drag events on this object to Target as OnClickPad, OnPressPad and
 * OnDragPad messages; a Target without those handlers is not an error.
 */
using UnityEngine;

public class XUIPad : MonoBehaviour
{
	public GameObject Target;
	void OnClick ()
	{
		Target.SendMessage ("OnClickPad", SendMessageOptions.DontRequireReceiver);
	}
	
	void OnPress (bool pressed)
	{
		Target.SendMessage ("OnPressPad", pressed, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnDrag (Vector2 delta)
	{
		Target.SendMessage ("OnDragPad", delta, SendMessageOptions.DontRequireReceiver);
	}
}
