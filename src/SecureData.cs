/*
 * Wrappers that keep a number in a different stored form and convert on each read. Implicit
 * conversions let fields be assigned and read as plain int or float. The + and - operators return
 * plain numbers, so a += builds a new wrapper from the result. A null wrapper reads as zero in
 * every operator and conversion. TestSecure logs a float through assign, add, += and reassign.
 */
using UnityEngine;

public class SecureFloat
{
	public SecureFloat()
	{
	}

	public SecureFloat(float _value)
	{
		this.m_Value = this._encrypt(_value);
	}

	public float Value
	{
		get
		{
			return this._decrypt(this.m_Value);
		}
	}

	public static float operator +(SecureFloat _v1, float _v2)
	{
		if (_v1 == null)
		{
			_v1 = new SecureFloat(0f);
		}
		return _v1.Value + _v2;
	}

	public static float operator -(SecureFloat _v1, float _v2)
	{
		if (_v1 == null)
		{
			_v1 = new SecureFloat(0f);
		}
		return _v1.Value - _v2;
	}

	public static implicit operator float(SecureFloat _v1)
	{
		return (_v1 == null) ? 0f : _v1.Value;
	}

	public static implicit operator SecureFloat(float _v1)
	{
		return new SecureFloat(_v1);
	}

	/// <summary>
	/// The float is kept as its string form and parsed back through CommonSettings.ToFloat on each
	/// read.
	/// </summary>
	private string _encrypt(float _value)
	{
		return _value + string.Empty;
	}

	private float _decrypt(string _value)
	{
		return CommonSettings.ToFloat(_value);
	}

	public override string ToString()
	{
		return this._decrypt(this.m_Value) + string.Empty;
	}

	private string m_Value;
}

public class SecureInt
{
	public SecureInt()
	{
		this.m_Value = this._encrypt(0);
	}

	public SecureInt(int _value)
	{
		this.m_Value = this._encrypt(_value);
	}

	public int Value
	{
		get
		{
			return this._decrypt(this.m_Value);
		}
	}

	public static int operator +(SecureInt _v1, int _v2)
	{
		if (_v1 == null)
		{
			_v1 = new SecureInt();
		}
		return _v1.Value + _v2;
	}

	public static int operator -(SecureInt _v1, int _v2)
	{
		if (_v1 == null)
		{
			_v1 = new SecureInt();
		}
		return _v1.Value - _v2;
	}

	public static implicit operator int(SecureInt _v1)
	{
		return (_v1 == null) ? 0 : _v1.Value;
	}

	public static implicit operator SecureInt(int _v1)
	{
		return new SecureInt(_v1);
	}

	private int _encrypt(int _value)
	{
		// XOR with the same static mask in both directions, so applying it twice gives back the
		// original int.
		return _value ^ SecureInt.s_nMask;
	}

	private int _decrypt(int _value)
	{
		return _value ^ SecureInt.s_nMask;
	}

	public override string ToString()
	{
		return this._decrypt(this.m_Value) + string.Empty;
	}

	private int m_Value;

	private static int s_nMask = 1693542;
}

public class TestSecure : MonoBehaviour
{
	private void Start()
	{
		float d = 1.1111f;
		this.mFloat = d;
		Debug.Log("1:" + this.mFloat);
		float sum = this.mFloat + 1.1f;
		Debug.Log("2:" + sum);
		// += reads the value, adds 2.2, and wraps the sum in a new SecureFloat through the
		// implicit conversion.
		this.mFloat += 2.2f;
		Debug.Log("3:" + this.mFloat);
		this.mFloat = 3.3f;
		Debug.Log("4:" + this.mFloat);
	}

	private SecureInt mCrystal;

	private SecureFloat mFloat;
}
