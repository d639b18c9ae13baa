// Stand-in for the Interpolate easing helper: the circular ease-out that CameraControl asks for.
using UnityEngine;

public class Interpolate
{
	public enum EaseType
	{
		EaseOutCirc,
	}

	// start, distance, elapsed time, duration
	public delegate float Function(float a, float b, float c, float d);

	public static Function Ease(EaseType type) { return EaseOutCirc; }

	public static Vector3 Ease(Function ease, Vector3 start, Vector3 distance, float elapsedTime, float duration)
	{
		return new Vector3(
			ease(start.x, distance.x, elapsedTime, duration),
			ease(start.y, distance.y, elapsedTime, duration),
			ease(start.z, distance.z, elapsedTime, duration));
	}

	// Circular ease-out: start + distance * sqrt(1 - (t - 1)^2), t the share of the duration.
	private static float EaseOutCirc(float start, float distance, float elapsedTime, float duration)
	{
		float t = elapsedTime > duration ? 1f : elapsedTime / duration;
		t -= 1f;
		return distance * Mathf.Sqrt(1f - t * t) + start;
	}
}
