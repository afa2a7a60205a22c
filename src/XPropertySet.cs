/*
 * Stores one value per member of the enum given as SlotType, in a dictionary keyed by slot. The
 * increment set starts empty, so reads of unset slots return null. The object set puts a fresh
 * XPropertyObject in every enum value when it is built.
 */
using System;
using System.Collections.Generic;

public class XPropertyIncrement
{
	public XPropertyAffectBase AffectBase;
	public XPropertyAffectMode AffectMode;
	public float Value;
}

public abstract class XAbstractPropertySet<SlotType, ValueType>
{
	protected Dictionary<SlotType, ValueType> mValues;

	public XAbstractPropertySet()
	{
		mValues = new Dictionary<SlotType, ValueType>();
	}

	public Array Slots
	{
		get
		{
			return Enum.GetValues(typeof(SlotType));
		}
	}

	public bool Contains(SlotType slot)
	{
		return Enum.IsDefined(typeof(SlotType), slot);
	}

	public ValueType this[SlotType slot]
	{
		get
		{
			if (mValues.ContainsKey(slot))
			{
				return mValues[slot];
			}
			return default(ValueType);
		}
		set
		{
			// Writes to a value outside the enum's defined members, such as a cast of an unlisted
			// number, are dropped silently.
			if (Contains(slot))
			{
				mValues[slot] = value;
			}
		}
	}
}

public class XPropertyIncrementSet<SlotType>
	: XAbstractPropertySet<SlotType, XPropertyIncrement>
{
}

public class XPropertyObjectSet<SlotType>
	: XAbstractPropertySet<SlotType, XPropertyObject>
{
	public XPropertyObjectSet()
	{
		foreach (SlotType slot in Slots)
		{
			mValues[slot] = new XPropertyObject();
		}
	}
}
