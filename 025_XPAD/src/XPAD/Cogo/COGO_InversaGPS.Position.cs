/*
 * Works out where a position (x, y) lies relative to the reference chosen in RifFragment, which
 * can be one point, two points, an arc or a reference entity, and passes the station and elevation
 * to ResultFragment. Results are written to the shared fields CurrentPoint2, HorizontalDistance
 * and AutoSaveEnabled. Tilt sensor readings are passed to the GPS receiver's bubble data.
 * Calibration runs through an EBubbleClick connector: it stops GPS polling and disconnects, and a
 * waiting task then reconnects and restarts polling on the UI thread.
 */
using System;
using System.Threading;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Widget;
using Android.OS;
using Android.Database;
using Android.Provider;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Views.InputMethods;
using Android.Hardware;
using Java.Lang;

using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Cloud;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Collaborative;
using MIRITIA.Monitor;
using MIRITIA.Update;
using MIRITIA.Dialogs;
using MIRITIA.GMaps;
using MIRITIA.Components.UI;

using Surveying;

namespace XPAD.Cogo
{
  public partial class COGO_InversaGPS : BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, Android.Support.V4.View.ViewPager.IOnPageChangeListener, ISensorEventListener
  {
    /// <summary>
    /// Each branch below overwrites the defaults set at the top, and elevation is handed to
    /// ShowResults unchanged.
    /// </summary>
    internal void ComputeInversePoint(double x, double y, XDouble elevation)
    {
      XYZPoint first = default, second = default;
      // Defaults are read again on every call, so when no branch matches, for example because a
      // needed point is not selected, the station, HorizontalDistance and AutoSaveEnabled shown
      // are these values and not a previous result.
      AutoSaveEnabled = ResourceIds.GetInt(344833) != 0;
      // Clears the previous height so that a branch that sets no Z, such as an arc without two
      // valid heights, does not show an old elevation.
      CurrentPoint2.Z.Reset();
      double station = ResourceIds.GetDouble(344837);
      HorizontalDistance = ResourceIds.GetDouble(344845);
      ActiveLabel = "";

      if (RifFragment.rgMenuItemIndex == 0 && ParamFragment.firstPointInput.PointSelected != null)
      {
        // For a single reference point, the horizontal distance to it is stored in HorizontalDistance
        // and the point itself becomes the result.
        HorizontalDistance = Maths.Distance2D(x, y, ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y);
        // Here the selected point itself becomes the result, including its Z.
        CurrentPoint2 = ParamFragment.firstPointInput.PointSelected.PointPosition;
        AutoSaveEnabled = ResourceIds.GetInt(344853) != 0;
      }
      else if (RifFragment.rgMenuItemIndex == ResourceIds.GetInt(344857) && ParamFragment.firstPointInput.PointSelected != null && ParamFragment.secondPointInput.PointSelected != null)
      {
        // Computes the result coordinates, station and HorizontalDistance from the two selected
        // points and (x, y), all through out parameters.
        Maths.XYZ2DistSq(ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, ParamFragment.firstPointInput.PointSelected.PointPosition.Z,
                         ParamFragment.secondPointInput.PointSelected.PointPosition.X, ParamFragment.secondPointInput.PointSelected.PointPosition.Y, ParamFragment.secondPointInput.PointSelected.PointPosition.Z,
                         x, y, out CurrentPoint2.X, out CurrentPoint2.Y, out CurrentPoint2.Z, out station, out HorizontalDistance);
        AutoSaveEnabled = ResourceIds.GetInt(344861) != 0;
      }
      else if (ParamFragment.firstPointInput.PointSelected != null && ParamFragment.secondPointInput.PointSelected != null &&
               (RifFragment.rgMenuItemIndex == ResourceIds.GetInt(344865) && ParamFragment.thirdPointInput.PointSelected != null || RifFragment.rgMenuItemIndex == ResourceIds.GetInt(344869)))
      {
        // Default heights for the two possible intersection points; the result takes only their X
        // and Y.
        first.Z.Value = ResourceIds.GetDouble(344873);
        first.Z.IsValue = ResourceIds.GetInt(344881) != 0;
        second.Z.Value = ResourceIds.GetDouble(344885);
        second.Z.IsValue = ResourceIds.GetInt(344893) != 0;
        bool firstOnArc, secondOnArc;
        // The segment runs from (x, y) to the arc centre, because the centre is passed as both
        // ends' second point, so the hits lie on the radius through the position.
        int intersections = Maths.IntersectSegmentArc(x, y, arcCenter.X, arcCenter.Y, arcCenter.X, arcCenter.Y, arcRadius, StartAngle, EndAngle, arcClockwise,
                                                      out first.X, out first.Y, out firstOnArc, out second.X, out second.Y, out secondOnArc);
        if (intersections == ResourceIds.GetInt(344897))
        {
          CurrentPoint2.X = first.X;
          CurrentPoint2.Y = first.Y;
          AutoSaveEnabled = ResourceIds.GetInt(344901) != 0;
        }
        else if (intersections == ResourceIds.GetInt(344905))
        {
          // Keeps the intersection nearer to (x, y): distances 3 and 5 choose first, and a tie
          // chooses second because the test is strict.
          if (Maths.Distance2D(x, y, first.X, first.Y) < Maths.Distance2D(x, y, second.X, second.Y))
          {
            CurrentPoint2.X = first.X;
            CurrentPoint2.Y = first.Y;
          }
          else
          {
            CurrentPoint2.X = second.X;
            CurrentPoint2.Y = second.Y;
          }
          AutoSaveEnabled = ResourceIds.GetInt(344909) != 0;
        }

        // In this branch AutoSaveEnabled acts as the success flag and is set only when an
        // intersection count above was accepted.
        if (AutoSaveEnabled)
        {
          // Station is the arc length from the first selected point to the result along the arc,
          // in the arc's direction.
          station = Maths.CalcArcLength(arcCenter.X, arcCenter.Y, ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, CurrentPoint2.X, CurrentPoint2.Y, arcRadius, arcClockwise);
          // The sign follows the direction. For radius 10 and a position 12 from the centre,
          // clockwise gives -2 and counter-clockwise gives +2.
          if (arcClockwise)
            HorizontalDistance = arcRadius - Maths.Distance2D(x, y, arcCenter.X, arcCenter.Y);
          else
            HorizontalDistance = Maths.Distance2D(x, y, arcCenter.X, arcCenter.Y) - arcRadius;

          if (ParamFragment.firstPointInput.PointSelected.PointPosition.Z.IsValue && ParamFragment.secondPointInput.PointSelected.PointPosition.Z.IsValue)
          {
            // endStation is the arc length to the second point, and Z is interpolated along the
            // arc between the two point heights. A station midway between the start station and
            // endStation gets the mean of the two heights.
            double endStation = Maths.CalcArcLength(arcCenter.X, arcCenter.Y, ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y,
                                                    ParamFragment.secondPointInput.PointSelected.PointPosition.X, ParamFragment.secondPointInput.PointSelected.PointPosition.Y, arcRadius, arcClockwise);
            CurrentPoint2.Z.Value = Maths.Interpolate(ResourceIds.GetDouble(344913), ParamFragment.firstPointInput.PointSelected.PointPosition.Z.Value, endStation, ParamFragment.secondPointInput.PointSelected.PointPosition.Z.Value, station);
            CurrentPoint2.Z.IsValue = ResourceIds.GetInt(344921) != 0;
          }
        }
      }
      else if (RifFragment.rgMenuItemIndex == ResourceIds.GetInt(344925))
      {
        double elevationDelta;
        // The entity's return value becomes AutoSaveEnabled, and elevationDelta is not used after
        // the call.
        AutoSaveEnabled = ReferenceEntity.XYZ2StationOffset(x, y, out CurrentPoint2.X, out CurrentPoint2.Y, out CurrentPoint2.Z, out station, out HorizontalDistance, out elevationDelta);
      }

      ResultFragment.ShowResults(x, y, elevation, station);
    }

