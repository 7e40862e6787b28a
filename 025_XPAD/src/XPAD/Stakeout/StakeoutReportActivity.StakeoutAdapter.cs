/*
 * Fills one row of the stakeout report list. The adapter reuses a recycled row view when one is
 * passed in, or inflates a new one, then looks up the row's image and nine text views. It picks a
 * branch by the item's ReportDataType, formats differences between staked and target values
 * through the session's Units formatters, and pairs each value with a label from the activity's
 * Labels table. Visibility of the first two extra fields is set once before the branch, so it
 * depends only on that earlier type check.
 */
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using Surveying;
using XPAD.Survey;

namespace XPAD.Stakeout
{
    public partial class StakeoutReportActivity : BaseActivity, IOnBarListener
    {
        private partial class StakeoutAdapter : BaseAdapter<StakeoutData>
        {
            /// <summary>
            /// Called by the list for each visible position; position indexes stakeoutItems
            /// directly, so it must be within that list's range.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View row;
                // A null convertView means no recycled row is available; otherwise the old row is
                // reused as it stands, which is why every branch below sets the image and all nine
                // text fields.
                if (convertView == null)
                {
                    // The third argument to Inflate is the attach-to-root flag, taken from whether
                    // a looked-up resource value is nonzero; the result is cast with as, so row is
                    // null if the inflated view is not a LinearLayout.
                    row = reportActivity.LayoutInflater
                        .Inflate(ResourceIds.GetInt(214367), parent, ResourceIds.GetInt(214371) != 0) as LinearLayout;
                }
                else
                {
                    row = convertView;
                }
                StakeoutData item = stakeoutItems[position];
                
                ImageView imageView = row.FindViewById<ImageView>(ResourceIds.GetInt(214375));
                
                TextView textView1 = row.FindViewById<TextView>(ResourceIds.GetInt(214379));
                TextView textView2 = row.FindViewById<TextView>(ResourceIds.GetInt(214383));
                TextView textView3 = row.FindViewById<TextView>(ResourceIds.GetInt(214387));
                TextView textView4 = row.FindViewById<TextView>(ResourceIds.GetInt(214391));
                TextView textView5 = row.FindViewById<TextView>(ResourceIds.GetInt(214395));
                
                TextView textExtra1 = row.FindViewById<TextView>(ResourceIds.GetInt(214399));
                TextView textExtra2 = row.FindViewById<TextView>(ResourceIds.GetInt(214403));
                TextView textExtra3 = row.FindViewById<TextView>(ResourceIds.GetInt(214407));
                TextView textExtra4 = row.FindViewById<TextView>(ResourceIds.GetInt(214411));


                // The integer value of ReportDataType is compared with a looked-up value. A match
                // gives textExtra1 and textExtra2 one pair of visibility states, and any other
                // type gives the other pair; the branches below set only text, not visibility.
                if ((int)item.ReportDataType == ResourceIds.GetInt(214415))
                {
                    textExtra1.Visibility = (ViewStates)ResourceIds.GetInt(214419);
                    textExtra2.Visibility = (ViewStates)ResourceIds.GetInt(214423);
                }
                else
                {
                    textExtra1.Visibility = (ViewStates)ResourceIds.GetInt(214427);
                    textExtra2.Visibility = (ViewStates)ResourceIds.GetInt(214431);
                }

