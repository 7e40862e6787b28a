/*
 * Handles toolbar taps on the remote point screen by comparing the tapped position with integers
 * looked up from ResourceIds. Depending on the match, it starts a measurement, downloads a camera
 * photo, changes the page state, swaps the image or checks for a calibration file. The measurement
 * branches prefer the GPS receiver over the TPS instrument when both are set. Several branches act
 * only when a camera device exists and its status is Ready, and otherwise do nothing.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using MIRITIA.Components.UI;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using MIRITIA.Instruments.GPS;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Chart;
using MIRITIA.Collaborative;

using Android.Support.V4.App;
using Android.Support.V4.View;
using String = System.String;
using SolriTra;
using Surveying;

namespace XPAD.Survey
{
  public partial class RemotePointActivity : MIRITIA.Components.UI.BaseTabFormActivity, ToolBar.IOnBarListener, 
    ViewPager.IOnPageChangeListener
  {

    /// <summary>
    /// A position that matches none of the looked-up values falls through every branch and has no
    /// effect.
    /// </summary>
    public void OnBarItemClicked(ToolBar sender, int position)
    {
      if (position == 0)
      {
        // When measureState equals this looked-up value, the tap posts a callback and restarts
        // live view on the first page instead of opening a menu or dialog.
        if ((int)measureState == ResourceIds.GetInt(53332))
        {
          PostToUiThread((MeasureCallback)ResourceIds.GetInt(53336));
          if (FirstPage != null)
          {
            FirstPage.StartLiveView();
          }
        }
        else if (State != 0)
        {
          // A nonzero State shows the menu, so only State zero reaches the yes/no dialog, whose
          // answer goes to OnDialogButtonClicked.
          ShowMenu();
        }
        else
        {
          MIRITIA.Messages.MessageInformationYesNo(
              this, 
              AppBar.Title, 
              Labels[ResourceIds.GetInt(53340)], 
              new MIRITIA.Messages.MessageProc(OnDialogButtonClicked));
        }
      }
      else if (position == ResourceIds.GetInt(53344) || position == ResourceIds.GetInt(53348))
      {
        // Of the two positions admitted above, only this one can act without a camera; the other
        // needs a Ready camera device first.
        if (position == ResourceIds.GetInt(53352))
        {
          if ((int)measureState == ResourceIds.GetInt(53356))
          {
            PostToUiThread((MeasureCallback)ResourceIds.GetInt(53360));
            return;
          }
          // GPS is checked before TPS, so when both are present only ValidateMeasurement runs.
          if (gpsReceiver != null)
          {
            ValidateMeasurement();
            return;
          }
          if (tpsInstrument != null)
          {
            ToggleMeasure();
            return;
          }
        }
        else
        {
          if (cameraManager.CameraDevice != null)
          {
            if (cameraManager.CameraDevice.Status == CameraDeviceStatus.Ready)
            {
              if (gpsReceiver != null)
              {
                ValidateMeasurement();
                return;
              }
              if (tpsInstrument != null)
              {
                ToggleMeasure();
                return;
              }
            }
          }
        }
      }
      else if (position == ResourceIds.GetInt(53364))
      {
        if (cameraManager.CameraDevice != null)
        {
          if (cameraManager.CameraDevice.Status == CameraDeviceStatus.Ready)
          {
            String folderPath = GetPointFilePath();
            cameraManager.CameraDevice.DownloadPhoto(this, folderPath);
          }
        }
      }
      else if (position == ResourceIds.GetInt(53368))
      {
        ChangeState((PageRequest)ResourceIds.GetInt(53372));
      }
      else if (position == ResourceIds.GetInt(53376))
      {
        if (PointPage != null)
        {
          PointPage.SwapImage();
        }
      }
      else if (position == ResourceIds.GetInt(53380))
      {
        // GPS polling and live view events are stopped before the calibration check, whatever its
        // outcome.
        StopGpsPolling(ResourceIds.GetInt(53384) != 0);
        StopLiveViewEvents();
        if (cameraManager.CameraDevice != null)
        {
          // If a calibration file exists for the camera's SSID, the flow continues to
          // CheckPointExists. Otherwise a warning naming the SSID asks whether to go on, and the
          // answer goes to OnOverwriteDialog.
          if (libphsInterface.CalibrationFileExists(cameraManager.CameraDevice.SSID))
          {
            CheckPointExists();
          }
          else
          {
            MIRITIA.Messages.MessageWarningYesNo(
              this, 
              AppBar.Title, 
                Labels[ResourceIds.GetInt(53396)] + MIRITIA.Core.Common.CR + 
                StringTable.GetString2(10481) + cameraManager.CameraDevice.SSID + 
                MIRITIA.Core.Common.CRCR +  
                Labels[ResourceIds.GetInt(53420)], 
              new MIRITIA.Messages.MessageProc(OnOverwriteDialog));
          }
        }
      }
    }
  }
}
