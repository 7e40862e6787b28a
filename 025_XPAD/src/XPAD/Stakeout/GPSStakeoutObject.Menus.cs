/*
 * Builds and handles the stakeout screen's popup menus and small toolbar actions. Each Show method
 * fills a list of QuickAction items, some added only when a license feature, the stakeout mode or
 * the survey configuration allows, and hands it to a menu dialog together with its click callback.
 * The callbacks either start another activity with a request code, return a result and finish this
 * activity, or write a choice into session.SurveyConfig. The reference choice, the panel direction
 * and the button icons all read session.SurveyConfig.ReferenceGPS, so the two Update methods are
 * run after it changes.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;

using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;

using Surveying;
using XPAD;
using XPAD.Settings;
using XPAD.GPS;
using XPAD.Survey;
using XPAD.Instruments;
using XPAD.Surfaces;

namespace XPAD.Stakeout
{
	public partial class GPSStakeoutObject : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ISensorEventListener
	{
		#region private methods
		private void SetBubbleRightMargin()
		{
			// metto il margine se serve
			RelativeLayout.LayoutParams _params = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
			// The resource value is treated as density-independent and converted to pixels before
			// it becomes the margin.
			_params.RightMargin = Graphics.DPToPixel(this, ResourceIds.GetInt(244073));
			// Assigning the params back is what makes the view pick up the changed margin.
			bubbleView.LayoutParameters = _params;
		}
		private void ResetBubbleRightMargin()
		{
			// metto il margine se serve
			RelativeLayout.LayoutParams _params = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
			// Unlike SetBubbleRightMargin, this value goes in as given, with no DP-to-pixel
			// conversion.
			_params.RightMargin = ResourceIds.GetInt(244077);
			bubbleView.LayoutParameters = _params;
		}
		private void UpdateAntennaHeightButton()
		{
			double _ah = gpsReceiver.GPSData.AntennaHeight;

			// The raw numeric height is kept in Tag, so it can be read back without parsing the
			// formatted text.
			actionButton.Tag = _ah;
			actionButton.Text = session.LineStore.FormatName(_ah);
		}
		private void OnAntennaHeightClick(object sender, EventArgs e)
		{
			Intent i = new Intent(this, typeof(dlgAntennaHeight));
			// The dialog's answer comes back to this activity tagged with
			// antennaHeightRequestCode.
			this.StartActivityForResult(i, antennaHeightRequestCode);
		}
		private void ShowMainMenu()
		{
			List<QuickAction> _actions = new List<QuickAction>();
			
			// This first item appears only when the license feature is on and the current stakeout
			// mode equals the resource value.
			if (LicenseManager.IsFeatureSix() && (int)stakeoutMode == ResourceIds.GetInt(244081))
			{
				_actions.Add(new QuickAction(labels[ResourceIds.GetInt(244085)], (long)ResourceIds.GetInt(244089)));

			}
			_actions.Add(new QuickAction(labels[ResourceIds.GetInt(244093)], (long)ResourceIds.GetInt(244097)));
			// The job survey data item is offered only when the main activity reports that feature
			// as enabled.
			if (MainActivity.AppActivity.JobSurveyDataEnabled() )
			{
				_actions.Add(new QuickAction(labels[ResourceIds.GetInt(244101)], (long)ResourceIds.GetInt(244105)));
			}
			_actions.Add(new QuickAction(labels[ResourceIds.GetInt(244109)], (long)ResourceIds.GetInt(244113)));
			// The reference surface item is skipped for two stakeout modes and needs a licensed
			// feature.
			if (LicenseManager.IsFeatureFour() && (int)stakeoutMode != ResourceIds.GetInt(244117) && (int)stakeoutMode != ResourceIds.GetInt(244121) )
			{
				if (!session.SurveyConfig.IsReferenceSurface)
				{
					_actions.Add(new QuickAction(labels[ResourceIds.GetInt(244125)] + StringTable.GetString2(435) + labels[ResourceIds.GetInt(244129)], (long)ResourceIds.GetInt(244133)));

				}
				else
				{
					// When a reference surface is already set, its name is appended to the label
					// instead of the fixed second label.
					_actions.Add(new QuickAction(labels[ResourceIds.GetInt(244137)] + StringTable.GetString2(435) + session.Surfaces.GetSurfaceName(session.SurveyConfig.ReferenceSurfaceID), (long)ResourceIds.GetInt(244141)));

				}
			}
			MIRITIA.Components.UI.Dialogs.DialogMenuList(this, labels[ResourceIds.GetInt(244145)], _actions, ResourceIds.GetInt(244149) != 0, ResourceIds.GetInt(244153) != 0, (int)this.Resources.GetDimension(ResourceIds.GetInt(244157)), OnMainMenuItemClick);
		}
		
		private void OnMainMenuItemClick(int index)
		{
			// Any exception thrown while building or starting an intent is caught and discarded,
			// so this activity stays as it was.
			try
			{
				if (index == ResourceIds.GetInt(244161))
				{
					Intent i = new Intent(this, typeof(FieldBookNoteActivity));
					i.PutExtra(StringTable.GetString2(25646), ResourceIds.GetInt(244165) != 0);
					this.StartActivityForResult(i, fieldBookRequestCode);
				}
				else if (index == ResourceIds.GetInt(244169))
				{
					Intent i = new Intent(this, typeof(JobSurveyDataActivity));
					this.StartActivityForResult(i, iconIdSeventh);
				}
				else if (index == ResourceIds.GetInt(244173))
				{
					// The e-bubble setting is captured here, before the settings activity can
					// change it.
					eBubbleWasEnabled = session.SurveyConfig.CheckEBubble;
					Intent i = new Intent(this, typeof(SettingsActivity));
					i.PutExtra(StringTable.GetString2(696), ResourceIds.GetInt(244177));
					StartActivityForResult(i, iconIdSecond);
				}
				else if (index == ResourceIds.GetInt(244181))
				{
					Intent i = new Intent(this, typeof(dlgSelectRefSurface));
					// The current surface ID and display flag are passed in so the selection
					// dialog opens on the present state.
					i.PutExtra(StringTable.GetString2(10011), (int)session.SurveyConfig.ReferenceSurfaceID);
					i.PutExtra(StringTable.GetString2(10032), session.SurveyConfig.DisplayReferenceSurvey);
					this.StartActivityForResult(i, iconIdEighth);
				}
				else if (index == ResourceIds.GetInt(244185))
				{
					// This branch starts nothing: it returns a result holding a boolean extra and
					// closes the stakeout screen.
					Intent i = new Intent();
					i.PutExtra(StringTable.GetString2(5967), ResourceIds.GetInt(244189) != 0);
					SetResult((Result)ResourceIds.GetInt(244193), i);
					this.Finish();
				}
			}
			catch { }
		}

		private void ShowReferenceMenu()
		{
			List<QuickAction> _actions = new List<QuickAction>();
			_actions.Add(new QuickAction(labels[ResourceIds.GetInt(244197)], (long)ResourceIds.GetInt(244201)));
			_actions.Add(new QuickAction(labels[ResourceIds.GetInt(244205)], (long)ResourceIds.GetInt(244209)));
			_actions.Add(new QuickAction(labels[ResourceIds.GetInt(244213)], (long)ResourceIds.GetInt(244217)));
			_actions.Add(new QuickAction(labels[ResourceIds.GetInt(244221)], (long)ResourceIds.GetInt(244225)));
			MIRITIA.Components.UI.Dialogs.DialogMenuList(this, labels[ResourceIds.GetInt(244229)], _actions, ResourceIds.GetInt(244233) != 0, ResourceIds.GetInt(244237) != 0, (int)this.Resources.GetDimension(ResourceIds.GetInt(244241)), OnAxisMenuItemClick);

		}
		private void OnAxisMenuItemClick(int index)
		{
			// Indices outside this range are ignored, and the activity stays open.
			if (index >= ResourceIds.GetInt(244245) && index <= ResourceIds.GetInt(244249))
			{
				if (index == ResourceIds.GetInt(244253))
				{
					axisNextPoint = (TStakeoutAxisNextPoint)ResourceIds.GetInt(244257);
				}
				else if (index == ResourceIds.GetInt(244261))
				{
					axisNextPoint = (TStakeoutAxisNextPoint)ResourceIds.GetInt(244265);
				}
				else if (index == ResourceIds.GetInt(244269))
				{
					axisNextPoint = (TStakeoutAxisNextPoint)ResourceIds.GetInt(244273);
				}
				else if (index == ResourceIds.GetInt(244277))
				{
					axisNextPoint = (TStakeoutAxisNextPoint)ResourceIds.GetInt(244281);
				}

				// An in-range index that matches none of the four cases still finishes, carrying
				// the previous axisNextPoint value.
				Intent i = new Intent(this, typeof(GPSStakeoutObject));
				i.PutExtra(StringTable.GetString2(5988), (int)axisNextPoint);
				SetResult((Result)ResourceIds.GetInt(244285), i);
				this.Finish();
			}
		}
		
		private void OnGpsStatusClick(object sender, EventArgs e)
		{
			Intent i = new Intent(this, typeof(GPSStatus));
			this.StartActivity(i);
		}
		
		private void OnVocalInfoClick(object sender, EventArgs e)
		{
			// The flag is turned into 0 or 1 and becomes true only when that number equals the
			// resource value.
			session.SurveyConfig.VocalInfo = (session.SurveyConfig.VocalInfo ? 1 : 0) == ResourceIds.GetInt(244289);
			UpdateVocalInfoIcon();
		}
		private void UpdateVocalInfoIcon()
		{
			if (session.SurveyConfig.VocalInfo)
			{
				imageButtonOne.SetImageResource(ResourceIds.GetInt(244293));
			}
			else
			{
				imageButtonOne.SetImageResource(ResourceIds.GetInt(244297));
			}
		}

		/// <summary>
		/// fare puntare la direzione verso GPS o Referneza
		/// </summary>
		private void ShowDisplayMenu(object sender, EventArgs e)
		{
			// The azimuth readout is reset before the menu appears, whatever the user then picks.
			azimuthValue.IsValue = ResourceIds.GetInt(244301) != 0;
			azimuthValue.Value = ResourceIds.GetDouble(244305);
			List <QuickAction> _actions = new List<QuickAction>();
			_actions.Add(new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(244313)), labels[ResourceIds.GetInt(244317)], (long)ResourceIds.GetInt(244321)));
			_actions.Add(new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(244325)), labels[ResourceIds.GetInt(244329)], (long)ResourceIds.GetInt(244333)));
			MIRITIA.Components.UI.Dialogs.DialogMenuList(this, labels[ResourceIds.GetInt(244337)], _actions, ResourceIds.GetInt(244341) != 0, ResourceIds.GetInt(244345) != 0, this.Resources.GetDimensionPixelSize(ResourceIds.GetInt(244349)), OnReferenceMenuItemClick);
		}
		private void OnReferenceMenuItemClick(int index)
		{
			// The case is chosen by the offset from a base index: an index one above the base
			// selects the second reference value, and offsets other than 0, 1 or 2 leave
			// ReferenceGPS unchanged.
			switch (index - ResourceIds.GetInt(244353))
			{
				case 0:
					session.SurveyConfig.ReferenceGPS = (TGPSStakeoutReference)ResourceIds.GetInt(244357);
					break;
				case 1:
					session.SurveyConfig.ReferenceGPS = (TGPSStakeoutReference)ResourceIds.GetInt(244361);
					break;
				case 2:
					session.SurveyConfig.ReferenceGPS = (TGPSStakeoutReference)ResourceIds.GetInt(244365);
					break;
			}
			
			// The panel and icons are refreshed only for these three indices, and the panel is
			// then redrawn.
			if (index == ResourceIds.GetInt(244369) || index == ResourceIds.GetInt(244373)
			   || index == ResourceIds.GetInt(244377))
			{
				UpdatePanelReferenceDirection();
				UpdateReferenceButtonImage();

				stakeoutPanel.Invalidate();
			}
		}
		
		/// <summary>
		/// settiamo dal panel il giusto puntamento
		/// </summary>
		private void UpdatePanelReferenceDirection()
		{
			if ((int)session.SurveyConfig.ReferenceGPS == ResourceIds.GetInt(244381))
			{
				stakeoutPanel.ReferenceDirection = (StakeoutReference)ResourceIds.GetInt(244385);
			}
			else if ((int)session.SurveyConfig.ReferenceGPS == ResourceIds.GetInt(244389))
			{
				stakeoutPanel.ReferenceDirection = (StakeoutReference)ResourceIds.GetInt(244393);
				// Only this case passes a point name to the panel, so referencePoint has to be set
				// whenever this reference is selected.
				stakeoutPanel.ReferencePoint = referencePoint.PointName;
			}
			else
			{
				stakeoutPanel.ReferenceDirection = (StakeoutReference)ResourceIds.GetInt(244397);
			}
		}
		/// <summary>
		/// la settiamo con le corrette icone
		/// </summary>
		private void UpdateReferenceButtonImage()
		{
			// default(TGPSStakeoutReference) is the enum value zero, so this first icon is used
			// for the zero reference.
			if (session.SurveyConfig.ReferenceGPS == default(TGPSStakeoutReference))
			{
				imageButtonTwo.SetImageResource(ResourceIds.GetInt(244401));
			}
			else if ((int)session.SurveyConfig.ReferenceGPS == ResourceIds.GetInt(244405))
			{
				imageButtonTwo.SetImageResource(ResourceIds.GetInt(244409));
			}
			else
			{
				imageButtonTwo.SetImageResource(ResourceIds.GetInt(244413));
			}
			

			// The panel's reference images are set only for this one reference value; for the
			// others the panel keeps the images it already had.
			if ((int)session.SurveyConfig.ReferenceGPS == ResourceIds.GetInt(244417))
			{
				stakeoutPanel.ReferenceImage = ResourceIds.GetInt(244421);
				stakeoutPanel.ReferenceRedImage = ResourceIds.GetInt(244425);
			}
		}
		#endregion
	}
}
