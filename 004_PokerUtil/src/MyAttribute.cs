using System;

/// <summary>
/// Fixed length of a string or array field in a network message: XConvert packs the field in
/// exactly this many bytes (strings) or elements (arrays).
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class MyAttribute : Attribute
{
	private int m_iLength;

	public MyAttribute(int iLength)
	{
		m_iLength = iLength;
	}

	public int Length
	{
		get { return m_iLength; }
	}
}
