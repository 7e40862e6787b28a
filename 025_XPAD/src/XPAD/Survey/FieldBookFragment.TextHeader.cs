/*
 * Writes the job header block of the text field book through WriteLine2: a blank field, a page
 * title and another blank field, then three label–value rows (job file name, file last-write date
 * and time, volume store owner), and finally an empty line. The statements run in order, so moving
 * them moves the header lines.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.IO;
using static MIRITIA.Components.UI.PopupWindows;
using MIRITIA.Core;
using Surveying;

namespace XPAD.Survey
{
    public partial class FieldBookFragment : Android.Support.V4.App.Fragment, IActionItemClickListener, IPopupDismissListener
    {
        private void WriteJobHeader(StreamWriter sw)
        {
            WriteLine2(sw, CreateBlankField(ResourceIds.GetInt(170699)));
            WriteLine2(sw, SurveyActivity.PageTitles[ResourceIds.GetInt(170703)]);
            WriteLine2(sw, CreateBlankField(ResourceIds.GetInt(170707)));

            // Each row pads the label plus separator to one width and the value to another, so the
            // values line up in a column.
            WriteLine2(sw, PadRightFill(SurveyActivity.PageTitles[ResourceIds.GetInt(170711)] + StringTable.GetString2(5410), ResourceIds.GetInt(170715))
                + PadRightFill(Path.GetFileNameWithoutExtension(surveyConfig.FilePath), ResourceIds.GetInt(170719)));

            // The date and time come from the file's last write time on disk, which is local time,
            // not from the survey data.
            DateTime lastWrite = File.GetLastWriteTime(surveyConfig.FilePath);
            WriteLine2(sw, PadRightFill(SurveyActivity.PageTitles[ResourceIds.GetInt(170723)] + StringTable.GetString2(5410), ResourceIds.GetInt(170727))
                + PadRightFill(Common.DateToStringShort(lastWrite) + StringTable.GetString2(435) + Common.TimeToStringLong(lastWrite), ResourceIds.GetInt(170731)));

            WriteLine2(sw, PadRightFill(SurveyActivity.PageTitles[ResourceIds.GetInt(170735)] + StringTable.GetString2(5410), ResourceIds.GetInt(170739))
                + PadRightFill(surveyConfig.VolumeStore.Owner, ResourceIds.GetInt(170743)));

            WriteLine2(sw, "");
        }
    }
}
