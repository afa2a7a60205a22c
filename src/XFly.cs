/// <summary>
/// Motion curves as stateless static helpers. XAbsoluteFly gives the displacement after elapsed
/// seconds, except SpringFly, which returns a position. XOffsetFly gives only the extra movement
/// for the step from elapsed to elapsed + deltaTime, so those steps can be added up frame by frame.
/// The curves are constant velocity, uniform acceleration or deceleration, and two spring-like
/// eases. The ratio t − sin(2πt)/2π starts and ends at zero speed, while the reverse ratio t +
/// sin(2πt)/2π is fastest at both ends and pauses halfway.
/// </summary>
public class XAbsoluteFly
{
	public static UnityEngine.Vector3 ConstantVelocity (UnityEngine.Vector3 velocity, float elapsed)
	{
		return velocity * elapsed;
	}
	
	public static UnityEngine.Vector3 ConstantVelocity (UnityEngine.Vector3 startPosition, UnityEngine.Vector3 targetPosition, float totalTime, float elapsed)
	{
		// totalTime must be non-zero. Example: start (0,0,0), target (10,0,0), totalTime 2 and
		// elapsed 0.5 give (2.5,0,0).
		var velocity = (targetPosition - startPosition) / totalTime;
		return velocity * elapsed;
	}
	
	public static UnityEngine.Vector3 AccelerateDown (UnityEngine.Vector3 direction, float elapsed, float accelerate)
	{
		// Only the magnitude of accelerate counts, with direction supplying the sign. Example:
		// accelerate 9.8 and elapsed 1 give 4.9 × direction.
		accelerate = UnityEngine.Mathf.Abs (accelerate);
		return accelerate * elapsed * elapsed / 2 * direction;
	}
	
	public static UnityEngine.Vector3 AccelerateDown (UnityEngine.Vector3 direction, float elapsed, float accelerate, float initialSpeed)
	{
		accelerate = UnityEngine.Mathf.Abs (accelerate);
		
		// A near-zero acceleration falls back to plain constant speed.
		if (UnityEngine.Mathf.Abs (accelerate - 0.0f) < 0.0001f)
		{
			return direction * initialSpeed * elapsed;
		}
		
		// totalTime is when the speed reaches zero, and a·(2T−t)·t/2 equals v0·t − a·t²/2.
		// Example: v0 10 and a 5 give T 2 and an offset of 10 at elapsed 2. Elapsed is not
		// clamped, so larger values move back toward the start.
		var totalTime = initialSpeed / accelerate;
		return direction * accelerate * (2 * totalTime - elapsed) * elapsed / 2;
	}
	
	public static float AccelerateUp (float hight, float totalTime, float elapsed)
	{
		// Acceleration is chosen so that ½·a·T² equals hight. Example: hight 8 and totalTime 2
		// give a 4, and 2 at elapsed 1.
		var accelerate = 2 * hight / totalTime / totalTime;
		return accelerate * elapsed * elapsed / 2;
	}
	
	/// 弹簧式曲线
	public static UnityEngine.Vector3 SpringFly (UnityEngine.Vector3 startPosition, UnityEngine.Vector3 targetPosition, float totalTime, float elapsed)
	{
		var leftRatio = 1.0f;
		var timeRatio = 1.0f;
		
		// Clamped at both ends: the start position before the motion begins and the target once
		// totalTime has passed.
		if (elapsed <= 0)
		{
			return startPosition;
		}
		
		if (elapsed >= totalTime)
		{
			return targetPosition;
		}

		timeRatio = elapsed / totalTime;
		var val = timeRatio * 2 * UnityEngine.Mathf.PI;
		// Example: at ratio 0.5, sin(π) is 0, so the point is exactly midway; at ratio 0.25 the
		// eased ratio is 0.25 − 1/(2π) ≈ 0.09.
		leftRatio = timeRatio - UnityEngine.Mathf.Sin (val) / 2 / UnityEngine.Mathf.PI;
		return (targetPosition - startPosition) * leftRatio + startPosition;
	}
	
	/// 反弹弹簧式曲线
	public static UnityEngine.Vector3 ReverseSpringFly (UnityEngine.Vector3 startPosition, UnityEngine.Vector3 targetPosition, float totalTime, float elapsed)
	{
		var leftRatio = 1.0f;
		var timeRatio = 1.0f;
		
		// Unlike SpringFly, this returns an offset from startPosition, so the ends are zero and
		// the full start-to-target vector.
		if (elapsed <= 0)
		{
			return UnityEngine.Vector3.zero;
		}
		
		if (elapsed >= totalTime)
		{
			return targetPosition - startPosition;
		}
		
		timeRatio = elapsed / totalTime;
		var val = timeRatio * 2 * UnityEngine.Mathf.PI;
		// Example: ratio 0.25 gives 0.25 + 1/(2π) ≈ 0.41, ahead of linear motion.
		leftRatio = timeRatio + UnityEngine.Mathf.Sin (val) / 2 / UnityEngine.Mathf.PI;
		return (targetPosition - startPosition) * leftRatio;
	}
}

public class XOffsetFly
{
	public static float ConstantVelocity (float velocity, float deltaTime)
	{
		return velocity * deltaTime;
	}

