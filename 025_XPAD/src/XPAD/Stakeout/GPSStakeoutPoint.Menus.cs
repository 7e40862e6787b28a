/*
 * Drives the stakeout screen's menus and reference-direction settings. The point menu appears only
 * while a target point is selected. Its choices either ask the survey for the next point to stake
 * out, using the receiver's current position, or open the CAD or job-data screen. The reference
 * choice dialog and the reference-point picker write session.SurveyConfig.ReferenceGPS and
 * referencePoint. They then refresh the panel direction, icons and drawing through
 * UpdateReferenceDirection, UpdateReferenceIcons and stakeoutPanel.Invalidate. A picker screen
 * returns through SelectTopoPointCompleteProc, which must be registered before the screen is
 * started.
 */
using System;
using System.Collections.Generic;
using MIRITIA.Components.UI;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Hardware;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using MIRITIA;
using MIRITIA.Core;
using static MIRITIA.Components.UI.ToolBar;
using Environment = Android.OS.Environment;
using ImageButton = Android.Widget.ImageButton;
using MIRITIA.Instruments.GPS;
using XPAD.Survey;
using XPAD.GPS;
using XPAD.CAD;
using Surveying;


namespace XPAD.Stakeout
{
   public partial class GPSStakeoutPoint : BaseActivity, IOnBarListener, ISensorEventListener
   {
      /// <summary>
      /// Shows nothing when selectedTopoPoint is null, so every action in this menu can assume a
      /// current target exists.
      /// </summary>
      void ShowPointMenu()
      {
         List<QuickAction> actions = new List<QuickAction>();
         if (selectedTopoPoint != null)
         {
            actions.Add(new QuickAction(labels[ResourceIds.GetInt(157767)], (long)ResourceIds.GetInt(157771)));
            actions.Add(new QuickAction(labels[ResourceIds.GetInt(157775)], (long)ResourceIds.GetInt(157779)));
            actions.Add(new QuickAction(labels[ResourceIds.GetInt(157783)], (long)ResourceIds.GetInt(157787)));
            actions.Add(new QuickAction(labels[ResourceIds.GetInt(157791)], (long)ResourceIds.GetInt(157795)));
            actions.Add(new QuickAction(labels[ResourceIds.GetInt(157799)], (long)ResourceIds.GetInt(157803)));
            // The chosen action's id is passed to OnPointMenuItemClick, which branches on the id
            // values given to the actions above.
            Dialogs.DialogMenuList(this, labels[ResourceIds.GetInt(157807)], actions, ResourceIds.GetInt(157811) != 0, ResourceIds.GetInt(157815) != 0, (int)Resources.GetDimension(ResourceIds.GetInt(157819)), OnPointMenuItemClick);
         }
      }

      void OnPointMenuItemClick(int pRes)
      {
         // Ids inside this resource-defined range pick a next-point mode; ids outside it are
         // matched against single ids below.
         if ((pRes >= ResourceIds.GetInt(157823)) && (pRes <= ResourceIds.GetInt(157827)))
         {
            if (pRes == ResourceIds.GetInt(157831))
            {
               nextPointMode = (StakeoutNextPointMode)ResourceIds.GetInt(157835);
            }
            else if (pRes == ResourceIds.GetInt(157839))
            {
               nextPointMode = (StakeoutNextPointMode)ResourceIds.GetInt(157843);
            }
            else if (pRes == ResourceIds.GetInt(157847))
            {
               nextPointMode = (StakeoutNextPointMode)ResourceIds.GetInt(157851);
            }
            // If pRes lies in the range but matches none of the three ids, nextPointMode keeps
            // whatever value it held before. The search then runs with that earlier mode unless it
            // is 0.
            if (nextPointMode != 0)
            {
               TTopoPoint _pp;
               Boolean _hh;
               GPSPosition _g;
               XYZPoint _xyz;

               // Only the height flag and the XYZ position from this call are passed on to the
               // survey search below.
               Boolean _res = gpsReceiver.GPSData.GetPosition(out _g, out _hh, out _xyz);
               // isNearestMode is turned into 0 or 1 and compared with a resource value, and that
               // comparison becomes the first flag of the search. On success the found point
               // becomes the panel's selection; otherwise a warning is shown.
               if (session.Survey.GetNextPointToStakeout((isNearestMode ? 1 : 0) == ResourceIds.GetInt(157855), nextPointMode, selectedTopoPoint, _hh, _xyz, out _pp))
               {
                  topoPointPanel.PointSelected = _pp;
               }
               else
               {
                  MIRITIA.Messages.MessageWarningOK(this, "", labels[ResourceIds.GetInt(157859)]);
               }
            }
         }
         else if (pRes == ResourceIds.GetInt(157863))
         {
            Intent intent = new Intent(this, typeof(XCad4DActivity));

            intent.PutExtra(StringTable.GetString2(8854), (short)ResourceIds.GetInt(157867));
            // The request code successResourceId comes back with the result of the started screen,
            // so results can be told apart from the job-data screen's errorResourceId.
            StartActivityForResult(intent, successResourceId);
         }
         else if (pRes == ResourceIds.GetInt(157871))
         {
            Intent intent = new Intent(this, typeof(JobSurveyDataActivity));

            intent.PutExtra(StringTable.GetString2(445), (short)ResourceIds.GetInt(157875));
            StartActivityForResult(intent, errorResourceId);
         }
      }

