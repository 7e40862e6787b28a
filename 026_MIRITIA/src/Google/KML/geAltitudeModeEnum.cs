namespace Google.KML
{
	/// <summary>
	/// How the altitude of a geometry is read. ClampToGround, the KML default, ignores it.
	/// </summary>
	public enum geAltitudeModeEnum
	{
		ClampToGround,
		RelativeToGround,
		Absolute
	}
}