    public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
    {
    }

    /// <summary>
    /// Synchronized locks on the instance, so overlapping sensor callbacks run one at a time. While
    /// KeepTmpPoints is false and the bubble check is on, each reading queues
    /// StartBubbleCalibration on the UI thread.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public virtual void OnSensorChanged(SensorEvent e)
    {
      if (!KeepTmpPoints && CurrentDocument.SurveyConfig.CheckEBubble)
        RunOnUiThread(StartBubbleCalibration);

      // GpsReceiver is set to null in OnExecuteCalibration, so readings are dropped from then on.
      if(GpsReceiver != null)
        GpsReceiver.GPSData.BubblePosition.SetSensorEventData(e);
    }

    void SetupBubbleClick(object sender, EventArgs e)
    {
      if (GpsReceiver != null)
      {
        // A new connector is made on each click, and the handlers below are attached to that new
        // object.
        BubbleConnector = new XPAD.Survey.EBubbleClick(this, CurrentDocument, GpsReceiver, bubbleView);
        BubbleConnector.OnCalibrate += new EventHandler(OnCalibrateRequested);

        // DoClick only opens the menu; the tilted-pole and APK events come from a later menu
        // choice, so the handlers attached just after it still receive them.
        BubbleConnector.DoClick((int)Resources.GetDimension(ResourceIds.GetInt(344929)));

        BubbleConnector.OnCalibrateTiltedPole += new XPAD.Survey.EventHandler_TiltedPole(OnCalibrateTiltedPole);

        BubbleConnector.OnExecuteAPK += new XPAD.Survey.EventHandler_TiltedPole(OnExecuteCalibration);
      }
    }

