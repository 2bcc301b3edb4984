/// <summary>
/// Used to keep track of "global" variables that are "Runtime Specific" so things like the DrinkCount are not saved accross levels
/// </summary>
public static class Runtime
{
	public static bool IsGravityReversed { get; set; }
    public static bool IsEnding = false;
	public const float DEFAULT_GRAVITY = -700.0f;
	public static float Gravity = DEFAULT_GRAVITY;

    public static void ResetGravity( bool isGravityReversed )
	{
		// This puts Gravity back to its default and sets the direction to the given value, instead
		// of flipping it.
		Gravity = DEFAULT_GRAVITY;
        IsGravityReversed = isGravityReversed;
	}
	public static void ReverseGravity()
	{
		IsGravityReversed = !IsGravityReversed;
	}
}
