/*
 * Nested AsyncTask classes run interactive CAD commands for the owning activity. Their background
 * work calls the activity's blocking prompt methods (PickPoint, ReadSnappedPoint, PromptForText),
 * builds or selects entities, saves them to the survey context's CAD file, draws them into cadView
 * and posts a repaint to the UI thread. OnPreExecute sets the activity's finishRequested and
 * inputButtons before the work starts. The OnPostExecute methods shown reset the panels and set
 * finishRequested again. ParcelSelectTask passes its picked entity to ParcelActivity through the
 * drawing's SelectedEntities list.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.OS;
using Android.Locations;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Android.Net.Wifi;
using Android.Media;


using MIRITIA;
using MIRITIA.Components.UI;

using MIRITIA.Core;

using XPAD;
using Surveying;


namespace XPAD.CAD
{
	public partial class XCad4DActivity : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, MIRITIA.Components.UI.QuickActionWidget.IOnQuickActionClickListener
	{
		private partial class ParcelSelectTask : AsyncTask<Java.Lang.String, int, bool>
		{
			protected override bool RunInBackground (params Java.Lang.String[] @params)
			{
				MIRITIA.Core.XYZPoint position;
				// The filter is sized from ResourceIds and has a single slot set before it goes to
				// PickPoint as the filter argument.
				int[] filter=new int[ResourceIds.GetInt(136315)];
				filter[ResourceIds.GetInt(136319)]=ResourceIds.GetInt(136323);
				bool bResult=ResourceIds.GetInt(136327)!=0;
				// DrawSelection becomes the activity's regen callback while the pick runs, and the
				// finally block clears it.
				activity.ExternalTaskRegen=new EventOnExternalTaskRegen(DrawSelection);
				try
				{
					activity.ExternalTaskRegen=new EventOnExternalTaskRegen(DrawSelection);
					// PickPoint writes the picked entity into the task's entity field, which
					// DrawSelection and OnPostExecute read later. An exception is swallowed, so
					// bResult keeps its initial value.
					bResult=activity.PickPoint(activity.buttonLabels[ResourceIds.GetInt(136331)],filter,ResourceIds.GetInt(136335)!=0,ResourceIds.GetInt(136339)!=0,out entity,out position);
				}
				catch
				{
				}
				finally
				{
					// The callback is cleared whether the pick succeeds, returns false or throws.
					activity.ExternalTaskRegen=null;
				}
				return bResult;
			}
			protected override void OnPostExecute (bool result)
			{
				if (result)
				{
					Intent intent=new Intent(activity,typeof(XPAD.Survey.ParcelActivity));
					// The list is created on demand, so the Clear and Add below never run on null.
					if (activity.surveyContext.Drawing.SelectedEntities==null)
					{
						activity.surveyContext.Drawing.SelectedEntities=new List<CadEntity>();
					}
					activity.surveyContext.Drawing.SelectedEntities.Clear();
					// The selection is replaced with exactly the one picked entity before the
					// parcel screen opens.
					activity.surveyContext.Drawing.SelectedEntities.Add(entity);
					activity.StartActivityForResult(intent,ResourceIds.GetInt(136343));
				}
				// This runs whether or not the pick succeeded.
				activity.ResetPanelsAsync();
				activity.finishRequested=ResourceIds.GetInt(136347)!=0;
			}
			private void DrawSelection ()
			{
				// EndDrawSelected is called only when BeginDrawSelected returned true, so begin
				// and end stay paired. The entity can still be null here if no pick has completed.
				bool began=activity.cadView.BeginDrawSelected();
				if (entity!=null)
				{
					entity.DrawWithLayer(activity.surveyContext,activity.cadView,(MIRITIA.Cad.DrawingMode)ResourceIds.GetInt(136351));
				}
				if (began)
				{
					activity.cadView.EndDrawSelected();
				}
			}
			private void RepaintOnUiThread ()
			{
				// The repaint is posted to the UI thread because the caller runs on the background
				// thread.
				activity.RunOnUiThread(new Action(RepaintCanvas));
			}
			private void RepaintCanvas ()
			{
				activity.cadView.Repaint();
			}
		}

		private class StationingTask : AsyncTask<Java.Lang.String, int, bool>
		{
			/// <summary>
			/// The text and spacing come from the caller. spacing serves both as the text height
			/// and as the basis of the offset step from the alignment.
			/// </summary>
			XCad4DActivity activity;
			string text;
			double spacing;
			double startStation;
			bool isAligned;

			public StationingTask (XCad4DActivity owner, string labelText, double labelSpacing, double station, bool aligned)
			{
				activity=owner;
				text=labelText;
				spacing=labelSpacing;
				startStation=station;
				isAligned=aligned;
			}
			/// <summary>
			/// This runs on the UI thread before RunInBackground and prepares the activity's input
			/// state.
			/// </summary>
			protected override void OnPreExecute ()
			{
				activity.finishRequested=ResourceIds.GetInt(136355)!=0;
				activity.inputButtons=(CADInputButtons)ResourceIds.GetInt(136359);
			}
			/// <summary>
			/// A TextEntity is configured and then saved, added and drawn for each placement; in
			/// aligned mode a new instance is configured for every placement in the loop.
			/// </summary>
			protected override bool RunInBackground (params Java.Lang.String[] @params)
			{
				// This preconfigured label is the one placed in the non-aligned branch. The
				// aligned branch builds its own.
				TextEntity label=new TextEntity();
				bool bResult=ResourceIds.GetInt(136363)!=0;
				label.Height=spacing;
				label.Text=text;
				label.LayerIndex=activity.surveyContext.CadConfig.CurrentLayer;
				label.WidthFactor=ResourceIds.GetDouble(136367);
				if (isAligned)
				{
					bool done=ResourceIds.GetInt(136375)!=0;
					int[] filter=new int[ResourceIds.GetInt(136379)];
					// The filter is filled from consecutive ResourceIds entries starting at the
					// given id.
					ResourceIds.FillIntArray(filter,136383);
					int side;
					double x,y,east,north,station,offset,azimuth;
					MIRITIA.Core.XDouble z,height;
					MIRITIA.Core.XYZPoint picked;
					CadEntity alignment;
					double step;
					try
					{
						// Each successful pick places one label. A failed pick ends the loop.
						// After a success, inputButtons decides whether to continue.
						do
						{
							if (activity.PickPoint(activity.buttonLabels[ResourceIds.GetInt(136400)],filter,ResourceIds.GetInt(136404)!=0,ResourceIds.GetInt(136408)!=0,out alignment,out picked))
							{
								done=ResourceIds.GetInt(136412)!=0;
								if ((int)activity.inputButtons==ResourceIds.GetInt(136416))
								{
									done=ResourceIds.GetInt(136420)!=0;
								}
								// The picked XY is projected onto the picked alignment, giving
								// station, offset and azimuth at that spot.
								alignment.XYZ2StationOffset(picked.X,picked.Y,out east,out north,out height,out station,out offset,out azimuth);
								step=spacing/ResourceIds.GetDouble(136424);
								// Inside an open azimuth range, a constant is added to the azimuth
								// and one side value is used. Otherwise the other side value is
								// used. The side multiplies step at the next evaluation.
								if (azimuth>ResourceIds.GetDouble(136432) && azimuth<ResourceIds.GetDouble(136440))
								{
									azimuth+=ResourceIds.GetDouble(136448);
									side=ResourceIds.GetInt(136456);
								}
								else
								{
									side=ResourceIds.GetInt(136460);
								}
								// The alignment is evaluated at the same station, offset sideways
								// by step*side, to get the label's base point.
								alignment.EvaluatePoint(station,step*side,out x,out y,out z,out east,out north,out height);
								// The base point moves back along the azimuth by
								// text.Length*spacing divided by a constant. For example, "STA1"
								// at spacing 2 gives 8 divided by that constant, so longer texts
								// shift further.
								x-=Math.Cos(azimuth)*(text.Length*spacing)/ResourceIds.GetDouble(136464);
								y-=Math.Sin(azimuth)*(text.Length*spacing)/ResourceIds.GetDouble(136472);
								label=new TextEntity();
								label.Height=spacing;
								label.Text=text;
								label.LayerIndex=activity.surveyContext.CadConfig.CurrentLayer;
								label.WidthFactor=ResourceIds.GetDouble(136367);
								label.Rotation=azimuth;
								label.Location=new MIRITIA.Core.XYZPoint(x,y,ResourceIds.GetDouble(136480),ResourceIds.GetInt(136488)!=0);
								label.Flags=(uint)ResourceIds.GetInt(136492);
								// Each placement is persisted, then added to the drawing's entity
								// list and the context, and then drawn.
								label.Save(activity.surveyContext.CadFileName);
								activity.surveyContext.Drawing.Entities.Add(label);
								activity.surveyContext.AddNewEntity(label);
								label.DrawWithLayer(activity.surveyContext,activity.cadView,(MIRITIA.Cad.DrawingMode)ResourceIds.GetInt(136496));
								// The alignment is redrawn after the label has been drawn.
								activity.surveyContext.RedrawEntity(activity.cadView,alignment);
								RepaintOnUiThread();
							}
							else
							{
								done=ResourceIds.GetInt(136500)!=0;
							}
						} while (!done);
					}
					catch (Exception)
					{
						// Any exception ends the aligned loop and sets the result from
						// ResourceIds.
						bResult=ResourceIds.GetInt(136504)!=0;
					}
				}
				else
				{
					try
					{
						XPAD.Survey.TTopoPoint topoPoint;
						MIRITIA.Core.XYZPoint pPosition;
						// Both branches of the body break, so this loop places at most one label
						// per run.
						while (activity.IsInputMode() && activity.ReadSnappedPoint(activity.buttonLabels[ResourceIds.GetInt(136528)],ResourceIds.GetInt(136532)!=0,ResourceIds.GetInt(136536)!=0,out pPosition,out topoPoint))
						{
							uint flags;
							// The label takes its flags from the snapped topo point when there is
							// one. Otherwise it uses a default from ResourceIds.
							if (topoPoint!=null)
							{
								flags=topoPoint.DataFlags;
							}
							else
							{
								flags=(uint)ResourceIds.GetInt(136508);
							}
							// In this mode the rotation is taken directly from startStation.
							label.Rotation=startStation;
							label.Location=pPosition;
							label.Flags=flags;
							label.Save(activity.surveyContext.CadFileName);
							activity.surveyContext.Drawing.Entities.Add(label);
							activity.surveyContext.AddNewEntity(label);
							label.DrawWithLayer(activity.surveyContext,activity.cadView,(MIRITIA.Cad.DrawingMode)ResourceIds.GetInt(136512));
							RepaintOnUiThread();
							if ((int)activity.inputButtons==ResourceIds.GetInt(136516))
							{
								bResult=ResourceIds.GetInt(136520)!=0;
								break;
							}
							bResult=ResourceIds.GetInt(136524)!=0;
							break;
						}
					}
					catch
					{
						bResult=ResourceIds.GetInt(136540)!=0;
					}
				}
				return bResult;
			}
			protected override void OnPostExecute (bool bResult)
			{
				// The result is ignored here, and panels are reset in every case.
				activity.ResetPanelsAsync();
				activity.finishRequested=ResourceIds.GetInt(136544)!=0;
			}
			private void RepaintOnUiThread ()
			{
				activity.RunOnUiThread(new Action(RepaintCanvas));
			}
			private void RepaintCanvas ()
			{
				activity.cadView.Repaint();
			}
		}

		private class NamedPointTask : AsyncTask<Java.Lang.String, int, bool>
		{
			XCad4DActivity activity;

			public NamedPointTask (XCad4DActivity owner)
			{
				activity=owner;
			}
			protected override void OnPreExecute ()
			{
				activity.finishRequested=ResourceIds.GetInt(136548)!=0;
				activity.inputButtons=(CADInputButtons)ResourceIds.GetInt(136552);
			}
			protected override bool RunInBackground (params Java.Lang.String[] @params)
			{
				bool bResult=ResourceIds.GetInt(136556)!=0;

				// Any exception leaves the loops and is swallowed, so bResult keeps whatever value
				// it last had.
				try
				{
					XPAD.Survey.TTopoPoint snappedPoint,newPoint,existingPoint;
					MIRITIA.Core.XYZPoint pPosition;
					string txtresult;
					// The outer loop asks for a point name, offering NextPointName as the default.
					while (activity.IsInputMode() && activity.PromptForText(activity.buttonLabels[ResourceIds.GetInt(136620)],activity.surveyContext.NextPointName(),(Android.Text.InputTypes)ResourceIds.GetInt(136624),out txtresult))
					{
						txtresult=txtresult.ToUpper().Trim();
						// An existing name stops the task with the result from ResourceIds. A
						// false result makes OnPostExecute show the warning.
						if (activity.surveyContext.Survey.FindPointByName(txtresult,ResourceIds.GetInt(136560)!=0,ResourceIds.GetInt(136564)!=0,out existingPoint))
						{
							bResult=ResourceIds.GetInt(136568)!=0;
							break;
						}
						// The inner loop keeps creating points at snapped positions until input
						// mode ends or no point is read.
						while (activity.IsInputMode() && activity.ReadSnappedPoint(activity.buttonLabels[ResourceIds.GetInt(136604)],ResourceIds.GetInt(136608)!=0,ResourceIds.GetInt(136612)!=0,out pPosition,out snappedPoint))
						{
							newPoint=new XPAD.Survey.TTopoPoint();
							// The current layer is used only above a threshold. Otherwise the
							// survey's points layer is used.
							if (activity.surveyContext.CadConfig.CurrentLayer > ResourceIds.GetInt(136572))
							{
								newPoint.LayerIndex=activity.surveyContext.CadConfig.CurrentLayer;
							}
							else newPoint.LayerIndex=activity.surveyContext.CadConfig.LayerPoints;
							newPoint.PointPosition=pPosition;
							newPoint.XYZData=ResourceIds.GetInt(136576)!=0;
							// A typed name is used only when it is longer than the threshold.
							// Because txtresult is cleared after each point, the second and later
							// points in the inner loop get NextPointName.
							if (txtresult.Length>ResourceIds.GetInt(136580))
							{
								newPoint.PointName=txtresult;
							}
							else
							{
								newPoint.PointName=activity.surveyContext.NextPointName();
							}
							newPoint.PointType=(XPAD.Survey.TPointType)ResourceIds.GetInt(136584);

							newPoint.Save(activity.surveyContext.CadFileName);
							// The point is inserted at a fixed index from ResourceIds, not
							// appended.
							activity.surveyContext.Survey.TopoPoints.Insert(ResourceIds.GetInt(136588),newPoint);
							activity.surveyContext.AddNewEntity(newPoint);
							newPoint.DrawWithLayer(activity.surveyContext,activity.cadView,(MIRITIA.Cad.DrawingMode)ResourceIds.GetInt(136592));
							RepaintOnUiThread();
							// This keeps the line store's last point name in step with the point
							// just created.
							activity.surveyContext.LineStore.LastPoint.PointName=newPoint.PointName;
							activity.inputButtons=(CADInputButtons)ResourceIds.GetInt(136596);
							txtresult="";
							bResult=ResourceIds.GetInt(136600)!=0;
						}
						// The line store is saved once, after the inner loop ends.
						activity.surveyContext.LineStore.Save(activity.surveyContext.CadFileName);
						// Another name is prompted for only while inputButtons equals the given
						// value.
						if ((int)activity.inputButtons!=ResourceIds.GetInt(136616)) break;
					}
				}
				catch
				{
				}

				return bResult;
			}
			protected override void OnPostExecute (bool result)
			{
				// When the result is false, the warning joins two button labels with Common.CRCR.
				if (!result) Messages.MessageWarningOK(activity,MainActivity.APP_NAME,activity.buttonLabels[ResourceIds.GetInt(136628)]+Common.CRCR+activity.buttonLabels[ResourceIds.GetInt(136632)]);
				activity.ResetPanelsAsync();
				activity.finishRequested=ResourceIds.GetInt(136636)!=0;
			}
			private void RepaintOnUiThread ()
			{
				activity.RunOnUiThread(new Action(RepaintCanvas));
			}
			private void RepaintCanvas ()
			{
				activity.cadView.Repaint();
			}
		}

		private partial class CircleRadiusTask : AsyncTask<Java.Lang.String, int, bool>
		{
			XCad4DActivity activity;

			public CircleRadiusTask (XCad4DActivity owner)
			{
				activity=owner;
			}
			/// <summary>
			/// This sets the same two activity fields as the other tasks' OnPreExecute, from its
			/// own ResourceIds entries.
			/// </summary>
			protected override void OnPreExecute ()
			{
				activity.finishRequested=ResourceIds.GetInt(136640)!=0;
				activity.inputButtons=(CADInputButtons)ResourceIds.GetInt(136644);
			}
		}
	}
}