    void OnCalibrateRequested(object sender, EventArgs e)
    {
      // KeepTmpPoints gates the calibration start in OnSensorChanged.
      KeepTmpPoints = ResourceIds.GetInt(344933) != 0;
      if ((int)CurrentDocument.SurveyConfig.SensorsMode == ResourceIds.GetInt(344937))
      {
        // The dialog opens only when SensorsMode matches the value read from ResourceIds, and the
        // result comes back through the request code passed here.
        Intent intent = new Intent(this, typeof(XPAD.Survey.DlgGPSBubbleCalibrate));
        StartActivityForResult(intent, ResourceIds.GetInt(344941));
      }
    }

    void OnCalibrateTiltedPole(XPAD.Survey.EBubbleClick bubbleClick)
    {
      // Hands this activity and a request code to the connector, which performs the tilted-pole
      // calibration itself.
      bubbleClick.CalibrateTiltedPole(this, ResourceIds.GetInt(344945));
    }

    void OnExecuteCalibration(XPAD.Survey.EBubbleClick bubbleClick)
    {
      // Polling stops and the device disconnects before calibration, so the external calibration
      // can use the receiver.
      StopGpsPolling(ResourceIds.GetInt(344949) != 0);
      MainActivity.AppActivity.DisconnectDevice(ResourceIds.GetInt(344953) != 0);
      string btAddress = "";
      // The Bluetooth address is read before GpsReceiver is cleared, and it stays empty when there
      // is no receiver.
      if (GpsReceiver != null)
        btAddress = ((InstrumentProfile)GpsReceiver.GPSProfile).ComSettings.BTAddress;
      GpsReceiver = null;
      bubbleClick.ExecuteCalibration(this, btAddress, Convert.ToInt32(CurrentDocument.LineStore.UnitSettings.DistanceUnit), ResourceIds.GetInt(344957));
    }

    bool RunWaitingTask(WaitingDialogTaskUpdateMessage waitingDialog, params Java.Lang.String[] values)
    {
      // Runs on the waiting dialog's worker thread, so the sleep does not block the UI, and the
      // reconnect is posted to the UI thread.
      System.Threading.Thread.Sleep(ResourceIds.GetInt(344961));
      RunOnUiThread(ReconnectGps);
      return ResourceIds.GetInt(344965) != 0;
    }

    void OnWaitingDone(bool userCancelled)
    {
      // Polling restarts whether or not the user cancelled the wait.
      RunOnUiThread(RestartGpsPolling);
    }

    internal void RefreshMapView()
    {
      // When the map is visible, only the map is regenerated; otherwise the CAD view is zoomed to
      // its full extent.
      if (MapViewer != null && MapViewer.Visibility == ViewStates.Visible)
      {
        MapViewer.Regen();
        return;
      }
      CadView.ZoomAll(ResourceIds.GetInt(344969) != 0);
    }
  }
}
