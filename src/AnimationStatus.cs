/// <summary>
/// Lists four animation states; Hold is 0, so it is the default value.
/// </summary>
public enum AnimationStatus
{
	Hold,
	Playing,
	Pause,
	Stop
}