	public static UnityEngine.Vector3 ConstantVelocity (UnityEngine.Vector3 velocity, float deltaTime)
	{
		return velocity * deltaTime;
	}
	
	
	public static UnityEngine.Vector3 ConstantVelocity (UnityEngine.Vector3 startPosition, UnityEngine.Vector3 targetPosition, float totalTime, float elapsed, float deltaTime)
	{
		var velocity = (targetPosition - startPosition) / totalTime;
		return velocity * deltaTime;
	}
	
	
	public static UnityEngine.Vector3 AccelerateUp (UnityEngine.Vector3 direction, float elapsed, float accelerate, float deltaTime, float initialSpeed = 0)
	{
		// With accelerate 0 the result is zero whatever initialSpeed is.
		if (accelerate == 0)
		{
			return UnityEngine.Vector3.zero;
		}
		
		// Shifting elapsed by initialSpeed/accelerate treats the motion as having started from
		// rest that much earlier, which folds the initial speed into the step. Example: a 2, v0 4,
		// elapsed 0 and deltaTime 1 give 2·1·(4+1)/2 = 5, which equals 4 + ½·2.
		elapsed += initialSpeed / accelerate;
		return accelerate * deltaTime * (2 * elapsed + deltaTime) / 2 * direction;
	}
	
	public static UnityEngine.Vector3 AccelerateDown (UnityEngine.Vector3 direction, float elapsed, float accelerate, float deltaTime, float initialSpeed)
	{
		accelerate = UnityEngine.Mathf.Abs (accelerate);
		
		if (UnityEngine.Mathf.Abs (accelerate - 0.0f) < 0.0001f)
		{
			return direction.normalized * initialSpeed * deltaTime;
		}
		
		var totalTime = initialSpeed / accelerate;
		// This is the change in v0·t − a·t²/2 over the step, with direction normalized. Example:
		// v0 10, a 5 (T 2), elapsed 0 and deltaTime 1 give 5·(4−0−1)/2 = 7.5.
		return direction.normalized * accelerate * deltaTime * (2 * totalTime - 2 * elapsed - deltaTime) / 2;
	}

    public static float AccelerateDown(float hight, float totalTime, float elapsed, float deltaTime)
    {
        var accelerate = 2 * hight / totalTime / totalTime;
        // A decelerating rise that covers hight over totalTime and arrives there at zero speed,
        // returned one step at a time.
        return accelerate * deltaTime * (2 * totalTime - 2 * elapsed - deltaTime) / 2;
	}

    public static float AccelerateUp(float hight, float totalTime, float elapsed, float deltaTime)
    {
        var accelerate = 2 * hight / totalTime / totalTime;
        // Steps of ½·a·t² from rest; the steps from 0 to totalTime add up to hight.
        return accelerate * deltaTime * (2 * elapsed + deltaTime) / 2;
	}

	/// 弹簧式曲线
	public static UnityEngine.Vector3 SpringFly (UnityEngine.Vector3 startPosition, UnityEngine.Vector3 targetPosition, float totalTime, float elapsed, float deltaTime)
	{
		var leftRatio = 1.0f;
		var timeRatio = 1.0f;
		var curLeft = 1.0f;
		var curTime = 1.0f;
		
		// Outside 0 < elapsed < totalTime the step is zero, so a call with elapsed 0 does not move
		// the object.
		if (elapsed <= 0)
		{
			return UnityEngine.Vector3.zero;
		}
		
		if (elapsed >= totalTime)
		{
			return UnityEngine.Vector3.zero;
		}
		
		timeRatio = elapsed / totalTime;
		var val = timeRatio * 2 * UnityEngine.Mathf.PI;
		leftRatio = timeRatio - UnityEngine.Mathf.Sin (val) / 2 / UnityEngine.Mathf.PI;
		
		curTime = (elapsed + deltaTime) / totalTime;
		val = curTime * 2 * UnityEngine.Mathf.PI;
		curLeft = curTime - UnityEngine.Mathf.Sin (val) / 2 / UnityEngine.Mathf.PI;
		
		// The step is the change in the eased ratio between elapsed and elapsed + deltaTime,
		// scaled by the full start-to-target distance.
		return (targetPosition - startPosition) * (curLeft - leftRatio);
	}
	
	/// 反弹弹簧式曲线
	public static UnityEngine.Vector3 ReverseSpringFly (UnityEngine.Vector3 startPosition, UnityEngine.Vector3 targetPosition, float totalTime, float elapsed, float deltaTime)
	{
		var leftRatio = 1.0f;
		var timeRatio = 1.0f;
		var curLeft = 1.0f;
		var curTime = 1.0f;
		
		if (elapsed <= 0)
		{
			return UnityEngine.Vector3.zero;
		}
		
		if (elapsed >= totalTime)
		{
			return UnityEngine.Vector3.zero;
		}
		
		timeRatio = elapsed / totalTime;
		var val = timeRatio * 2 * UnityEngine.Mathf.PI;
		leftRatio = timeRatio + UnityEngine.Mathf.Sin (val) / 2 / UnityEngine.Mathf.PI;
		
		curTime = (elapsed + deltaTime) / totalTime;
		val = curTime * 2 * UnityEngine.Mathf.PI;
		curLeft = curTime + UnityEngine.Mathf.Sin (val) / 2 / UnityEngine.Mathf.PI;
		
		return (targetPosition - startPosition) * (curLeft - leftRatio);
	}
}
