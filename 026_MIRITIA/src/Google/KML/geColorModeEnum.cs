namespace Google.KML
{
	/// <summary>
	/// KML colorMode; the names are written as they stand.
	/// </summary>
	public enum geColorModeEnum
	{
		normal,
		random
	}
}
