/*
 * Gesture detectors that each read a list of touch snapshots, where each snapshot maps touch ids
 * to XTouchState. Element 0 holds the later snapshot: the up detectors look for Ended there after
 * a press in element 1. Analyze clears Triggered in the base class. A subclass then sets Triggered
 * when the snapshot shape and the phases match, and copies out the positions.
 */
using System.Collections.Generic;

public abstract class XGuestureState
{
	public bool Triggered;
	
	public virtual void Analyze (List<Dictionary<int, XTouchState>> t)
	{
		// Every override calls this first, so Triggered is false unless this call's checks pass;
		// the Point fields keep their last values when nothing triggers.
		Triggered = false;
	}
	
	protected bool SinglePress (XTouchState t00)
	{
		return t00.Phase == XTouchPase.Began;
	}
	
	protected bool SingleTouch (XTouchState t00)
	{
		return t00.Phase == XTouchPase.Stationary;
	}
	
	protected bool SingleMove (XTouchState t00)
	{
		return t00.Phase == XTouchPase.Moved;
	}
	
	protected bool SingleUp (XTouchState t00)
	{
		return t00.Phase == XTouchPase.Ended;
	}
	
	protected bool DoublePress (XTouchState t00, XTouchState t01)
	{
		// Counts as a double press when at least one finger has just begun and the other is either
		// also new or holding still.
		return (t00.Phase == XTouchPase.Began && t01.Phase == XTouchPase.Began) ||
				(t00.Phase == XTouchPase.Began && t01.Phase == XTouchPase.Stationary) ||
				(t00.Phase == XTouchPase.Stationary && t01.Phase == XTouchPase.Began);
	}
	
	protected bool DoubleTouch (XTouchState t00, XTouchState t01)
	{
		return t00.Phase == XTouchPase.Stationary && t01.Phase == XTouchPase.Stationary;
	}
	
	protected bool DoubleUp (XTouchState t00, XTouchState t01)
	{
		// Lifting either finger is enough to end the pair.
		return t00.Phase == XTouchPase.Ended || t01.Phase == XTouchPase.Ended;
	}
	
	protected bool DoubleMove (XTouchState t00, XTouchState t01)
	{
		// At least one finger is moving while the other is moving or holding still.
		return (t00.Phase == XTouchPase.Moved && t01.Phase == XTouchPase.Moved) ||
				(t00.Phase == XTouchPase.Moved && t01.Phase == XTouchPase.Stationary) ||
				(t00.Phase == XTouchPase.Stationary && t01.Phase == XTouchPase.Moved);
	}
}

public class XSinglePressGuestureState : XGuestureState
{
	public UnityEngine.Vector3 Point;
	
	public override void Analyze (List<Dictionary<int, XTouchState>> t)
	{
		base.Analyze (t);
		
		// Touches are read by dictionary key, so a single touch must be stored under key 0.
		if (t.Count > 0 && t[0].Count == 1)
		{
			Triggered = SinglePress (t[0][0]);
			
			if (Triggered)
			{
				Point = t[0][0].Position;
			}
		}
	}
}

public class XSingleTouchGuestureState : XGuestureState
{
	public UnityEngine.Vector3 Point;
	
	public override void Analyze (List<Dictionary<int, XTouchState>> t)
	{
		base.Analyze (t);
		
		if (t.Count > 0 && t[0].Count == 1)
		{
			Triggered = SingleTouch (t[0][0]);
			
			if (Triggered)
			{
				Point = t[0][0].Position;
			}
		}
	}
}

public class XSingleUpGuestureState : XGuestureState
{
	public UnityEngine.Vector3 Point;
	
	public override void Analyze (List<Dictionary<int, XTouchState>> t)
	{
		base.Analyze (t);
		
		if (t.Count > 0 && t[0].Count == 1)
		{
			Triggered = SingleUp (t[0][0]);
			
			if (Triggered)
			{
				Point = t[0][0].Position;
			}
		}
	}
}

public class XSingleTouchUpGuestureState : XGuestureState
{
	public UnityEngine.Vector3 Point;
	
