namespace Surveying
{
	internal class PreferenceItem : Java.Lang.Object
	{
		public string Name;
		public bool IsEnabled;
		public string Description;
		public int Priority;

		public PreferenceItem()
		{
			Name = "";
			// The default enabled state comes from an integer lookup, and any nonzero value counts
			// as true.
			IsEnabled = ResourceIds.GetInt(207667) != 0;
			Description = "";
			Priority = ResourceIds.GetInt(207671);
		}

		/// <summary>
		/// Stores each argument as given, with no null or range checks.
		/// </summary>
		public PreferenceItem(string name, bool isEnabled, string description, int priority)
		{
			Name = name;
			IsEnabled = isEnabled;
			Description = description;
			Priority = priority;
		}
	}
}
