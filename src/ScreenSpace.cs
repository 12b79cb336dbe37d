/// <summary>
/// Two screen-space options, TLOrigin 0 and BLOrigin 1.
/// </summary>
public enum ScreenSpace
{
	TLOrigin,
	BLOrigin
}
