/*
 * Shows one stored TPS observation as a read-only page of panel inputs. The page gets its host
 * activity and observation from the two-argument constructor, or, after a system rebuild through
 * the parameterless one, from the host in OnCreateView. OnCreateView inflates the layout and looks
 * up the panels. It sets their units, precision and captions from the activity's Document and
 * Strings, disables every editor and hides the aim-mode panel according to the reflector type.
 * Only then does it call the virtual FillData, which the offset page overrides, because FillData
 * writes into panel fields that exist only after those lookups.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using System;

namespace XPAD.Survey
{
  /// <content>
  /// The base fragment for TPS Layout pages. 
  /// </content>
  public class FieldBookMeas_TPSPageFragment : Android.Support.V4.App.Fragment
  {
    // Layout ================================================
    public Android.Views.View view;

    // Fields ==========================================
    internal FieldBookMeasActivity OwnerActivity;
    /// <summary>
    /// The observation shown on this page; set by the two-argument constructor, or in OnCreateView
    /// from the host activity when the system recreated the page, and read by FillData.
    /// </summary>
    protected FieldbookMeasureTPS m_meas;

    // Controller Fields  =================================
    internal MIRITIA.Components.UI.PanelAzimuthInput horizAzimuthInput;
    /// <summary>
    /// The vertical angle also uses an azimuth panel; what sets it apart from the horizontal one is
    /// the VerticalAngleType that OnCreateView assigns to it.
    /// </summary>
    internal MIRITIA.Components.UI.PanelAzimuthInput vertAngleInput;

    /// <summary>
    /// Slope distance is the observed value; the horizontal and reduced panels are filled by
    /// FillData from it through the traverse calculator.
    /// </summary>
    internal MIRITIA.Components.UI.PanelDistanceInput slopeDistanceInput;
    internal MIRITIA.Components.UI.PanelDistanceInput horizDistanceInput;
    /// <summary>
    /// Bound to the height-difference layout id; it gets height decimals and shows the computed
    /// vertical offset.
    /// </summary>
    internal MIRITIA.Components.UI.PanelDistanceInput reducedDistanceInput;
    /// <summary>
    /// Reflector and aim-mode panels hold text descriptions rather than numbers; which of them
    /// stays visible depends on the reflector type.
    /// </summary>
    internal MIRITIA.Components.UI.PanelTextInput reflectorInput;
    internal MIRITIA.Components.UI.PanelTextInput aimModeInput;
    internal MIRITIA.Components.UI.PanelDoubleInput ppmInput;

    /// <summary>
    /// Returns new instance of the FieldBookMeas_TPSPageFragment
    /// </summary>
    public FieldBookMeas_TPSPageFragment() { }

    /// <summary>
    /// Returns new instance of the FieldBookMeas_TPSPageFragment
    /// </summary>
    /// <param name="activity"></param>
    /// <param name="measure"></param>
    public FieldBookMeas_TPSPageFragment(FieldBookMeasActivity activity, FieldbookMeasureTPS measure)
    {
      // Only the references are stored here; the panels are not created until OnCreateView.
      Init(activity, measure);
    }

    /// <summary>
    /// Keeps the activity, because OnCreateView reads the project settings and captions from its
    /// Document and Strings, and the observation to show.
    /// </summary>
    private void Init(FieldBookMeasActivity activity, FieldbookMeasureTPS measure)
    {
      OwnerActivity = activity;
      m_meas = measure;
    }

    /// <summary>
    /// Create layout 
    /// </summary>
    /// <param name="inflater"></param>
    /// <param name="container"></param>
    /// <param name="savedInstanceState"></param>
    /// <returns></returns>
    public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container,
        Bundle savedInstanceState)
    {
      // attachToRoot is false because the fragment manager adds the returned view to the container
      // itself.
      view = inflater.Inflate(Resource.Layout.fieldbook_meas_tps_page, container, false);

      // A fragment recreated by the system took the parameterless constructor, so the host and
      // its observation are taken here; with no observation left the page keeps the bare layout.
      if (OwnerActivity == null)
        Init(Activity as FieldBookMeasActivity, (Activity as FieldBookMeasActivity)?.CurrentMeasure as FieldbookMeasureTPS);
      // Returning here leaves every panel field null, so FillData is skipped on this path; calling
      // it would dereference those nulls.
      if (OwnerActivity == null || m_meas == null)
        return view;

      // Each cast throws if the layout id resolves to a different view type, so these ids and
      // panel classes must change together.
      horizAzimuthInput = (MIRITIA.Components.UI.PanelAzimuthInput)view.FindViewById(Resource.Id.meas_tps_HorzAngle);
      vertAngleInput = (MIRITIA.Components.UI.PanelAzimuthInput)view.FindViewById(Resource.Id.meas_tps_VertAngle);

      slopeDistanceInput = (MIRITIA.Components.UI.PanelDistanceInput)view.FindViewById(Resource.Id.meas_tps_SlopeDistance);
      horizDistanceInput = (MIRITIA.Components.UI.PanelDistanceInput)view.FindViewById(Resource.Id.meas_tps_HorzDistance);
      reducedDistanceInput = (MIRITIA.Components.UI.PanelDistanceInput)view.FindViewById(Resource.Id.meas_tps_HeightDiff);
      reflectorInput = (MIRITIA.Components.UI.PanelTextInput)view.FindViewById(Resource.Id.meas_tps_TargetType);
      aimModeInput = (MIRITIA.Components.UI.PanelTextInput)view.FindViewById(Resource.Id.meas_tps_TargetAim);
      ppmInput = (MIRITIA.Components.UI.PanelDoubleInput)view.FindViewById(Resource.Id.meas_tps_PPM);

      // Angle direction is taken from the same project setting for both angle panels.
      horizAzimuthInput.EditComponent.AngleDirection = OwnerActivity.Document.LineStore.Units.Direction;
      horizAzimuthInput.EditComponent.AngleType = OwnerActivity.Document.LineStore.Units.AngleType;
      // The project precision value is cast to int for the editor's digit count.
      horizAzimuthInput.EditComponent.DecDigits = (int)OwnerActivity.Document.LineStore.Precision.AngleDecimals;

      vertAngleInput.EditComponent.AngleDirection = OwnerActivity.Document.LineStore.Units.Direction;
      // The vertical angle uses VerticalAngleType, not the AngleType used for the horizontal
      // angle.
      vertAngleInput.EditComponent.AngleType = OwnerActivity.Document.LineStore.Units.VerticalAngleType;
      vertAngleInput.EditComponent.DecDigits = (int)OwnerActivity.Document.LineStore.Precision.AngleDecimals;

      // Slope and horizontal distances share the distance type and distance decimals.
      slopeDistanceInput.EditComponent.DistanceType = OwnerActivity.Document.LineStore.Units.DistanceType;
      ((MIRITIA.Components.UI.DoubleEdit)slopeDistanceInput.EditComponent).DecDigits = (int)OwnerActivity.Document.LineStore.Precision.DistanceDecimals;

      horizDistanceInput.EditComponent.DistanceType = OwnerActivity.Document.LineStore.Units.DistanceType;
      ((MIRITIA.Components.UI.DoubleEdit)horizDistanceInput.EditComponent).DecDigits = (int)OwnerActivity.Document.LineStore.Precision.DistanceDecimals;

      // Same distance type as the others, but the digits come from HeightDecimals because this
      // panel shows a height difference.
      reducedDistanceInput.EditComponent.DistanceType = OwnerActivity.Document.LineStore.Units.DistanceType;
      ((MIRITIA.Components.UI.DoubleEdit)reducedDistanceInput.EditComponent).DecDigits = (int)OwnerActivity.Document.LineStore.Precision.HeightDecimals;

      // Captions are looked up in the activity's Strings by resource id.
      horizAzimuthInput.Caption = OwnerActivity.Strings[Resource.String.FieldBookMeas_Observed_HorzAngle];
      vertAngleInput.Caption = OwnerActivity.Strings[Resource.String.FieldBookMeas_Observed_VertAngle];
      slopeDistanceInput.Caption = OwnerActivity.Strings[Resource.String.FieldBookMeas_Observed_SlopeDistance];
      horizDistanceInput.Caption = OwnerActivity.Strings[Resource.String.FieldBookMeas_Observed_HorzDistance];
      reducedDistanceInput.Caption = OwnerActivity.Strings[Resource.String.FieldBookMeas_Observed_HeightDiff];
      reflectorInput.Caption = OwnerActivity.Strings[Resource.String.FieldBookMeas_Observed_TargetType];
      aimModeInput.Caption = OwnerActivity.Strings[Resource.String.FieldBookMeas_Observed_TargetAim];
      ppmInput.Caption = OwnerActivity.Strings[Resource.String.FieldBookMeas_Observed_PPM];

      // PPM always shows two decimals; it does not follow any project precision setting.
      ppmInput.EditComponent.DecDigits = 2;

      ((TextView)reflectorInput.EditComponent).Gravity = GravityFlags.Start;
      ((TextView)aimModeInput.EditComponent).Gravity = GravityFlags.Start;

      ((MIRITIA.Components.UI.TextEdit)horizAzimuthInput.EditComponent).ReadOnly = true;
      ((MIRITIA.Components.UI.TextEdit)vertAngleInput.EditComponent).ReadOnly = true;
      ((MIRITIA.Components.UI.TextEdit)slopeDistanceInput.EditComponent).ReadOnly = true;
      ((MIRITIA.Components.UI.TextEdit)horizDistanceInput.EditComponent).ReadOnly = true;
      ((MIRITIA.Components.UI.TextEdit)reducedDistanceInput.EditComponent).ReadOnly = true;
      // These two editors take ReadOnly directly, while the others need a cast to TextEdit first.
      reflectorInput.EditComponent.ReadOnly = true;
      aimModeInput.EditComponent.ReadOnly = true;
      ((MIRITIA.Components.UI.TextEdit)ppmInput.EditComponent).ReadOnly = true;

      ((View)horizAzimuthInput.EditComponent).Enabled = false;
      ((View)vertAngleInput.EditComponent).Enabled = false;
      ((View)slopeDistanceInput.EditComponent).Enabled = false;
      ((View)horizDistanceInput.EditComponent).Enabled = false;
      ((View)reducedDistanceInput.EditComponent).Enabled = false;
      ((View)reflectorInput.EditComponent).Enabled = false;
      ((View)aimModeInput.EditComponent).Enabled = false;
      ((View)ppmInput.EditComponent).Enabled = false;

      // With a prism, the aim-mode panel is Gone and takes no space. Otherwise the reflector
      // separator is hidden and the aim-mode panel is Invisible, so it still keeps its space in
      // the layout.
      if (m_meas.ReflectorType == MIRITIA.Instruments.TPS.TPSReflectorType.Prism)
      {
        ((View)(aimModeInput)).Visibility = ViewStates.Gone;
      }
      else
      {
        ((MIRITIA.Components.UI.PanelInput)reflectorInput).Separator_Visibility = ViewStates.Gone;
        ((View)aimModeInput).Visibility = ViewStates.Invisible;
      }

      // Runs last, after every panel is configured. The offset subclass replaces it without
      // calling this version, so on that page only one offset value is written.
      FillData();

      return view;
    }

    /// <summary>
    /// Suspends the fragment.
    /// </summary>
    public override void OnPause()
    {
      // Only forwards to the base class; the page saves no state of its own.
      base.OnPause();
    }

    /// <summary>
    /// Displays the measurement data in the panels
    /// </summary>
    protected virtual void FillData()
    {
      // Both angles are always written; only the distance panels depend on whether a slope
      // distance exists.
      horizAzimuthInput.EditComponent.Value = m_meas.HorizAngle;
      vertAngleInput.EditComponent.Value = m_meas.VertAngle;

      // With a slope distance, the horizontal distance takes the vertical angle, prism flag,
      // refraction, average elevation and scale factor, while the vertical offset uses only the
      // first four. Without one, all three panels are cleared to empty text rather than given a
      // number.
      if (m_meas.SlopeDist.IsValue)
      {
        ((MIRITIA.Components.UI.DoubleEdit)slopeDistanceInput.EditComponent).Value = m_meas.SlopeDist.Value;
        ((MIRITIA.Components.UI.DoubleEdit)horizDistanceInput.EditComponent).Value = Surveying.TraverseCalculator.ComputeOffsetDistance((m_meas.SlopeDist.IsValue ? m_meas.SlopeDist.Value : 0), m_meas.VertAngle, m_meas.ReflectorType == MIRITIA.Instruments.TPS.TPSReflectorType.Prism, m_meas.Refraction, OwnerActivity.Document.SurveyConfig.AverageElevation, OwnerActivity.Document.SurveyConfig.ScaleFactor);
        ((MIRITIA.Components.UI.DoubleEdit)reducedDistanceInput.EditComponent).Value = Surveying.TraverseCalculator.ComputeVerticalOffset((m_meas.SlopeDist.IsValue ? m_meas.SlopeDist.Value : 0), m_meas.VertAngle, m_meas.ReflectorType == MIRITIA.Instruments.TPS.TPSReflectorType.Prism, m_meas.Refraction);
      }
      else
      {
        ((TextView)slopeDistanceInput.EditComponent).Text = "";
        ((TextView)horizDistanceInput.EditComponent).Text = "";
        ((TextView)reducedDistanceInput.EditComponent).Text = "";
      }

      ((TextView)reflectorInput.EditComponent).Text = m_meas.GetTargetType(true);
      ((TextView)aimModeInput.EditComponent).Text = MIRITIA.Instruments.TPS.TPSUtilities.GetPrismAimModeDesc(m_meas.ReflectorType, m_meas.PrismAimMode);
      // PPM is written unconditionally from the observation.
      ppmInput.EditComponent.Value = m_meas.PPM;
    }
  }
}