	public override void Analyze (List<Dictionary<int, XTouchState>> t)
	{
		base.Analyze (t);
		
		// Needs two snapshots with one touch each: a lift now, after a press or hold in the
		// earlier snapshot, so a lift after a move does not count.
		if (t.Count > 1 && t[0].Count == 1 && t[1].Count == 1)
		{
			Triggered = SingleUp (t[0][0]) &&
						(SinglePress (t[1][0]) || SingleTouch (t[1][0]));
						
			if (Triggered)
			{
				Point = t[0][0].Position;
			}
		}
	}
}

public class XSingleMoveGuestureState : XGuestureState
{
	public UnityEngine.Vector3 Point;
	public UnityEngine.Vector3 Trans;
	
	public override void Analyze (List<Dictionary<int, XTouchState>> t)
	{
		base.Analyze (t);
		
		if (t.Count > 0 && t[0].Count == 1)
		{
			Triggered = SingleMove (t[0][0]);
			
			if (Triggered)
			{
				Point = t[0][0].Position;
				Trans = t[0][0].DeltaPosition;
			}
		}
	}
}

public class XSingleMoveUpGuestureState : XGuestureState
{
	public UnityEngine.Vector3 Point;
	public UnityEngine.Vector3 Trans;
	
	public override void Analyze (List<Dictionary<int, XTouchState>> t)
	{
		base.Analyze (t);
		
		if (t.Count > 1 && t[0].Count == 1 && t[1].Count == 1)
		{
			Triggered = SingleUp (t[0][0]) && (SingleMove (t[1][0]));
						
			if (Triggered)
			{
				Point = t[0][0].Position;
				// Trans is taken from the earlier snapshot, which is the last movement before the
				// finger lifted.
				Trans = t[1][0].DeltaPosition;
			}
		}
	}
}

public class XDoublePressGuestureState : XGuestureState
{
	public UnityEngine.Vector3 Point0;
	public UnityEngine.Vector3 Point1;
	
	public override void Analyze (List<Dictionary<int, XTouchState>> t)
	{
		base.Analyze (t);
		
		// Two touches are read under keys 0 and 1.
		if (t.Count > 0 && t[0].Count == 2)
		{
			Triggered = DoublePress (t[0][0], t[0][1]);
			
			if (Triggered)
			{
				Point0 = t[0][0].Position;
				Point1 = t[0][1].Position;
			}
		}
	}
}

public class XDoubleTouchGuestureState : XGuestureState
{
	public UnityEngine.Vector3 Point0;
	public UnityEngine.Vector3 Point1;
	
	public override void Analyze (List<Dictionary<int, XTouchState>> t)
	{
		base.Analyze (t);
		
		if (t.Count > 0 && t[0].Count == 2)
		{
			Triggered = DoubleTouch (t[0][0], t[0][1]);
			
			if (Triggered)
			{
				Point0 = t[0][0].Position;
				Point1 = t[0][1].Position;
			}
		}
	}
}

public class XDoubleUpGuestureState : XGuestureState
{
	public UnityEngine.Vector3 Point0;
	public UnityEngine.Vector3 Point1;
	
	public override void Analyze (List<Dictionary<int, XTouchState>> t)
	{
		base.Analyze (t);
		
		if (t.Count > 0 && t[0].Count == 2)
		{
			Triggered = DoubleUp (t[0][0], t[0][1]);
			
			if (Triggered)
			{
				Point0 = t[0][0].Position;
				Point1 = t[0][1].Position;
			}
		}
	}
}

public class XDoubleTouchUpGuestureState : XGuestureState
{
	public UnityEngine.Vector3 Point0;
	public UnityEngine.Vector3 Point1;
	
	public override void Analyze (List<Dictionary<int, XTouchState>> t)
	{
		base.Analyze (t);
		
		// Either finger lifting, after both were pressed or held together in the earlier snapshot.
		if (t.Count > 1 && t[0].Count == 2 && t[1].Count == 2)
		{
			Triggered = DoubleUp (t[0][0], t[0][1]) &&
						 (DoublePress (t[1][0], t[1][1]) || DoubleTouch (t[1][0], t[1][1]));
						 
			if (Triggered)
			{
				Point0 = t[0][0].Position;
				Point1 = t[0][1].Position;
			}
		}
	}
}
