namespace Surveying
{
    /// <summary>
    /// The monitoring points list's choice of coordinates: its menu toggles it and its rows read
    /// it (true: the points' GPS coordinates are shown).
    /// </summary>
    public partial struct SurveySettings2
    {
        public bool Coord3DisGPS;
    }
}
