using UnityEngine;

public static class MathHelper
{
	/// <summary>
	/// Inclusive at both ends.
	/// </summary>
	public static bool IsInRange(float value, float min, float max)
	{
		return value >= min && value <= max;
	}

	/// <summary>
	/// Where value lies between min and max, from 0 to 1, clamped.
	/// </summary>
	public static float GetValueInRange(float value, float min, float max)
	{
		return Mathf.Clamp01((value - min) / (max - min));
	}

	/// <summary>
	/// The angle of point around center, counterclockwise from the x axis, in (-180, 180].
	/// </summary>
	public static float GetDegrees(Vector2 point, Vector2 center)
	{
		return Mathf.Atan2(point.y - center.y, point.x - center.x) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// The same angle in [0, 360).
	/// </summary>
	public static float GetDegreeStraight(float angle)
	{
		angle %= 360f;
		if (angle < 0f)
			angle += 360f;
		return angle;
	}

	/// <summary>
	/// The shortest turn from b to a, in (-180, 180]; positive is counterclockwise.
	/// </summary>
	public static float GetNearestDegreeDiffrence(float a, float b)
	{
		float diff = GetDegreeStraight(a - b);
		if (diff > 180f)
			diff -= 360f;
		return diff;
	}

	public static string GetStringWithComma(int value)
	{
		return string.Format("{0:#,###0}", value);
	}
}
