/*
 * Button, dialog and timer handlers for a total-station survey screen, a partial class that shares
 * the fields `instrument`, `tpsPanel`, `measureMode` and `SurveyContext` with its other parts.
 * Clicks either start child activities, whose results return under `TPSActivityResult` request
 * codes, or open single-choice dialogs. Each dialog's callback maps the chosen index back to a
 * mode and pushes it to the instrument or panel. XDo button gestures are turned into `MenuAction`
 * codes and passed to `CheckTPS` on the UI thread. A poll-timer tick throttles panel refreshes to
 * the profile's update frequency and feeds the electronic bubble on every tick.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Content;
using Android.Views;
using Android.Util;

using Android.Hardware;

using System;
using System.Timers;


using MIRITIA.Components.UI;
using MIRITIA.XDoButton;


using System.Xml.Serialization;


using Android.Widget;
using XPAD.TPS;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;

using DialogButton = MIRITIA.Messages.DialogButton;


namespace XPAD.Survey
{
	public partial class TPSSurveyPos : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener
	{
		#region Delete Measures
		/// <summary>
		/// Callback for a yes/no dialog: any button but Yes does nothing. Only the first point of
		/// type Survey is removed, and nothing changes if there is none.
		/// </summary>
		private void OnDeletePoint( DialogButton AButton )
		{
			if ( AButton == DialogButton.Yes )
			{
				TTopoPoint	lPoint;
				// The method returns right after `RemoveAt`, so the loop never goes on over the
				// shifted indices.
				for ( int i = 0; i < SurveyContext.Survey.TopoPoints.Count; i++ )
				{
					lPoint = (TTopoPoint)SurveyContext.Survey.TopoPoints[i];
					if ( lPoint.PointType == TPointType.Survey )
					{
						
						SurveyContext.Survey.ProcessLines();
						// lPoint still holds the removed point, so the cleanup calls below can use
						// its data.
						SurveyContext.Survey.TopoPoints.RemoveAt ( i );
						lPoint.Delete(SurveyContext.Database);
						SurveyContext.AddDeletedTopoId ( lPoint.DataFlags );
						SurveyContext.Survey.DeleteMeasure ( lPoint );
						// The queued deletion is applied only after the point and its measure are
						// both removed.
						SurveyContext.FlushTopoChanges ();
						topoPoint.XYZData = true;
						
						return;
					}  
				}
			}
		}
		#endregion
		
		#region Measure Mode
		
		/// <summary>
		/// Posts the toast to the UI thread, so dialog callbacks and timer code can call it from
		/// any thread; it uses the application context rather than the activity.
		/// </summary>
		private void ShowMessage ( string message )
		{
			RunOnUiThread ( () => Toast.MakeText ( Android.App.Application.Context, message, ToastLength.Short ).Show () );
		}
		
		/// <summary>
		/// Queues `UpdateTargetDisplay` on the UI thread instead of running it inline.
		/// </summary>
		void RefreshOnUiThread ()
		{
			RunOnUiThread (new Action (UpdateTargetDisplay));
		}
		
		#region Target Height
		/// <summary>
		/// Opens target selection with the "DRAW" extra set; its result comes back under the
		/// `SelectTarget` request code.
		/// </summary>
		private void OnSelectTargetClick (object sender, EventArgs e)
		{
			Intent myIntent = new Intent ( this, typeof (TPSSelectTarget) );
			myIntent.PutExtra ( "DRAW", true );
			this.StartActivityForResult ( myIntent, (int)TPSActivityResult.SelectTarget );
		}
		
		/// <summary>
		/// The editor is built once and reused, so its decimals, unit and step come from
		/// `LineStore` at first use only. The value is reloaded from the profile on every click.
		/// </summary>
		private void OnTargetHeightClick (object sender, EventArgs e)
		{
			if ( distanceEdit == null ) 
			{
				distanceEdit = new DistanceEdit ( this );
				distanceEdit.DecDigits = (int)SurveyContext.LineStore.Precision.Decimals;
				distanceEdit.DistanceType = SurveyContext.LineStore.DistanceUnits2.Unit;
				distanceEdit.StepIncrease = STEP_DISTANCE;
		    }
			distanceEdit.Value = instrument.TPSProfile.TargetHeight;;
						
			// The title and editor are handed to the keyboard dialog before it starts; the edited
			// height returns under the `DistanceTarget` request code.
			BaseDlgKeyboardActivity.SetDlgKeyboard ( MessageTexts[(int)StringTPS.IDS_TARGET_HEIGHT], distanceEdit );
			Intent myIntent = new Intent ( this, typeof (BaseDlgKeyboardActivity) );
			this.StartActivityForResult ( myIntent,  (int)TPSActivityResult.DistanceTarget);
		}
			
		private void RefreshView()
		{
			RefreshOnUiThread ();
		}
		
		private float GetTargetHeight ()
		{
			return instrument.TPSProfile.TargetHeight;
		}
		
		#endregion
		
		/// <summary>
		/// Motorized instruments get the robotic setup screen with the "DEFAULT" extra; all others
		/// get the mechanical setup screen.
		/// </summary>
		private void OnSetupClick (object sender, EventArgs e)
		{
			if ( instrument.IsMotorized )
			{
				Intent myIntent = new Intent ( this, typeof (TPSRoboticSetup) );
				myIntent.PutExtra ( "DEFAULT", true );
				this.StartActivityForResult ( myIntent, (int)TPSActivityResult.RoboticSetup );
			}else{
				Intent myIntent2 = new Intent ( this, typeof (TPSMechanicalSetup) );
           	    	this.StartActivityForResult ( myIntent2, (int)TPSActivityResult.MechanicalSetup );
			}
		}
		
		private void OnPlaceholderClick (object sender, EventArgs e)
		{
		}
		
		/// <summary>
		/// Copies the station name and instrument height from `TpsConfig` into the panel.
		/// </summary>
		private void UpdateSetupInfo ()
		{
			tpsPanel.SetTPSSetupInfo ( SurveyContext.TpsConfig.StationName, SurveyContext.TpsConfig.InstrumHeight );
		}
		
		/// <summary>
		/// The six labels must keep the same order as the cases in `OnMeasureModeSelected`. The
		/// current mode preselects its entry; for example X gives index 3, and any mode not matched
		/// above falls to 5 (Z).
		/// </summary>
		private void OnMeasureModeClick (object sender, EventArgs e)
		{
			string[] array = new string[6];
			array[0] = MessageTexts[(int)StringTPS.IDS_RESET];
			array[1] = MessageTexts[(int)StringTPS.IDS_ANGLES];
			array[2] = MessageTexts[(int)StringTPS.IDS_DISTANCE];
			array[3] = MessageTexts[(int)StringTPS.IDS_X ];
			array[4] = MessageTexts[(int)StringTPS.IDS_Y];
			array[5] = MessageTexts[(int)StringTPS.IDS_Z];
			
			int index ;
			if ( measureMode == TPSMeasureMode.none )
			{
				index = 0;
			}else if ( measureMode == TPSMeasureMode.angle )
			{
				index = 1;
			}else if ( measureMode == TPSMeasureMode.distance )
			{
				index = 2;
			}else if ( measureMode == TPSMeasureMode.X )
			{
				index = 3;
			}else if ( measureMode == TPSMeasureMode.Y )
			{
				index = 4;
			}else
			{
				index = 5;
			}
									
			MIRITIA.Messages.MessageSingleChoiceList ( this, DialogButton.Ok, MessageTexts[(int)StringTPS.IDS_MEASURE_MODES],array, index,
			                                    OnMeasureModeSelected );
			
		}
		
		/// <summary>
		/// Any button except Cancel applies the choice. An index outside 0–5 leaves `measureMode`
		/// unchanged, but the mode is still reapplied and the toast still shows.
		/// </summary>
		void OnMeasureModeSelected (DialogButton AButton , int i )
		{
			if ( AButton != DialogButton.Cancel )
			{
				int index = i;
				switch ( index )
				{
					case 0:
						measureMode = TPSMeasureMode.none;
						break;
					case 1:
						measureMode = TPSMeasureMode.angle;
						break;
					case 2:
						measureMode = TPSMeasureMode.distance ;
						break;
					case 3:
						measureMode = TPSMeasureMode.X ;
						break;
					case 4:
						measureMode = TPSMeasureMode.Y ;
						break;
					case 5:
						measureMode = TPSMeasureMode.Z;
						break;
				}
				ApplyMeasureMode ( true );
			}
		}
		
		/// <summary>
		/// Turns `measureMode` into a label and a `TPSMode` code for the panel. X and Y both send
		/// `NEZAngles`, Z and any unmatched mode send `HeigthAngles`, and none sends `Cancel`. When
		/// `AMessageMode` is true, a toast such as "&lt;mode title&gt;:&lt;label&gt;" confirms the
		/// change.
		/// </summary>
		private void ApplyMeasureMode ( bool AMessageMode )
		{			
			string measure = "";			
			int measuremode;
			if ( measureMode == TPSMeasureMode.none )
			{
				measure = MessageTexts[(int)StringTPS.IDS_RESET];
				measuremode = (int)TPSMode.Cancel ;
			}else if ( measureMode == TPSMeasureMode.angle )
			{
				measure = MessageTexts[(int)StringTPS.IDS_ANGLES ];
				measuremode = (int)TPSMode.Angles;
			}else if ( measureMode == TPSMeasureMode.distance )
			{
				measure = MessageTexts[(int)StringTPS.IDS_DISTANCE];
				measuremode = (int)TPSMode.Distance;
			}else if ( measureMode == TPSMeasureMode.Y )
			{
				measure = MessageTexts[(int)StringTPS.IDS_Y];
				measuremode = (int)TPSMode.NEZAngles ;
			}else if ( measureMode == TPSMeasureMode.X )
			{
				measure = MessageTexts[(int)StringTPS.IDS_X ];
				measuremode = (int)TPSMode.NEZAngles;
			}else
			{
				measure = MessageTexts[(int) StringTPS.IDS_Z];
				measuremode = (int)TPSMode.HeigthAngles ;
			}
		
			tpsPanel.SetMeasureMode ( measure, measuremode );
            
			if ( AMessageMode )
	       		ShowMessage ( MessageTexts[(int)StringTPS.IDS_MEASURE_MODE  ] + ":" + measure);
		}
				
		private void OnEdmModeClick (object sender, EventArgs e)
		{
			string[] array = new string[2];
			array[0] = MessageTexts[(int)StringTPS.IDS_INTERNAL];
			array[1] = MessageTexts[(int)StringTPS.IDS_REFLECTORLESS];
			
			int index ;
			// `Standard` preselects the first entry; every other EDM mode preselects
			// reflectorless.
			if ( instrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.Standard )
			{
				index = 0;
			}else{
				index = 1;
			}
			
			MIRITIA.Messages.MessageSingleChoiceList ( this, DialogButton.Ok, MessageTexts[(int)StringTPS.IDS_EDM_MODE],
			                                      array, index, OnEdmModeSelected );
		}
		
		/// <summary>
		/// Index 0 selects `Standard` and 1 selects `REFLECT_TARGET`; the panel then reads the mode
		/// back from the profile rather than from the choice.
		/// </summary>
		void OnEdmModeSelected (DialogButton AButton , int i )
		{
			if ( AButton != DialogButton.Cancel )
			{
				if ( i == 0 )
				{
					instrument.SetEDMMode ( TPSEDMMode.Standard );
				}else if ( i == 1 )
				{
					instrument.SetEDMMode ( TPSEDMMode.REFLECT_TARGET);
				}
				RefreshEdmMode ( );
			}
		}
		
		private void RefreshEdmMode ()
		{
			tpsPanel.SetEDMMode ( instrument.TPSProfile.TPSSettings.EDMMode ) ; 
		}
		
		/// <summary>
		/// Plain start with no request code, so this screen gets no result back.
		/// </summary>
		private void OnBubbleClick (object sender, EventArgs e)
		{
			Intent myIntent = new Intent ( this, typeof (TPSEBubble ) );
			this .StartActivity ( myIntent );
		}
		#endregion
		
		#region XDO
			#region XDo Actions
			/// <summary>
			/// Each gesture handler reads the action code set for that gesture on the button and
			/// hands it to `RunSurveyAction`.
			/// </summary>
			void OnSurveyClick (MIRITIA.XDoButton.XDoButton sender)
		    {
		        RunSurveyAction (sender.TPS_SurveyActions.Click);
		    }
		
			void OnSurveyDoubleClick (MIRITIA.XDoButton.XDoButton sender)
		    {
		        RunSurveyAction (sender.TPS_SurveyActions.DoubleClick);
		    }
		
			void OnSurveyHold (MIRITIA.XDoButton.XDoButton sender)
		    {
		        RunSurveyAction (sender.TPS_SurveyActions.Hold);
		    }
		
			/// <summary>
			/// Runs on the UI thread. Code 0 means no action, each listed `MenuAction` goes
			/// unchanged to `CheckTPS`, and unlisted codes are ignored.
			/// </summary>
			void RunSurveyAction (int AAction)
		    {
		    	RunOnUiThread ( () =>
		    		{
			        if (AAction == 0)
			        {}
			        else if (AAction == (int)MenuAction.maSave)
			        {
			           CheckTPS(MenuAction.maSave);
			        }
			        else if (AAction == (int)MenuAction.maOptions)
			        {
			           CheckTPS(MenuAction.maOptions);
			            
			        }
			        else if (AAction == (int)MenuAction.maSetup)
			        {
			            CheckTPS(MenuAction.maSetup);
			            
			        }
			        else if (AAction == (int)MenuAction.maCloseSurvey)
			        {
			            CheckTPS(MenuAction.maCloseSurvey);
			            
			        }
			        else if (AAction == (int)MenuAction.maConfigEBubble)
			        {
			            CheckTPS(MenuAction.maConfigEBubble);
			        } 
			        else if (AAction == (int)MenuAction.maDeleteAll)
			        {
			            CheckTPS(MenuAction.maDeleteAll);
			        }
			        else if (AAction == (int)MenuAction.maMeasures)
			        {
			            CheckTPS(MenuAction.maMeasures);
			        }
			        else if (AAction == (int)MenuAction.maApplication)
			        {
			            CheckTPS(MenuAction.maApplication);
			        }
		    		});
		    }

			#endregion
			#endregion
		
			#region On Timer
			private void OnTimerElapsed ()
			{
				// elapsedMilliseconds counts the time since the last refresh. For example, with an
				// Interval of 250 and an UpdateFrequency of 1000, the panels refresh every fourth tick.
				elapsedMilliseconds +=  (int)PollTimer.Interval;
				if ( elapsedMilliseconds >= instrument.TPSProfile.TPSSettings.UpdateFrequency )
				{
					elapsedMilliseconds = 0;
					tpsPanel.Update ( false );
					panelCoords.Update ();
					// Only while the bar is visible does it advance one step per refresh, wrapping
					// from 99 back to 0.
					if ( progressBar.Visibility == ViewStates.Visible )
					{
						progressBar.Progress = (progressBar.Progress + 1) % 100;
					}
				}
				
				// The bubble is updated on every tick, outside the update-frequency throttle, and
				// only when its view exists and bubble checking is on.
				if ( bubbleView != null )
				{
					if (SurveyContext.SurveyConfig.CheckEBubble == true )
					{
						float x, y;
						// `x` and `y` are passed through even when no position is reported, with
						// the flag set to false.
						if ( m_BubblePos.GetCurrentBubblePosition ( out x, out y) == true ) 
						{
							bubbleView.Update(true, x, y );
						}else{
							bubbleView.Update(false, x, y );
						}
					}
				}
			}
			#endregion
			
			#region E-Bubble
			/// <summary>
			/// `SuppressBubble` is set before the calibration screen starts; its result returns
			/// under `EBubbleCalibrate`.
			/// </summary>
			private void OnBubbleCalibrateClick ()
			{
				SuppressBubble = true;
				Intent myIntent = new Intent ( this, typeof (BubbleCalibrate) );
				
				this .StartActivityForResult ( myIntent, (int)TPSActivityResult.EBubbleCalibrate); 
			}
			#endregion
			
		#region Lock Unlock Prism 
		/// <summary>
		/// `ShowF2Prompt` is given to the lock/unlock operation as its event handler, and the
		/// operation starts at once.
		/// </summary>
		private void OnLockUnlockPrismClick ()
		{
			LockUnlockPrism lockUnlock = new LockUnlockPrism ( this, new EventHandler ( ShowF2Prompt ), true);
			
			lockUnlock.Execute ();
		}
		#endregion
	}
}