      /// <summary>
      /// pTP must not be null, since its position and name are read straight away. The target's
      /// position and name are copied into fields, so later changes to the panel selection do not
      /// move them.
      /// </summary>
      void SetCurrentPoint(TTopoPoint pTP)
      {
         isNewPoint = ResourceIds.GetInt(157879) != 0;
         selectedTopoPoint = pTP;
         targetPoint = pTP.PointPosition;
         pointName = pTP.PointName;
         convertToGrid = ResourceIds.GetInt(157883) != 0;
         // Clears the stored GPS position before the display flags are reloaded for the new
         // target.
         lastGpsPosition.Reset();
         LoadDisplayFlags();
      }

      private void OpenGpsStatus(object sender, EventArgs e)
      {
         Intent _itt = new Intent(this, typeof(GPSStatus));
         StartActivity(_itt);
      }

      private void ToggleVocalInfo(object sender, EventArgs e)
      {
         // The current flag is turned into 0 or 1 and compared with a resource value to give the
         // new setting. The icon is updated afterwards because UpdateVocalIcon reads this setting.
         session.SurveyConfig.VocalInfo = (session.SurveyConfig.VocalInfo ? 1 : 0) == ResourceIds.GetInt(157887);
         UpdateVocalIcon();
      }

      private void UpdateVocalIcon()
      {
         if (session.SurveyConfig.VocalInfo)
         {
            firstToolButton.SetImageResource(ResourceIds.GetInt(157891));
         }
         else
         {
            firstToolButton.SetImageResource(ResourceIds.GetInt(157895));
         }
      }

      /// <summary>
      /// Opening the dialog also resets azimuthOffset from resource values, before any choice is
      /// made.
      /// </summary>
      private void ShowReferenceChoice(object sender, EventArgs e)
      {
         azimuthOffset.IsValue = ResourceIds.GetInt(157899) != 0;
         azimuthOffset.Value = ResourceIds.GetDouble(157903);
         // Both the size of the option array and each slot index come from resource values.
         String[] _aa = new String[ResourceIds.GetInt(157911)];

         _aa[ResourceIds.GetInt(157915)] = labels[ResourceIds.GetInt(157919)];
         _aa[ResourceIds.GetInt(157923)] = labels[ResourceIds.GetInt(157927)];
         // This test matches the one in OnReferenceChoiceClick. The option names the reference
         // point only when one exists and differs from the current target; otherwise a generic
         // label is shown.
         if ((referencePoint != null) && ((selectedTopoPoint == null) || (referencePoint.Id != selectedTopoPoint.Id)))
         {
            _aa[ResourceIds.GetInt(157931)] = labels[ResourceIds.GetInt(157935)] + StringTable.GetString2(435) + referencePoint.PointName;
         }
         else
         {
            _aa[ResourceIds.GetInt(157939)] = labels[ResourceIds.GetInt(157943)] + StringTable.GetString2(435) + labels[ResourceIds.GetInt(157947)];
         }
         _aa[ResourceIds.GetInt(157951)] = labels[ResourceIds.GetInt(157955)];

         Int32 _i;

         // Preselects the entry that matches the stored ReferenceGPS, with a fallback index for
         // any other value.
         if ((int)session.SurveyConfig.ReferenceGPS == ResourceIds.GetInt(157959))
         {
            _i = ResourceIds.GetInt(157963);
         }
         else if ((int)session.SurveyConfig.ReferenceGPS == ResourceIds.GetInt(157967))
         {
            _i = ResourceIds.GetInt(157971);
         }
         else
         {
            _i = ResourceIds.GetInt(157975);
         }

         Messages.MessageSingleChoiceList(this, (Messages.DialogButton)ResourceIds.GetInt(157979), labels[ResourceIds.GetInt(157983)], _aa, _i, OnReferenceChoiceClick);
      }

