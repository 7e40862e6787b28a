/*
 * Runs point picking and temporary-point loading for the CAD activity on background tasks, and
 * provides helpers that turn point data into text lines, toggle other layers' visibility and reset
 * the bottom bar. Each AsyncTask sets the activity's finishRequested and inputButtons on the UI
 * thread, runs a read or selection call in the background, then resets panels, sets
 * finishRequested again, sets a result code and finishes the activity. Picked points go back to
 * the caller through the survey's temporary point lists; the result intent carries no extras.
 * Exceptions in the background step are swallowed, so the initial value of ret decides the
 * outcome. AppendPointLines writes the name and code lines and hands the position to
 * AppendCoordinateLines, whose axis order follows the coordinate options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using XPAD.Survey;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Webkit;
using MIRITIA.Monitor;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using static MIRITIA.LanguageManager;
using MIRITIA.Cad;
using Android.Locations;
using MIRITIA.Communication;
using MIRITIA.Instruments.TPS;
using Android.Preferences;
using MIRITIA.GMaps;
using static MIRITIA.Components.UI.QuickActionWidget;
using MIRITIA.Cloud;
using Surveying;

namespace XPAD.CAD
{
	public partial class XCad4DActivity : BaseActivity, IOnBarListener, IOnQuickActionClickListener
	{
		/// <summary>
		/// Reads a single topo point through ReadTopoPoint and, on success, makes it the survey's
		/// only temporary point before the activity finishes.
		/// </summary>
		private class TopoPointPickTask : AsyncTask<Java.Lang.String, int, bool>
		{
			bool LoadVisibleOnly { get; set; }
			bool AddToSelection { get; set; }
			/// <summary>
			/// Starts as null so OnPostExecute can tell whether the background read produced a
			/// point; it is filled through the out argument of ReadTopoPoint.
			/// </summary>
			TTopoPoint NewPoint;
			XCad4DActivity Owner { get; set; }

			public TopoPointPickTask(
				XCad4DActivity c,
				bool loadVisibleOnly,
				bool addToSelection
			)
			{
				Owner = c;
				LoadVisibleOnly = loadVisibleOnly;
				AddToSelection = addToSelection;
				NewPoint = null;
			}

			protected override void OnPreExecute()
			{
				// OnPreExecute runs on the UI thread before RunInBackground, so these activity
				// fields are set before the read starts.
				Owner.finishRequested = ResourceIds.GetInt(135703) != 0;
				Owner.inputButtons = (CADInputButtons)ResourceIds.GetInt(135707);
			}

			protected override bool RunInBackground(params Java.Lang.String[] @params)
			{
				// ret starts at a configured default and is replaced only when ReadTopoPoint
				// reports success; the empty catch leaves the default in place on any exception.
				bool ret = ResourceIds.GetInt(135711) != 0;

				try
				{
					if (Owner.ReadTopoPoint(
						Owner.buttonLabels[ResourceIds.GetInt(135715)],
						LoadVisibleOnly,
						AddToSelection,
						ResourceIds.GetInt(135719) != 0,
						out NewPoint))
					{
						ret = ResourceIds.GetInt(135723) != 0;
					}
				}
				catch { }

				return ret;
			}

			protected override void OnPostExecute(bool result)
			{
				// OnPostExecute runs on the UI thread, so the panels can be reset here.
				Owner.ResetPanelsAsync();

				Owner.finishRequested = ResourceIds.GetInt(135727) != 0;

				// Both conditions are needed: a successful read that left NewPoint null still
				// takes the else branch and returns the other result code.
				if (result &&
					NewPoint != null)
				{
					Intent resIntent = new Intent();

					// Clearing first leaves the picked point as the only temporary entry, so the
					// caller reading the list sees just this pick.
					Owner.surveyContext.Survey.ClearTmpTopoPointList();
					Owner.surveyContext.Survey.AddTmpTopoPointObj(NewPoint);

					Owner.SetResult((Result)ResourceIds.GetInt(135731), resIntent);
					Owner.Finish();
				}
				else
				{
					Owner.SetResult((Result)ResourceIds.GetInt(135735));
					Owner.Finish();
				}
			}
		}

		/// <summary>
		/// Runs an object selection, copies the topo points it returns into the survey's
		/// TempPointsList, highlights them in the CAD view and then finishes the activity with a
		/// result code.
		/// </summary>
		private class LoadTempPointsTask : AsyncTask<Java.Lang.String, int, bool>
		{
			bool AddToSelection { get; set; }
			bool NotifyIsDone { get; set; }
			XCad4DActivity Owner { get; set; }

			public LoadTempPointsTask(
				XCad4DActivity c,
				bool addToSelection,
				bool notifyIsDone)
			{
				Owner = c;
				AddToSelection = addToSelection;
				NotifyIsDone = notifyIsDone;
			}

			protected override void OnPreExecute()
			{
				Owner.finishRequested = ResourceIds.GetInt(135739) != 0;
				Owner.inputButtons = (CADInputButtons)ResourceIds.GetInt(135743);
			}

			protected override bool RunInBackground(params Java.Lang.String[] @params)
			{
				bool ret = ResourceIds.GetInt(135747) != 0;
				List<CadEntity> newPoints = new List<CadEntity>();
				// Both the size and the content of ids come from ResourceIds; the array is passed
				// unchanged to RunObjectSelection.
				int[] ids = new int[ResourceIds.GetInt(135751)];
				ids[ResourceIds.GetInt(135755)] = ResourceIds.GetInt(135759);

				try
				{
					// Creating the list on first use keeps the Clear and Add calls below from
					// hitting null; Clear drops points left by any earlier load.
					if (Owner.surveyContext.Survey.TempPointsList == null)
					{
						Owner.surveyContext.Survey.TempPointsList = new List<TTopoPoint>();
					}

					Owner.surveyContext.Survey.TempPointsList.Clear();

					Owner.RunObjectSelection(
						Owner.buttonLabels[ResourceIds.GetInt(135763)],
						ids,
						ResourceIds.GetInt(135767) != 0,
						ResourceIds.GetInt(135771) != 0,
						newPoints);

					// Start and step are read from ResourceIds on each pass, while the bound is
					// the number of entities returned by the selection.
					for (int i = ResourceIds.GetInt(135775); i < newPoints.Count; i += ResourceIds.GetInt(135783))
					{
						// The as cast gives null for entities that are not TTopoPoint, so those
						// entities are skipped.
						TTopoPoint newTopoPoint = newPoints[i] as TTopoPoint;

						if (newTopoPoint != null)
						{
							// IndexOf returns -1 for a point not yet in the list and its position
							// otherwise; the comparison with the configured bound decides which of
							// these adds it.
							if (Owner.surveyContext.Survey.TempPointsList.IndexOf(newTopoPoint) < ResourceIds.GetInt(135779))
							{
								Owner.surveyContext.Survey.TempPointsList.Add(newTopoPoint);
							}
						}
					}

					// The old selection is reset before highlighting so only the newly selected
					// entities are marked; clearing newPoints afterwards does not affect
					// TempPointsList.
					Owner.cadView.ResetSelection();
					Owner.surveyContext.HighlightEntities(Owner.cadView, newPoints);
					newPoints.Clear();

					// In input mode success depends on how many points were collected; outside it
					// a configured constant is used, and an exception leaves ret at its default.
					ret = Owner.IsInputMode()
						? Owner.surveyContext.Survey.TempPointsList.Count > ResourceIds.GetInt(135787)
						: ResourceIds.GetInt(135791) != 0;
				}
				catch { }

				return ret;
			}

			protected override void OnPostExecute(bool result)
			{
				Owner.ResetPanelsAsync();

				Owner.finishRequested = ResourceIds.GetInt(135795) != 0;

				// Both branches finish the activity; only the result code passed to SetResult
				// differs.
				if (result)
				{
					Owner.SetResult((Result)ResourceIds.GetInt(135799));
					Owner.Finish();
				}
				else
				{
					Owner.SetResult((Result)ResourceIds.GetInt(135803));
					Owner.Finish();
				}
			}
		}

		private partial class PointSelectTask : AsyncTask<Java.Lang.String, int, bool>
		{
			private MIRITIA.Core.XYZPoint outPoint;
			private XCad4DActivity activity;

			public PointSelectTask(XCad4DActivity owner)
			{
				activity = owner;
			}

			/// <summary>
			/// Sets the same two activity fields as the other tasks' OnPreExecute, before any
			/// background work.
			/// </summary>
			protected override void OnPreExecute()
			{
				activity.finishRequested = ResourceIds.GetInt(135807) != 0;
				activity.inputButtons = (CADInputButtons)ResourceIds.GetInt(135811);
			}
		}

		/// <summary>
		/// Acts as a toggle while an entity is selected: with cadEntities empty it collects visible
		/// entries using the selected entity's layer index, otherwise it restores the stored
		/// entries and empties the list, so successive calls alternate. The button text changes to
		/// match and the view is regenerated.
		/// </summary>
		private void RefreshPendingItems()
		{
			if (selectedEntity != null)
			{
				if (cadEntities == null)
				{
					cadEntities = new List<PageEntry>();
				}

				if (cadEntities.Count == 0)
				{
					surveyContext.Pages.CollectVisibleExcept(
						selectedEntity.LayerIndex,
						cadEntities);

					BottomBar.SetButtonText(
						ResourceIds.GetInt(135515),
						buttonLabels[ResourceIds.GetInt(135519)]
					);
				}
				else
				{
					surveyContext.Pages.RestoreVisible(cadEntities);

					cadEntities.Clear();

					BottomBar.SetButtonText(
						ResourceIds.GetInt(135523),
						buttonLabels[ResourceIds.GetInt(135527)]
					);
				}

				cadView.Regen();
			}
		}

		/// <summary>
		/// selectedTopoPoint must be non-null, since it is dereferenced; it becomes the only
		/// temporary point and its name and position are kept in currentLabel and currentPoint
		/// before the activity starts for a result.
		/// </summary>
		private void StartTopoPointActivity()
		{
			Intent intent = new Intent(this, typeof(TopoPointActivity));
			intent.PutExtra(StringTable.GetString2(25646), ResourceIds.GetInt(135531) != 0);
			intent.PutExtra(StringTable.GetString2(14007), ResourceIds.GetInt(135535));

			surveyContext.Survey.ClearTmpTopoPointList();
			surveyContext.Survey.AddTmpTopoPointObj(selectedTopoPoint);

			currentLabel = selectedTopoPoint.PointName;
			currentPoint = selectedTopoPoint.PointPosition;

			// This extra is true only when the point's type, as an int, equals the configured
			// value.
			intent.PutExtra(StringTable.GetString2(26604), 
						((int)selectedTopoPoint.PointType == ResourceIds.GetInt(135539)));

			StartActivityForResult(intent, ResourceIds.GetInt(135543));
		}

		/// <summary>
		/// The first line starts with name and each later line with the same separator string;
		/// CoordOrderXY puts the east value first, otherwise north comes first. With Z set, three
		/// lines are added, else two.
		/// </summary>
		internal void AppendCoordinateLines(string name, MIRITIA.Core.XYZPoint point, List<string> lines)
		{
			string line = name + StringTable.GetString2(2983);

			if (surveyContext.LineStore.CoordinateOptions.CoordOrderXY)
			{
				line += surveyContext.LineStore.CoordinateOptions.EastName + StringTable.GetString2(26621) + surveyContext.LineStore.FormatName(point.X);
				lines.Add(line);

				line = StringTable.GetString2(2983) + surveyContext.LineStore.CoordinateOptions.NorthName + StringTable.GetString2(26621) + surveyContext.LineStore.FormatName(point.Y);
				lines.Add(line);
			}
			else
			{
				line += surveyContext.LineStore.CoordinateOptions.NorthName + StringTable.GetString2(26621) + surveyContext.LineStore.FormatName(point.Y);
				lines.Add(line);

				line = StringTable.GetString2(2983) + surveyContext.LineStore.CoordinateOptions.EastName + StringTable.GetString2(26621) + surveyContext.LineStore.FormatName(point.X);
				lines.Add(line);
			}

			if (point.Z.IsValue)
			{
				line = StringTable.GetString2(2983) + surveyContext.LineStore.CoordinateOptions.ElevName + StringTable.GetString2(26621) + surveyContext.LineStore.FormatHeight(point.Z.Value);
				lines.Add(line);
			}
		}

		/// <summary>
		/// Adds a header line built from five parts, a point-code line, then the coordinate lines,
		/// so four or five lines are added per point.
		/// </summary>
		internal void AppendPointLines(TTopoPoint point, List<string> lines, string caption)
		{
			// The array size and the slot for each part come from ResourceIds, so these values set
			// the order in which string.Concat joins the parts.
			string[] parts = new string[ResourceIds.GetInt(135547)];
			parts[ResourceIds.GetInt(135551)] = buttonLabels[ResourceIds.GetInt(135555)];
			parts[ResourceIds.GetInt(135559)] = caption;
			parts[ResourceIds.GetInt(135563)] = StringTable.GetString2(26621);
			parts[ResourceIds.GetInt(135567)] = point.PointName;
			parts[ResourceIds.GetInt(135571)] = StringTable.GetString2(2983);
			string line = string.Concat(parts);
			lines.Add(line);

			line = buttonLabels[ResourceIds.GetInt(135575)] + StringTable.GetString2(26621) + point.PointCode + StringTable.GetString2(2983);
			lines.Add(line);

			AppendCoordinateLines(buttonLabels[ResourceIds.GetInt(135579)], point.PointPosition, lines);
		}

		/// <summary>
		/// This method and the other Repaint helpers below do the same thing: they repaint the CAD
		/// view without regenerating it.
		/// </summary>
		void RepaintOnTick()
		{
			cadView.Repaint();
		}

		void RepaintAfterRefresh()
		{
			cadView.Repaint();
		}

		private void RepaintAfterSelect()
		{
			cadView.Repaint();
		}

		/// <summary>
		/// Nothing happens when neither a GPS receiver nor a TPS instrument is set; otherwise only
		/// the first visible view, checked in the order CAD, map, 3D, is updated, and exceptions
		/// are swallowed.
		/// </summary>
		private void UpdateGpsPositionForVisibleView()
		{
			try
			{
				if (gpsReceiver == null &&
					tpsInstrument == null)
				{
				}
				else if (cadView.Visibility == ViewStates.Visible)
				{
					UpdateGPSPositionCAD();
				}
				else if (mapViewer.Visibility == ViewStates.Visible)
				{
					UpdateGPSPositionMap();
				}
				else if (viewer3D != null &&
					viewer3D.Visibility == ViewStates.Visible)
				{
					UpdateGPSPosition3DView();
				}
			}
			catch { }
		}

		private void RepaintAfterReset()
		{
			cadView.Repaint();
		}

		private void ShowFirstLabelToast()
		{
			MIRITIA.Core.Toast.MakeText(this, buttonLabels[ResourceIds.GetInt(135583)], (ToastLength)ResourceIds.GetInt(135587)).Show();
		}

		private void ShowSecondLabelToast()
		{
			MIRITIA.Core.Toast.MakeText(this, buttonLabels[ResourceIds.GetInt(135591)], (ToastLength)ResourceIds.GetInt(135595)).Show();
		}

		/// <summary>
		/// Resets the CAD layout's visibility and zoom button positions, then sets bottom bar
		/// button visibility, text and icon from configured values.
		/// </summary>
		private void ResetToolbarLayout()
		{
			if ((int)cadLayout.Visibility != ResourceIds.GetInt(135599))
			{
				cadLayout.Visibility = (ViewStates)ResourceIds.GetInt(135603);
			}

			if (cadView != null)
			{
				cadView.ResetZoomButtonsPos();
			}

			int index = ResourceIds.GetInt(135607);

			// The start, bound and step of this loop are all read from ResourceIds, so they set
			// which button indexes get the shared visibility value.
			while (index < ResourceIds.GetInt(135619))
			{
				BottomBar.SetButtonVisibility(index, (ViewStates)ResourceIds.GetInt(135611));
				index += ResourceIds.GetInt(135615);
			}

			// A visible map selects the first set of four button states; with no map viewer, or a
			// hidden one, the second set applies.
			if (mapViewer != null && mapViewer.Visibility == ViewStates.Visible)
			{
				BottomBar.SetButtonVisibility(ResourceIds.GetInt(135623), (ViewStates)ResourceIds.GetInt(135627));
				BottomBar.SetButtonVisibility(ResourceIds.GetInt(135631), (ViewStates)ResourceIds.GetInt(135635));
				BottomBar.SetButtonVisibility(ResourceIds.GetInt(135639), (ViewStates)ResourceIds.GetInt(135643));
				BottomBar.SetButtonVisibility(ResourceIds.GetInt(135647), (ViewStates)ResourceIds.GetInt(135651));
			}
			else
			{
				BottomBar.SetButtonVisibility(ResourceIds.GetInt(135655), (ViewStates)ResourceIds.GetInt(135659));
				BottomBar.SetButtonVisibility(ResourceIds.GetInt(135663), (ViewStates)ResourceIds.GetInt(135667));
				BottomBar.SetButtonVisibility(ResourceIds.GetInt(135671), (ViewStates)ResourceIds.GetInt(135675));
				BottomBar.SetButtonVisibility(ResourceIds.GetInt(135679), (ViewStates)ResourceIds.GetInt(135683));
			}

			BottomBar.SetButtonText(
				ResourceIds.GetInt(135687),
				buttonLabels[ResourceIds.GetInt(135691)]
			);

			BottomBar.SetIconButton(
				ResourceIds.GetInt(135695),
				ResourceIds.GetInt(135699)
			);
		}
	}
}
