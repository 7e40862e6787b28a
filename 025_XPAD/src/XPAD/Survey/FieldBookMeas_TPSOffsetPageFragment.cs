using Android.OS;
using Android.Views;

namespace XPAD.Survey
{
  /// <content>
  /// A fragment with the TPS offset measurement. 
  /// </content>
  public class FieldBookMeas_TPSOffsetPageFragment : FieldBookMeas_TPSPageFragment
  {
    /// <summary>
    /// Returns new instance of the FieldBookMeas_TPSOffsetPageFragment
    /// </summary>
    public FieldBookMeas_TPSOffsetPageFragment() { }

    /// <summary>
    /// Returns new instance of the FieldBookMeas_TPSOffsetPageFragment
    /// </summary>
    /// <param name="activity"></param>
    /// <param name="measure"></param>
    public FieldBookMeas_TPSOffsetPageFragment(FieldBookMeasActivity activity, FieldbookMeasureTPS measure) : base(activity, measure) { }

    /// <summary>
    /// Displays the offset data in the panels
    /// </summary>
    protected override void FillData()
    {
      // This page shows only the offset value, so the distance panels filled by the base FillData
      // are not filled here.
      XPAD.TPSMeasureMode m_poolmeasurementmode = m_meas.MeasureMode;

      // With any other measure mode no panel is filled, but all panels stay visible.
      switch (m_poolmeasurementmode)
      {
        case XPAD.TPSMeasureMode.OffsetHorizontalAngle:

          // For a horizontal angle offset, OffsetDistance goes into the horizontal angle panel and
          // the vertical angle and slope distance panels are hidden.
          horizAzimuthInput.EditComponent.Value = m_meas.OffsetDistance;  // We use the orignal value of the distance measurement

          vertAngleInput.Visibility = ViewStates.Gone;
          slopeDistanceInput.Visibility = ViewStates.Gone;
          horizAzimuthInput.Separator_Visibility = ViewStates.Gone;
          break;

        case XPAD.TPSMeasureMode.OffsetVerticalAngle:

          // For a vertical angle offset, OffsetDistance goes into the vertical angle panel, with
          // the horizontal angle and slope distance panels hidden.
          vertAngleInput.EditComponent.Value = m_meas.OffsetDistance;  // We use the orignal value of the distance measurement

          horizAzimuthInput.Visibility = ViewStates.Gone;
          slopeDistanceInput.Visibility = ViewStates.Gone;
          vertAngleInput.Separator_Visibility = ViewStates.Gone;
          break;
      }
    } // FillData();
  } // FieldBookMeas_TPSOffsetPageFragment
}
