/// <summary>
/// Polled buttons; GSRideController reads each state once per frame.
/// </summary>
public interface IGSInput
{
	bool IsThrottlePressed();
	bool IsBrakePressed();
	bool IsJumpPressed();
	bool IsTiltLeftPressed();
	bool IsTiltRightPressed();
}