      /// <summary>
      /// pResInt is the index of the chosen entry in the array built by ShowReferenceChoice.
      /// </summary>
      private void OnReferenceChoiceClick(Messages.DialogButton pButton, Int32 pResInt)
      {
         switch (pResInt)
         {
            case 0:
               session.SurveyConfig.ReferenceGPS = (TGPSStakeoutReference)ResourceIds.GetInt(157987);
               break;
            case 1:
               session.SurveyConfig.ReferenceGPS = (TGPSStakeoutReference)ResourceIds.GetInt(157991);
               break;
            case 2:
               // When no usable reference point exists, the picker menu opens instead. pResInt is
               // replaced so that the refresh test below judges the result by that resource value
               // rather than by index 2.
               if ((referencePoint != null) && ((selectedTopoPoint == null) || (referencePoint.Id != selectedTopoPoint.Id)))
               {
                  session.SurveyConfig.ReferenceGPS = (TGPSStakeoutReference)ResourceIds.GetInt(157995);
               }
               else
               {
                  ShowReferenceMenu();
                  pResInt = ResourceIds.GetInt(157999);
               }
               break;
            case 3:
               // Opens the picker. The setting changes later, in SelectTopoPointCompleteProc, once
               // a point comes back.
               ShowReferenceMenu();
               break;
         }

         // The display is refreshed only for index 0 or the two resource-defined values, so the
         // other branches leave the panel unchanged.
         if ((pResInt == 0) || (pResInt == ResourceIds.GetInt(158003)) || (pResInt == ResourceIds.GetInt(158007)))
         {
            UpdateReferenceDirection();
            UpdateReferenceIcons();
            stakeoutPanel.Invalidate();
         }
      }

