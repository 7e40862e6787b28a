/*
 * Handles taps on the station setup form's bottom bar. OnBarItemClicked acts only when the sender
 * is BottomBar and switches on the tapped position, usually calling SavePageData and branching on
 * the integer it returns. Depending on that result and on the form's SetupMode, a branch may copy
 * DocumentSetup into StationContext.TpsConfig and save it to StationContext.Database, record the
 * station with SaveStation, restore a page, or start another step such as a measurement, a
 * backsight check or a tolerance check. HandleDialogResult, reached from position 0, follows the
 * same pattern of saving the page and then branching, and either finishes the activity with a
 * result or restores a page. StationContext.TpsConfig, DocumentSetup and SetupMode are the state
 * these paths share.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using MIRITIA.Components.UI;
using Surveying;
using XPAD.Document;
using XPAD.Survey;

namespace XPAD.TPS
{
	// <summary>
	// Form where the setup of the total station instrument is performed
	// </summary>
	public partial class TPSStationSetup : BaseTabFormActivity, ToolBar.IOnBarListener, Android.Support.V4.View.ViewPager.IOnPageChangeListener
	{
		// ===================================================================================
		// Bottom bar Event handling
		// ===================================================================================
		public void OnBarItemClicked(ToolBar sender, int position)
		{
			// Events from any other toolbar do nothing, and so do positions other than 0 to 5.
			if (sender == BottomBar)
			{
				switch (position)
				{
				case 0:
					{
						HandleDialogResult();
						break;
					}
				case 1:
					{
						// Every else-if test in this chain calls SavePageData again, so each
						// condition compares the result of its own call. A zero result restores a
						// page.
						if (SavePageData(ResourceIds.GetInt(286333) != 0) == 0)
						{
							RestorePage(ResourceIds.GetInt(286337));
						}
						else if (SavePageData(ResourceIds.GetInt(286341) != 0) == ResourceIds.GetInt(286345))
						{
							StartSurveyPos((MIRITIA.Messages.DialogButton)ResourceIds.GetInt(286349));
						}
						else if (SavePageData(ResourceIds.GetInt(286353) != 0) == ResourceIds.GetInt(286357))
						{
							OnEmptyListDialogClosed((MIRITIA.Messages.DialogButton)ResourceIds.GetInt(286361));
						}
						break;
					}
				case 2:
					{
						ProcessNavigation();
						break;
					}
				case 3:
					{
						ExportReport();
						break;
					}
				case 4:
					{
						if (SavePageData(ResourceIds.GetInt(286365) != 0) == 0)
						{
							// The working configuration takes the document's values before it is
							// written to the database, so the saved record matches what the form
							// holds.
							StationContext.TpsConfig.Assign(DocumentSetup);
							StationContext.TpsConfig.Save(StationContext.Database);
							if ((int)StationContext.TpsConfig.SetupMode == ResourceIds.GetInt(286369))
							{
								// Only the X coordinate of the third reference point is passed,
								// along with X, Y and Z.Value of the first two. Reading Z.Value
								// expects those elevations to be set.
								TraverseCalculator.StartSecondaryAdjustment(StationContext.TpsConfig.RefPlaneOrPoint1.X, StationContext.TpsConfig.RefPlaneOrPoint1.Y, StationContext.TpsConfig.RefPlaneOrPoint1.Z.Value, StationContext.TpsConfig.RefPlaneOrPoint2.X, StationContext.TpsConfig.RefPlaneOrPoint2.Y, StationContext.TpsConfig.RefPlaneOrPoint2.Z.Value, StationContext.TpsConfig.RefPlaneOrPoint3.X);
							}
							WriteInstrumentStationSetup();
							OnWarningClosed((MIRITIA.Messages.DialogButton)ResourceIds.GetInt(286373));
						}
						else if (SavePageData(ResourceIds.GetInt(286377) != 0) == ResourceIds.GetInt(286381))
						{
							bool HasOrientationPoint;
							// Three setup modes share this path, which saves the station at
							// StationPoint instead of TpsConfig.StationPos.
							if ((int)SetupMode == ResourceIds.GetInt(286385) || (int)SetupMode == ResourceIds.GetInt(286389) || (int)SetupMode == ResourceIds.GetInt(286393))
							{
								HasOrientationPoint = ApplyFreeStationResult(ResourceIds.GetInt(286397) != 0, ResourceIds.GetInt(286401) != 0);
								StationContext.TpsConfig.BSDirection = ResourceIds.GetDouble(286405);
								StationContext.TpsConfig.CorrectionAngle = AzimuthCorrection;
								StationContext.TpsConfig.BSPointName = "";
								StationContext.TpsConfig.BSPointID = (uint)ResourceIds.GetInt(286413);
								// Fixed targets are applied only for one of these modes and only
								// when a survey is active, and this happens before SaveStation
								// runs.
								if ((int)SetupMode == ResourceIds.GetInt(286417) && activeSurvey != null)
								{
									activeSurvey.ApplyFixedTargets(StationContext.TpsConfig);
								}
								SaveStation(StationContext.TpsConfig.StationName, stationLabel, StationContext.TpsConfig.InstrumHeight, StationPoint.X, StationPoint.Y, StationPoint.Z, pendingTopoPoint, StationContext.TpsConfig.BSDirection, StationContext.TpsConfig.CorrectionAngle, StationContext.TpsConfig.BSPointName, StationContext.TpsConfig.BSPointID);
							}
							else if ((int)SetupMode == ResourceIds.GetInt(286421))
							{
								// FinishStationSetup's boolean result does the same job as
								// ApplyFreeStationResult's: it decides whether the station warning
								// is shown.
								HasOrientationPoint = FinishStationSetup(ResourceIds.GetInt(286425) != 0);
								StationContext.TpsConfig.BSDirection = ResourceIds.GetDouble(286429);
								// This path takes its correction angle from AngleSum, while the
								// free-station path uses AzimuthCorrection.
								StationContext.TpsConfig.CorrectionAngle = AngleSum;
								StationContext.TpsConfig.BSPointName = "";
								StationContext.TpsConfig.BSPointID = (uint)ResourceIds.GetInt(286437);
								SaveStation(StationContext.TpsConfig.StationName, stationLabel, StationContext.TpsConfig.InstrumHeight, StationContext.TpsConfig.StationPos.X, StationContext.TpsConfig.StationPos.Y, StationContext.TpsConfig.StationPos.Z, pendingTopoPoint, StationContext.TpsConfig.BSDirection, StationContext.TpsConfig.CorrectionAngle, StationContext.TpsConfig.BSPointName, StationContext.TpsConfig.BSPointID);
							}
							else
							{
								SaveStation(StationContext.TpsConfig.StationName, stationLabel, StationContext.TpsConfig.InstrumHeight, StationContext.TpsConfig.StationPos.X, StationContext.TpsConfig.StationPos.Y, StationContext.TpsConfig.StationPos.Z, pendingTopoPoint, StationContext.TpsConfig.BSDirection, StationContext.TpsConfig.CorrectionAngle, StationContext.TpsConfig.BSPointName, StationContext.TpsConfig.BSPointID);
								// Other modes save the station with the backsight values TpsConfig
								// already holds, and the flag comes from ResourceIds instead of
								// from a calculation.
								HasOrientationPoint = ResourceIds.GetInt(286441) != 0;
							}
							// If there is no orientation point, the handler returns without
							// showing the station warning.
							if (!HasOrientationPoint)
							{
								return;
							}
							ShowStationWarning();
						}
						else if (SavePageData(ResourceIds.GetInt(286445) != 0) == ResourceIds.GetInt(286449) && SetupMode == TPSSetupMode.None)
						{
							// This branch runs only when no setup mode is chosen. The position
							// fragment fills TpsConfig by reference and supplies the label and the
							// pending point. A false return ends the handler before anything is
							// saved.
							if (!PositionFragment.GetStationPosition(ref StationContext.TpsConfig, out stationLabel, out pendingTopoPoint))
							{
								return;
							}
							StationContext.TpsConfig.BSDirection = ResourceIds.GetDouble(286453);
							StationContext.TpsConfig.CorrectionAngle = ResourceIds.GetDouble(286461);
							StationContext.TpsConfig.BSPointName = "";
							StationContext.TpsConfig.BSPointID = (uint)ResourceIds.GetInt(286469);
							SaveStation(StationContext.TpsConfig.StationName, stationLabel, StationContext.TpsConfig.InstrumHeight, StationContext.TpsConfig.StationPos.X, StationContext.TpsConfig.StationPos.Y, StationContext.TpsConfig.StationPos.Z, pendingTopoPoint, StationContext.TpsConfig.BSDirection, StationContext.TpsConfig.CorrectionAngle, StationContext.TpsConfig.BSPointName, StationContext.TpsConfig.BSPointID);
							ShowStationWarning();
						}
						else if (SavePageData(ResourceIds.GetInt(286473) != 0) == ResourceIds.GetInt(286477) && ((int)SetupMode == ResourceIds.GetInt(286481) || (int)SetupMode == ResourceIds.GetInt(286485) || (int)SetupMode == ResourceIds.GetInt(286489)))
						{
							// This branch uses the same three-mode test as the free-station path,
							// but it checks tolerances instead of saving.
							CheckTolerances();
						}
						else if (SavePageData(ResourceIds.GetInt(286493) != 0) == ResourceIds.GetInt(286497))
						{
							ShowOrientationResult();
						}
						else if (SavePageData(ResourceIds.GetInt(286501) != 0) == ResourceIds.GetInt(286505))
						{
							// The elevation entered in the remote-elevation results fragment is
							// copied into both the document setup and the working config, and each
							// copy's IsValue flag is set, so the two agree.
							DocumentSetup.StationPos.Z.Value = ((DoubleEdit)RemoteElevResultsFragment.DistanceInput.EditComponent).Value;
							DocumentSetup.StationPos.Z.IsValue = ResourceIds.GetInt(286509) != 0;
							StationContext.TpsConfig.StationPos.Z.Value = ((DoubleEdit)RemoteElevResultsFragment.DistanceInput.EditComponent).Value;
							StationContext.TpsConfig.StationPos.Z.IsValue = ResourceIds.GetInt(286513) != 0;
							RestorePage(ResourceIds.GetInt(286517));
							// After the page is restored, the current fragment receives the new
							// elevation.
							CurrentFragment.SetCurrentElevation(StationContext.TpsConfig.StationPos.Z);
							TTopoPoint RestoredStation;
							// The stored station point is updated and saved back to the database
							// only if FindPointByID returns at least the threshold value and gives
							// a non-null point.
							if (StationContext.Survey.FindPointByID(StationContext.TpsConfig.StationID, out RestoredStation) >= ResourceIds.GetInt(286521) && RestoredStation != null)
							{
								RestoredStation.PointPosition.Z = StationContext.TpsConfig.StationPos.Z;
								RestoredStation.Save(StationContext.Database);
							}
						}
						break;
					}
				case 5:
					{
						// Position 5 acts only for one SavePageData result, and then only for two
						// setup modes; in every other case it does nothing.
						if (SavePageData(ResourceIds.GetInt(286525) != 0) == ResourceIds.GetInt(286529))
						{
							if ((int)SetupMode == ResourceIds.GetInt(286533))
							{
								LaunchPointMeasure();
							}
							else if ((int)SetupMode == ResourceIds.GetInt(286537))
							{
								CheckBackSight();
							}
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// The result of a single SavePageData call decides the next step: commit and finish,
		/// commit and restore a page, only restore a page, or finish without committing.
		/// </summary>
		private void HandleDialogResult()
		{
			int nRetVal = SavePageData(ResourceIds.GetInt(286541) != 0);
			if (nRetVal == 0)
			{
				// SetupMode is taken from the document first, so later checks in this form see the
				// mode that was just committed.
				SetupMode = DocumentSetup.SetupMode;
				StationContext.TpsConfig.Assign(DocumentSetup);
				StationContext.TpsConfig.Save(StationContext.Database);
				if ((int)StationContext.TpsConfig.SetupMode == ResourceIds.GetInt(286545))
				{
					TraverseCalculator.StartSecondaryAdjustment(StationContext.TpsConfig.RefPlaneOrPoint1.X, StationContext.TpsConfig.RefPlaneOrPoint1.Y, StationContext.TpsConfig.RefPlaneOrPoint1.Z.Value, StationContext.TpsConfig.RefPlaneOrPoint2.X, StationContext.TpsConfig.RefPlaneOrPoint2.Y, StationContext.TpsConfig.RefPlaneOrPoint2.Z.Value, StationContext.TpsConfig.RefPlaneOrPoint3.X);
				}
				// The activity finishes only after the configuration is saved and, for one mode,
				// after the secondary adjustment has started.
				FinishWithResult((Result)ResourceIds.GetInt(286549));
			}
			else if (nRetVal == ResourceIds.GetInt(286553))
			{
				// For this result, a completed setup is committed and its page restored, while an
				// incomplete setup ends the activity instead.
				if (DocumentSetup.SetupDone)
				{
					SetupMode = DocumentSetup.SetupMode;
					StationContext.TpsConfig.Assign(DocumentSetup);
					StationContext.TpsConfig.Save(StationContext.Database);
					RestorePage(ResourceIds.GetInt(286557));
				}
				else
				{
					FinishWithResult((Result)ResourceIds.GetInt(286561));
				}
			}
			else if (nRetVal == ResourceIds.GetInt(286565))
			{
				SetupMode = DocumentSetup.SetupMode;
				StationContext.TpsConfig.Assign(DocumentSetup);
				StationContext.TpsConfig.Save(StationContext.Database);
				RestorePage(ResourceIds.GetInt(286569));
			}
			else if (nRetVal == ResourceIds.GetInt(286573))
			{
				RestorePage(ResourceIds.GetInt(286577));
			}
			else if (nRetVal == ResourceIds.GetInt(286581))
			{
				// The page restored here depends on SetupMode. A mode that matches none of the
				// listed values restores nothing.
				if ((int)SetupMode == ResourceIds.GetInt(286585) || (int)SetupMode == ResourceIds.GetInt(286589))
				{
					RestorePage(ResourceIds.GetInt(286593));
				}
				else if ((int)SetupMode == ResourceIds.GetInt(286597) || (int)SetupMode == ResourceIds.GetInt(286601) || (int)SetupMode == ResourceIds.GetInt(286605))
				{
					RestorePage(ResourceIds.GetInt(286609));
				}
				else if ((int)SetupMode == ResourceIds.GetInt(286613))
				{
					RestorePage(ResourceIds.GetInt(286617));
				}
			}
			else if (nRetVal == ResourceIds.GetInt(286621))
			{
				RestorePage(ResourceIds.GetInt(286625));
			}
			else if (nRetVal == ResourceIds.GetInt(286629))
			{
				RestorePage(ResourceIds.GetInt(286633));
			}
			else if (nRetVal == ResourceIds.GetInt(286637) || nRetVal == ResourceIds.GetInt(286641))
			{
				// Two different return values lead to the same page.
				RestorePage(ResourceIds.GetInt(286645));
			}
		}
	}
}
