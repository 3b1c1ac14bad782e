/// <summary>
/// Plays an interpolator along a local clock. Update adds the delta time only while IsEnabled and
/// IsPlaying are both true, and IsEnabled starts false, so it must be set before the clock moves.
/// Once the clock passes the interpolator's Length it restarts at zero when cycled, or stops at
/// zero otherwise. Animate samples the interpolator at the current time.
/// </summary>
public class UTAnimator
{
	public UTAnimator()
	{
		IsCycled = false;
	}

	public UTAnimator(bool cycled)
	{
		IsCycled = cycled;
	}

	public UTAnimator(UTIInterpolator interpolator)
	{
		Interpolator = interpolator;
		IsCycled = false;
	}

	public UTAnimator(UTIInterpolator interpolator, bool cycled)
	{
		Interpolator = interpolator;
		IsCycled = cycled;
	}

	public UTIInterpolator Interpolator
	{
		get;
		set;
	}

	public float LocalTime
	{
		get;
		private set;
	}

	public bool IsCycled
	{
		get;
		set;
	}

	public void Update( float deltaTime )
	{
		if ( IsEnabled == false )
			return;

		if ( IsPlaying == false )
			return;

		LocalTime += deltaTime;
		if ( LocalTime > Interpolator.Length )
		{
			if ( IsCycled == true )
			{
				Restart();
			}
			else
			{
				Stop();
			}
		}
	}

	public void Play()
	{
		IsPlaying = true;
	}

	public void Pause()
	{
		IsPlaying = false;
	}

	public void Stop()
	{
		IsPlaying = false;
		LocalTime = 0.0f;
	}

	public void Restart()
	{
		IsPlaying = true;
		LocalTime = 0.0f;
	}

	public float Animate()
	{
		return Interpolator.Interpolate( LocalTime );
	}

	public bool IsPlaying
	{
		get;
		private set;
	}

	public bool IsEnabled
	{
		get;
		set;
	}

}