      private void ShowReferenceMenu()
      {
         List<QuickAction> actions = new List<QuickAction>();

         actions.Add(new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(158011)), labels[ResourceIds.GetInt(158015)], (long)ResourceIds.GetInt(158019)));
         actions.Add(new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(158023)), labels[ResourceIds.GetInt(158027)], (long)ResourceIds.GetInt(158031)));
         actions.Add(new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(158035)), labels[ResourceIds.GetInt(158039)], (long)ResourceIds.GetInt(158043)));

         // The three actions are added unconditionally, so whether the menu shows depends only on
         // this resource threshold.
         if (actions.Count > ResourceIds.GetInt(158047))
         {
            Dialogs.DialogMenuList(this, labels[ResourceIds.GetInt(158051)], actions, ResourceIds.GetInt(158055) != 0, ResourceIds.GetInt(158059) != 0, Resources.GetDimensionPixelSize(ResourceIds.GetInt(158063)), OnNextPointSourceClick);
         }
      }

      private void OnNextPointSourceClick(Int32 pResInt)
      {
         // The chosen id is offset from a base resource value. The action ids must therefore run
         // consecutively from that base for cases 0 to 2 to match; any other id does nothing.
         switch (pResInt - ResourceIds.GetInt(158067))
         {
            case 0:
               // The completion handler is registered before each screen starts, so its result is
               // routed to SelectTopoPointCompleteProc.
               SetSelectTopoPointCompleteProc(SelectTopoPointCompleteProc);
               Intent _intentCAD = new Intent(this, typeof(XCad4DActivity));
               _intentCAD.PutExtra(StringTable.GetString2(8854), (short)ResourceIds.GetInt(158071));
               StartActivityForResult(_intentCAD, ResourceIds.GetInt(158075));
               break;
            case 1:
               SetSelectTopoPointCompleteProc(SelectTopoPointCompleteProc);
               Intent _intent = new Intent(this, typeof(JobSurveyDataActivity));
               _intent.PutExtra(StringTable.GetString2(445), (short)ResourceIds.GetInt(158079));
               StartActivityForResult(_intent, ResourceIds.GetInt(158083));
               break;
            case 2:
               SetSelectTopoPointCompleteProc(SelectTopoPointCompleteProc);
               Intent _intentAS = new Intent(this, typeof(JobSurveyDataActivity));
               _intentAS.PutExtra(StringTable.GetString2(445), (short)ResourceIds.GetInt(158087));
               StartActivityForResult(_intentAS, ResourceIds.GetInt(158091));
               break;
         }
      }

      /// <summary>
      /// Runs when a picker screen started by OnNextPointSourceClick returns. Nothing changes
      /// unless the result code matches the expected value and data is present.
      /// </summary>
      public void SelectTopoPointCompleteProc(Result resultCode, Intent data)
      {
         if ((int)resultCode == ResourceIds.GetInt(158095))
         {
            if (data != null)
            {
               // The picked point is read from the survey's temporary list before the list is
               // cleared; clearing first would lose it.
               referencePoint = session.Survey.GetTmpTopoPointObj(ResourceIds.GetInt(158099));
               session.Survey.ClearTmpTopoPointList();
               if (referencePoint != null)
               {
                  // A reference equal to the current target is rejected with a warning, and the
                  // stored setting is left unchanged. referencePoint itself still holds the picked
                  // point.
                  if ((selectedTopoPoint != null) && (referencePoint.Id == selectedTopoPoint.Id))
                  {
                     Messages.MessageWarningOK(this, AppBar.Title, labels[ResourceIds.GetInt(158103)]);
                  }
                  else
                  {
                     session.SurveyConfig.ReferenceGPS = (TGPSStakeoutReference)ResourceIds.GetInt(158107);
                     UpdateReferenceDirection();
                     UpdateReferenceIcons();
                     stakeoutPanel.Invalidate();
                  }
               }
            }
         }
         // The handler is reset to null on every path, including cancel and missing data.
         SetSelectTopoPointCompleteProc(null);
      }

      /// <summary>
      /// Maps the stored ReferenceGPS onto the panel's direction. Only the point-based case also
      /// passes the reference point's name, and only when referencePoint is not null.
      /// </summary>
      private void UpdateReferenceDirection()
      {
         if ((int)session.SurveyConfig.ReferenceGPS == ResourceIds.GetInt(158111))
         {
            stakeoutPanel.ReferenceDirection = (StakeoutReference)ResourceIds.GetInt(158115);
         }
         else if ((int)session.SurveyConfig.ReferenceGPS == ResourceIds.GetInt(158119))
         {
            stakeoutPanel.ReferenceDirection = (StakeoutReference)ResourceIds.GetInt(158123);
            if (referencePoint != null)
            {
               stakeoutPanel.ReferencePoint = referencePoint.PointName;
            }
         }
         else
         {
            stakeoutPanel.ReferenceDirection = (StakeoutReference)ResourceIds.GetInt(158127);
         }
      }

      private void UpdateReferenceIcons()
      {
         // The value 0 is tested directly, while the other cases compare against resource values.
         // Any value not matched falls to the last icon.
         if (session.SurveyConfig.ReferenceGPS == 0)
         {
            centerImageButton.SetImageResource(ResourceIds.GetInt(158131));
         }
         else if ((int)session.SurveyConfig.ReferenceGPS == ResourceIds.GetInt(158135))
         {
            centerImageButton.SetImageResource(ResourceIds.GetInt(158139));
         }
         else
         {
            centerImageButton.SetImageResource(ResourceIds.GetInt(158143));
         }

         // For one reference mode, the panel's normal and red reference images are also set; other
         // modes leave the earlier images in place.
         if ((int)session.SurveyConfig.ReferenceGPS == ResourceIds.GetInt(158147))
         {
            stakeoutPanel.ReferenceImage = ResourceIds.GetInt(158151);
            stakeoutPanel.ReferenceRedImage = ResourceIds.GetInt(158155);
         }
      }
   }
}
