/*
 * Runs a pick-and-inspect loop for CAD entities on an AsyncTask worker thread. Each pass either
 * takes the activity's preset selectedEntity or asks the activity's PickPoint for a hit. The hit
 * is then routed by entity type to dlgESounderView, RemotePickPointActivity, or a
 * CADObjectProperties dialog that is fed text lines built here. Loop control lives in local flags,
 * while the survey context, the selection list and the toolbar state are shared with the owning
 * activity. After the loop, OnPostExecute resets the panels, restores the button layout for the
 * selected entity's type and sets finishRequested.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;

using Android.Net;
using Android.OS;
using Android.Preferences;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.View;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.QuickActionWidget;
using static MIRITIA.Components.UI.ToolBar;

using XPAD.Survey;

using Surveying;

namespace XPAD.CAD
{
	public partial class XCad4DActivity : BaseActivity, IOnBarListener, IOnQuickActionClickListener
	{
		#region code

		private partial class PickAsyncTask : AsyncTask<Java.Lang.String, int, bool>
		{
			/// <summary>
			/// Repeats until done is set. When selectionMissing is set, the preset entity is used
			/// instead of a pick and done is reassigned after handling it. Otherwise a miss only
			/// sets done when inputButtons equals one of two stored values or the CAD view reports
			/// IsAbort, so a plain miss simply picks again.
			/// </summary>
			protected override bool RunInBackground(params Java.Lang.String[] @params)
			{
				bool bRes = ResourceIds.GetInt(140884) != 0;
				bool done = (byte)ResourceIds.GetInt(140888) != 0;
				bool found = (byte)ResourceIds.GetInt(140892) != 0;

				// The same array goes to PickPoint as pcnt on every pass, so any writes PickPoint
				// makes to its elements carry over to the next pick.
				int[] cnt = new int [ResourceIds.GetInt(140896)];
				ResourceIds.FillArray(cnt, 140900);

				XYZPoint np;
				CadEntity pse;

				int[] pcnt = cnt;

				// The catch is empty, so an exception ends the loop and the method returns bRes as
				// first read above. Only a normal loop exit reassigns it.
				try
				{
					do
					{
						if (selectionMissing)
						{
							pse = activity.selectedEntity;
							found = (byte)ResourceIds.GetInt(140933) != 0;
						}
						else
						{
							found = activity.PickPoint(activity.buttonLabels[ResourceIds.GetInt(140937)], pcnt, ResourceIds.GetInt(140941) != 0, ResourceIds.GetInt(140945) != 0, out pse, out np);
						}

						if (found)
						{
							// Pauses the worker thread, not the UI thread, for a stored number of
							// milliseconds before acting on the hit.
							Thread.Sleep(ResourceIds.GetInt(140949));

							if (pse.EntityType() == ResourceIds.GetInt(140953))
							{
								if (context.ESounderLines == null)
								{
									context.ESounderLines = new List<ESounderLine>();
								}

								// The shared list is emptied first, so the viewer opened next sees
								// only this one line.
								context.ESounderLines.Clear ();

								context.ESounderLines.Add ((ESounderLine)pse);

								Intent i = new Intent (activity, typeof (dlgESounderView));
								activity.StartActivity (i);
							}
							else if (pse.EntityType() == ResourceIds.GetInt(140957))
							{
								FieldbookMeasurePicPoint mpic = (FieldbookMeasurePicPoint)pse;
								// The session folder is the session root joined with the picture
								// point's session name. Nothing opens when the point count is
								// below the stored minimum.
								string dir = Path.Combine (context.SessionPathUrl, mpic.SessionName);
								if (mpic.Points.Count >= ResourceIds.GetInt(140961))
								{
									Intent i = new Intent (activity, typeof (RemotePickPointActivity));
									i.PutExtra (StringTable.GetString2(10340), dir);
									i.PutExtra (StringTable.GetString2(10361), mpic.SessionName);
									activity.StartActivity (i);
								}
							}
							else
							{
								// Lines are built from the entity before the shared selection is
								// replaced below.
								List<string> strs = BuildPropertyLines (pse);

								if (activity.surveyContext.Selection.Items == null)
								{
									activity.surveyContext.Selection.Items = new List<CadEntity> ();
								}
								// The selection is reduced to just the picked entity, so the
								// dialog's later result applies to that entity alone.
								activity.surveyContext.Selection.Items.Clear ();
								activity.surveyContext.Selection.Items.Add (pse);
								if (strs.Count > ResourceIds.GetInt(140965))
								{
									Intent i = new Intent (activity, typeof (CADObjectProperties));
									i.PutStringArrayListExtra (StringTable.GetString2(76), strs);
									i.PutExtra (StringTable.GetString2(100), pse.LayerIndex);
									i.PutExtra (StringTable.GetString2(XCad4DActivity.ModeCode109), pse.ColorIndex);
									i.PutExtra (StringTable.GetString2(118), pse.LineTypeIndex);
									// Sends a bool telling whether the handle exceeds the stored
									// threshold, rather than the handle itself.
									i.PutExtra (StringTable.GetString2(127), pse.Handle > ResourceIds.GetInt(140969));
									// Opened for a result, which returns to the activity under
									// this request code. The dialog opens only when enough lines
									// were built.
									activity.StartActivityForResult (i, ResourceIds.GetInt(140973));
								}
							}

							if (selectionMissing)
							{
								done = (byte)ResourceIds.GetInt(140977) != 0;
							}
						}
						else if ((int)activity.inputButtons == ResourceIds.GetInt(140981) ||
							(int)activity.inputButtons == ResourceIds.GetInt(140985) ||
							activity.cadView.IsAbort)
						{
							done = (byte)ResourceIds.GetInt(140989) != 0;
						}
					} while (!done);

					bRes = ResourceIds.GetInt(140993) != 0;
				}
				catch
				{}

				return bRes;
			}

			protected override void OnPostExecute(bool result)
			{
				// AsyncTask runs this on the UI thread once RunInBackground returns, so view
				// changes are made here.
				activity.ResetPanelsAsync();

				// The toolbar layout is only changed when the preset entity was used and is still
				// non-null. Two entity types get their own visibility sets, and every other type
				// gets the standard toolbar.
				if (selectionMissing && activity.selectedEntity != null)
				{
					if (activity.selectedEntity.EntityType() == ResourceIds.GetInt(140997))
					{
						activity.ApplyDefaultButtonVisibility();
					}
					else if (activity.selectedEntity.EntityType() == ResourceIds.GetInt(141001))
					{
						activity.ApplyAltButtonVisibility();
					}
					else
					{
						activity.ShowToolBarButtons();
					}
				}

				// Set from a stored flag whatever the loop's result was.
				activity.finishRequested = ResourceIds.GetInt(141005) != 0;
			}

			/// <summary>
			/// Dispatches on EntityType to one builder per supported type. Any other type yields an
			/// empty list, which then decides against opening the dialog.
			/// </summary>
			private List<string> BuildPropertyLines(CadEntity entt)
			{
				List<string> retVal = new List<string>();

				if (entt.EntityType() == ResourceIds.GetInt(141009))
				{
					AddTopoPointProperties((TTopoPoint)entt, retVal);
				}
				else if (entt.EntityType() == ResourceIds.GetInt(141013))
				{
					AddArcProperties((CadArc)entt, retVal);
				}
				else if (entt.EntityType() == ResourceIds.GetInt(141017))
				{
					AddCircleProperties((CircleEntity)entt, retVal);
				}
				else if (entt.EntityType() == ResourceIds.GetInt(141021))
				{
					BuildLegReport((CadLine)entt, retVal);
				}
				else if (entt.EntityType() == ResourceIds.GetInt(141025))
				{
					BuildSectionReport((PolylineEntity)entt, retVal);
				}
				else if (entt.EntityType() == ResourceIds.GetInt(141029))
				{
					BuildParcelReport((ParcelLine)entt, retVal);
				}

				return retVal;
			}

			private void AddLayerProperty(int layerIndex, List<string> returnValues)
			{
				// The layer is found by its order position. If none matches, no layer line is
				// added.
				PageEntry lay = activity.surveyContext.Layers.FindByOrder(layerIndex);
				if (lay != null)
				{
					string pval = activity.buttonLabels[ResourceIds.GetInt(141033)];
					pval += StringTable.GetString2(26621);
					pval += lay.Name;
					pval += StringTable.GetString2(2983);
					returnValues.Add (pval);
				}
			}

			/// <summary>
			/// Each line is a label, a separator string, the value and a trailing string, the same
			/// layout AddLayerProperty uses.
			/// </summary>
			private void AddStringProperty(string val, List<string> returnValues)
			{
				string pval = activity.buttonLabels[ResourceIds.GetInt(141037)];
				pval += StringTable.GetString2(26621);
				pval += val;
				pval += StringTable.GetString2(2983);
				returnValues.Add (pval);
			}

			private void AddTopoPointProperties(TTopoPoint e, List<string> returnValues)
			{
				this.AddStringProperty (activity.buttonLabels[ResourceIds.GetInt(141041)], returnValues);
				this.AddLayerProperty (e.LayerIndex, returnValues);
				// Empty strings separate groups of lines in the dialog's list.
				returnValues.Add("");
				activity.AppendPointLines(e, returnValues, "");
			}

			private void AddArcProperties(CadArc arc, List<string> returnValues)
			{
				this.AddStringProperty (activity.buttonLabels[ResourceIds.GetInt(141045)], returnValues);
				this.AddLayerProperty (arc.LayerIndex, returnValues);
				returnValues.Add("");

				// Radius and length use the current distance unit and the distance precision from
				// AppState.Formatting.
				string dist = activity.buttonLabels[ResourceIds.GetInt(141049)];
				dist += StringTable.GetString2(26649);
				dist += Maths.DistanceToString(arc.Radius, AppState.Formatting.DistanceUnits2.Current, (int)AppState.Formatting.Precision.Distance, ResourceIds.GetInt(141053) != 0);
				returnValues.Add(dist);

				dist = activity.buttonLabels[ResourceIds.GetInt(141057)];
				dist += StringTable.GetString2(26649);
				dist += Maths.DistanceToString(arc.Length(), AppState.Formatting.DistanceUnits2.Current, (int)AppState.Formatting.Precision.Distance, ResourceIds.GetInt(141061) != 0);
				returnValues.Add(dist);

				returnValues.Add("");

				// An arc owned by a survey point shows that point's full lines and returns early.
				// Otherwise, or when the lookup result is below the stored bound, only the raw
				// centre coordinates are shown.
				if (arc.OwnerHandle > (uint)ResourceIds.GetInt(141065))
				{
					TTopoPoint tEntt;
					if (activity.surveyContext.Survey.FindPointByID(arc.OwnerHandle, out tEntt) >= ResourceIds.GetInt(141069))
					{
						activity.AppendPointLines(tEntt, returnValues, "");
						return;
					}
				}

				activity.AppendCoordinateLines(activity.buttonLabels[ResourceIds.GetInt(141073)], arc.Center, returnValues);
			}

			private void AddCircleProperties(CircleEntity circle, List<string> returnValues)
			{
				this.AddStringProperty (activity.buttonLabels[ResourceIds.GetInt(141077)], returnValues);
				this.AddLayerProperty (circle.LayerIndex, returnValues);
				returnValues.Add("");

				string dist = activity.buttonLabels[ResourceIds.GetInt(141081)];
				dist += StringTable.GetString2(26649);
				dist += Maths.DistanceToString(circle.Radius, AppState.Formatting.DistanceUnits2.Current, (int)AppState.Formatting.Precision.Distance, ResourceIds.GetInt(141085) != 0);
				returnValues.Add(dist);

				dist = activity.buttonLabels[ResourceIds.GetInt(141089)];
				dist += StringTable.GetString2(26649);
				dist += Maths.DistanceToString(circle.Length(), AppState.Formatting.DistanceUnits2.Current, (int)AppState.Formatting.Precision.Distance, ResourceIds.GetInt(141093) != 0);
				returnValues.Add(dist);

				dist = activity.buttonLabels[ResourceIds.GetInt(141097)];
				dist += StringTable.GetString2(26649);
				// Area uses the same distance unit setting but the separate area precision.
				dist += Maths.AreaToString(circle.CalcArea(), AppState.Formatting.DistanceUnits2.Current, (int)AppState.Formatting.Precision.Area, ResourceIds.GetInt(141101) != 0);
				returnValues.Add(dist);

				returnValues.Add("");

				// Same rule as for arcs: a known centre point replaces the bare centre
				// coordinates.
				if (circle.CenterPointId > (uint)ResourceIds.GetInt(141105))
				{
					TTopoPoint tEntt;
					if (activity.surveyContext.Survey.FindPointByID(circle.CenterPointId, out tEntt) >= ResourceIds.GetInt(141109))
					{
						activity.AppendPointLines(tEntt, returnValues, "");
						return;
					}
				}

				activity.AppendCoordinateLines(activity.buttonLabels[ResourceIds.GetInt(141113)], circle.Center, returnValues);
			}
		}

		#endregion
	}
}
