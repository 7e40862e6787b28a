namespace Google.KML
{
	/// <summary>
	/// A style that features refer to by "#" + ID.
	/// </summary>
	public abstract class geStyleSelector : geObject
	{
	}
}
