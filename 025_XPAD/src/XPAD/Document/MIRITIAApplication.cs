namespace XPAD.Document
{
    /// <summary>
    /// The app's user profile as the jobs map reads it: a nonzero map_editable makes the map fit
    /// all jobs on its first drawing instead of restoring its saved view. No screen sets it.
    /// </summary>
    internal static class MIRITIAApplication
    {
        internal static readonly UserProfile Profile = new UserProfile();

        internal class UserProfile
        {
            public int map_editable;
        }
    }
}
