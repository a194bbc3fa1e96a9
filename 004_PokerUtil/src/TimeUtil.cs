using System;

/// <summary>
/// Time. 时间计算工具类
/// </summary>
public class TimeUtil
{
	/// <summary>
	/// 两个时间相差的毫秒数(参数含义后面的时间减去前面的时间)
	/// </summary>
	public static long differenceTime(DateTime beforeTime , DateTime afterTime)
	{
		// Negative when afterTime is earlier than beforeTime.
		TimeSpan timeSpan = afterTime - beforeTime;

		double deltaMilSec = timeSpan.TotalMilliseconds;
		// Halves round away from zero, so 2.5 ms gives 3 and -2.5 ms gives -3.
		long longTime = (long)Math.Round(deltaMilSec, MidpointRounding.AwayFromZero); //四舍五入

		return longTime;
	}
}