                // Point stake rows show both the staked and the target point names, the Distance2D
                // result between the two positions formatted as a distance, and a height
                // difference.
                if (item.ReportDataType == StakeoutDataType.PointStake)
                {
                    double radialDistance = MIRITIA.Core.Maths.Distance2D(item.StakedPosition, item.TargetPosition);
                    string radialText = reportActivity.session.Units.FormatDistance(radialDistance);
                    string heightText = StringTable.GetString2(6750);
                    // The height difference is computed only when both Z values are present;
                    // otherwise the string table entry assigned just above stays. Example: target
                    // Z 12.40 and staked Z 12.25 give 0.15, which is passed to FormatHeight.
                    if (item.StakedPosition.Z.IsValue && item.TargetPosition.Z.IsValue) {
                        heightText = reportActivity.session.Units.FormatHeight(item.TargetPosition.Z.Value - item.StakedPosition.Z.Value);
                    } 
                    imageView.SetImageResource(ResourceIds.GetInt(214435));
                    textView1.Text = reportActivity.Labels[ResourceIds.GetInt(214439)];
                    textView2.Text = reportActivity.Labels[ResourceIds.GetInt(214443)];
                    textView3.Text = item.StakedPoint;
                    textView4.Text = reportActivity.Labels[ResourceIds.GetInt(214447)];
                    textView5.Text = item.TargetPoint;
                    // Each label in the extra fields gets the same string table prefix placed in
                    // front of the text from Labels.
                    textExtra1.Text = StringTable.GetString2(10289) + reportActivity.Labels[ResourceIds.GetInt(214451)];
                    textExtra2.Text = radialText;
                    textExtra3.Text = StringTable.GetString2(10289) + reportActivity.Labels[ResourceIds.GetInt(214455)];
                    textExtra4.Text = heightText;
                }
                else if ((int)item.ReportDataType == ResourceIds.GetInt(214459) ||
                    (int)item.ReportDataType == ResourceIds.GetInt(214463) ||
                    (int)item.ReportDataType == ResourceIds.GetInt(214467))
                {
                    // For these three types only the staked offset itself is formatted, not a
                    // difference from a target offset; height still follows the rule that both Z
                    // values must be present.
                    string offsetText = reportActivity.session.Units.FormatDistance(item.StakedOffset);
                    string heightText = StringTable.GetString2(6750);
                    if (item.StakedPosition.Z.IsValue && item.TargetPosition.Z.IsValue) {
                        heightText = reportActivity.session.Units.FormatHeight(item.TargetPosition.Z.Value - item.StakedPosition.Z.Value);
                    }
                    imageView.SetImageResource(ResourceIds.GetInt(214471));
                    textView1.Text = reportActivity.Labels[ResourceIds.GetInt(214475)];
                    textView2.Text = reportActivity.Labels[ResourceIds.GetInt(214479)];
                    textView3.Text = item.StakedPoint;
                    // The target name fields are blanked because this kind of row shows only the
                    // staked point, and a recycled row could otherwise still show a previous
                    // target.
                    textView4.Text = "";
                    textView5.Text = "";
                    textExtra1.Text = StringTable.GetString2(10289) + reportActivity.Labels[ResourceIds.GetInt(214483)];
                    textExtra2.Text = offsetText;
                    textExtra3.Text = StringTable.GetString2(10289) + reportActivity.Labels[ResourceIds.GetInt(214487)];
                    textExtra4.Text = heightText;
                }
                else if ((int)item.ReportDataType == ResourceIds.GetInt(214491) ||
                    (int)item.ReportDataType == ResourceIds.GetInt(214495) ||
                    (int)item.ReportDataType == ResourceIds.GetInt(214499))
                {
                    // Station and offset are both shown as staked minus target; for example,
                    // staked station 105.20 and target station 100.00 give 5.20 to FormatStation.
                    string stationText = reportActivity.session.Units.FormatStation(item.StakedStation - item.TargetStation);
                    string offsetText = reportActivity.session.Units.FormatDistance(item.StakedOffset - item.TargetOffset);
                    imageView.SetImageResource(ResourceIds.GetInt(214503));
                    textView1.Text = reportActivity.Labels[ResourceIds.GetInt(214507)];
                    textView2.Text = reportActivity.Labels[ResourceIds.GetInt(214511)];
                    textView3.Text = item.StakedPoint;
                    textView4.Text = "";
                    textView5.Text = "";
                    textExtra1.Text = StringTable.GetString2(10289) + reportActivity.Labels[ResourceIds.GetInt(214515)];
                    textExtra2.Text = stationText;
                    textExtra3.Text = StringTable.GetString2(10289) + reportActivity.Labels[ResourceIds.GetInt(214519)];
                    textExtra4.Text = offsetText;
                }
                else if ((int)item.ReportDataType == ResourceIds.GetInt(214523) ||
                    (int)item.ReportDataType == ResourceIds.GetInt(214527))
                {
                    string stationText = reportActivity.session.Units.FormatStation(item.StakedStation - item.TargetStation);
                    // Slope is likewise staked minus target and is formatted by FormatSlope.
                    string slopeText = reportActivity.session.Units.FormatSlope(item.StakedSlope - item.TargetSlope);
                    imageView.SetImageResource(ResourceIds.GetInt(214531));
                    textView1.Text = reportActivity.Labels[ResourceIds.GetInt(214535)];
                    textView2.Text = reportActivity.Labels[ResourceIds.GetInt(214539)];
                    textView3.Text = item.StakedPoint;
                    textView4.Text = "";
                    textView5.Text = "";
                    textExtra1.Text = StringTable.GetString2(10289) + reportActivity.Labels[ResourceIds.GetInt(214543)];
                    textExtra2.Text = stationText;
                    textExtra3.Text = StringTable.GetString2(10289) + reportActivity.Labels[ResourceIds.GetInt(214547)];
                    textExtra4.Text = slopeText;
                }
                else if ((int)item.ReportDataType == ResourceIds.GetInt(214551))
                {
                    // The height difference here is staked Z minus target Z, and it is formatted
                    // directly from both Value properties.
                    string heightText = reportActivity.session.Units.FormatHeight(item.StakedPosition.Z.Value - item.TargetPosition.Z.Value);
                    imageView.SetImageResource(ResourceIds.GetInt(214555));
                    textView1.Text = reportActivity.Labels[ResourceIds.GetInt(214559)];
                    textView2.Text = reportActivity.Labels[ResourceIds.GetInt(214563)];
                    textView3.Text = item.StakedPoint;
                    textView4.Text = "";
                    textView5.Text = "";
                    // Only the second pair of extra fields carries data for this type, so the
                    // first pair is cleared to remove any text left in a recycled row.
                    textExtra1.Text = "";
                    textExtra2.Text = "";
                    textExtra3.Text = StringTable.GetString2(10289) + reportActivity.Labels[ResourceIds.GetInt(214567)];
                    textExtra4.Text = heightText;
                }
                else if ((int)item.ReportDataType == ResourceIds.GetInt(214571))
                {
                    // These are the same station and offset differences as in the earlier
                    // three-type branch, shown with this type's own image and labels.
                    string stationText = reportActivity.session.Units.FormatStation(item.StakedStation - item.TargetStation);
                    string offsetText = reportActivity.session.Units.FormatDistance(item.StakedOffset - item.TargetOffset);
                    imageView.SetImageResource(ResourceIds.GetInt(214575));
                    textView1.Text = reportActivity.Labels[ResourceIds.GetInt(214579)];
                    textView2.Text = reportActivity.Labels[ResourceIds.GetInt(214583)];
                    textView3.Text = item.StakedPoint;
                    textView4.Text = "";
                    textView5.Text = "";
                    textExtra1.Text = StringTable.GetString2(10289) + reportActivity.Labels[ResourceIds.GetInt(214587)];
                    textExtra2.Text = stationText;
                    textExtra3.Text = StringTable.GetString2(10289) + reportActivity.Labels[ResourceIds.GetInt(214591)];
                    textExtra4.Text = offsetText;
                }
                // The same view is returned whether it was inflated or recycled.
                return row;
            }
        }
    }
}
