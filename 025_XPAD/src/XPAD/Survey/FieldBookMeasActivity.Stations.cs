using Surveying;

namespace XPAD.Survey
{
    public partial class FieldBookMeasActivity
    {
        /// <summary>
        /// The names of the TPS measure's station, point and backsight (the backsight of the last
        /// station setup on the measure's station), which the F1/F2 page captions with their
        /// descriptions (m_stationsDesc). Empty for a measure that is no TPS measure.
        /// </summary>
        internal string[] m_stations
        {
            get
            {
                string[] names = new string[] { "", "", "" };
                FieldbookMeasureTPS measure = CurrentMeasure as FieldbookMeasureTPS;
                if (measure == null)
                    return names;
                names[0] = measure.StationName ?? "";
                names[1] = measure.PointName ?? "";
                for (int i = Document.Survey.Fieldbook.Count - 1; i >= 0; i--)
                {
                    FieldbookTPSSetup setup = Document.Survey.Fieldbook[i] as FieldbookTPSSetup;
                    if (setup != null && setup.StationName == measure.StationName)
                    {
                        names[2] = setup.BSPointName ?? "";
                        break;
                    }
                }
                return names;
            }
        }

        /// <summary>The descriptions of the points that m_stations names, as the job holds them (empty for a point it does not hold).</summary>
        internal string[] m_stationsDesc
        {
            get
            {
                string[] names = m_stations;
                string[] descs = new string[names.Length];
                for (int i = 0; i < names.Length; i++)
                {
                    TTopoPoint point;
                    descs[i] = "";
                    if (names[i].Length > 0 && Document.Survey.FindPointByName(names[i], true, true, out point) && point != null)
                        descs[i] = point.PointDesc ?? "";
                }
                return descs;
            }
        }
    }
}
