/*
 * Switches the GPS stakeout screen between a lazily built 3D viewer, a map viewer and the CAD
 * view, and drives the stakeout arrows and panel. Each activation method first calls the current
 * hidePosition delegate, then changes view visibility and rebinds positionCallback and
 * hidePosition, so later GPS updates reach only the view now active. If activation throws, a
 * fallback method shows the CAD view and binds UpdatePosition and HideCurrentPositionView.
 * UpdateStakeoutDisplay works out a reference azimuth offset for the configured GPS reference
 * mode, then either refreshes arrows and panel on a fix or resets them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using MIRITIA.GMaps;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using Surveying;
using XPAD.GPS;
using XPAD.MAP;
using XPAD.Survey;

namespace XPAD.Stakeout
{
	/// <summary>
	/// Attività Stakeout coordinate GPS.
	/// </summary>
	public partial class GPSStakeoutPoint : MIRITIA.Components.UI.BaseActivity, ToolBar.IOnBarListener, Android.Hardware.ISensorEventListener
	{
		//Gestione del 3D View.
		private void EnsureGlViewer()
		{
			// Builds the viewer only once; later calls reuse the same instance and its event
			// subscriptions. The viewer is inserted into the cadView's parent RelativeLayout with
			// the cadView's own layout parameters, so both occupy the same area.
			if (this.glViewer == null)
			{
				RelativeLayout rtlView = (RelativeLayout)this.cadView.Parent;
				this.glViewer = new GL3DViewer(this);
				this.glViewer.OnClose += new EventHandler(this.OnCloseClick);
				ImageView btn = this.glViewer.AddExternalButton(ResourceIds.GetInt(158627),
															   new EventHandler(this.OnExternalButtonClick));
				btn.Id = ResourceIds.GetInt(158631);
				// The second button is positioned with a layout rule relative to the first
				// button's Id, which is why that Id is assigned on the line before.
				ImageView btnOut = this.glViewer.AddExternalButton(ResourceIds.GetInt(158635),
															   new EventHandler(this.OnFirstModeSelected),
															   (LayoutRules)ResourceIds.GetInt(158639),
															   btn.Id);
				this.glViewer.GLView.OnGetSceneParameters += new OnGetSceneParametersEventHandler(this.OnSceneParametersRequested);
				this.glViewer.GLView.OnLoadEntities += new OnLoadEntitiesEventHandler(this.OnEntitiesLoaded);

				rtlView.AddView(this.glViewer, ResourceIds.GetInt(158643), this.cadView.LayoutParameters);
				this.glViewer.Visibility = (ViewStates)ResourceIds.GetInt(158647);
				// Grid and point-style flags come from masking the session's CADOptions bits, so
				// the 3D view follows the CAD configuration at creation time only.
				this.glViewer.GLView.SetDisplayGrid(((int)this.session.CadConfig.CADOptions & ResourceIds.GetInt(158651)) == ResourceIds.GetInt(158655),
												   ResourceIds.GetInt(158659) != 0);
				this.glViewer.GLView.SetPointsStyle(((int)this.session.CadConfig.CADOptions & ResourceIds.GetInt(158663)) == ResourceIds.GetInt(158667),
												   ((int)this.session.CadConfig.CADOptions & ResourceIds.GetInt(158671)) == ResourceIds.GetInt(158675),
												   ResourceIds.GetInt(158679) != 0);
			}
		}

		private void OnExternalButtonClick(object sender, EventArgs e)
		{
			ShowFallbackView();
		}

		//Attivazione delle vedute.
		private void ActivateStakeoutView()
		{
			// Clears the position marker of the view being left, through the delegate bound by the
			// previous activation, before the delegates are replaced below.
			this.hidePosition();
			try
			{
				this.activeView = (ActiveViewKind)ResourceIds.GetInt(158683);
				// Compares whether glViewer was null against a resource value, and must run before
				// EnsureGlViewer, because that call assigns glViewer and would change the result.
				bool _if3D = (this.glViewer == null ? 1 : 0) == ResourceIds.GetInt(158687);
				this.EnsureGlViewer();
				if (this.cadView.Visibility == ViewStates.Visible)
				{
					this.cadView.SetTemporaryLayer(ResourceIds.GetInt(158691) != 0);
					this.cadView.Visibility = (ViewStates)ResourceIds.GetInt(158695);
				}
				else if (this.mapView.Visibility == ViewStates.Visible)
				{
					this.mapView.Visibility = (ViewStates)ResourceIds.GetInt(158699);
				}
				this.glViewer.Visibility = (ViewStates)ResourceIds.GetInt(158703);
				// RegenVisibleViews runs only when the comparison above held, so an already built
				// viewer is not regenerated on every activation.
				if (_if3D)
				{
					this.RegenVisibleViews();
				}
				//Hander Gestione gps position.
				this.positionCallback = this.OnPositionUpdated;
				this.hidePosition = this.OnPositionLost;
			}
			catch
			{
				// Any exception during activation drops back to the CAD view rather than leaving
				// no view bound to GPS updates.
				this.ShowFallbackView();
			}
		}

		private void ShowFallbackView()
		{
			this.activeView = (ActiveViewKind)ResourceIds.GetInt(158707);
			this.glViewer.Visibility = (ViewStates)ResourceIds.GetInt(158711);
			this.cadView.SetTemporaryLayer(ResourceIds.GetInt(158715) != 0);
			this.cadView.Visibility = (ViewStates)ResourceIds.GetInt(158719);
			this.cadView.ShowZoomButtons();
			//Hander Gestione gps position.
			this.positionCallback = this.UpdatePosition;
			this.hidePosition = this.HideCurrentPositionView;
		}

		/// <summary>
		/// Aggiorna la posizione GPS attuale nella view.
		/// </summary>
		/// <param name="pos">Posizione in cordinate geografiche del GPS.</param>
		/// <param name="IsPrecise">Indica se posizione con precisione valida fix</param>
		private void OnPositionUpdated(GPSPosition pos, bool IsPrecise, XYZPoint point, double azimut)
		{
			if (IsPrecise)
			{
				if (this.isNewPoint)
				{
					// isNewPoint changes only when SetTargetPosition reports success, so a failed
					// placement is retried on the next precise update.
					if (this.glViewer.SetTargetPosition(this.targetPoint.X, this.targetPoint.Y, this.targetPoint.Z))
					{
						this.isNewPoint = ResourceIds.GetInt(158723) != 0;
					}
				}
				//Azimut delle visualizzazioni cartografiche.
				azimut = MainActivity.AppActivity.GetAzimuth() + this.session.GpsStore.MapViewNorthDirection;
				//Stakeout cartografico
				this.glViewer.ShowCurrentPosition(point.X,
												 point.Y,
												 point.Z,
												 azimut,
												 this.gpsPanel.ControlQuality,
												 ResourceIds.GetInt(158727) != 0);
			}
			else
			{
				this.glViewer.HideCurrentPosition();
			}
		}

		private void OnPositionLost()
		{
			this.glViewer.HideCurrentPosition();
		}

		/// <summary>
		/// Supplies the 3D scene extent from the CAD drawing extension, so the 3D view frames the
		/// same content as the CAD view.
		/// </summary>
		private void OnSceneParametersRequested(out Rectangle3D Extension)
		{
			Extension = this.cadView.GetDrawingExtension(ResourceIds.GetInt(158731) != 0);
		}

		private void OnEntitiesLoaded(GL3DRenderer renderer, List<GLBasicEntity> Entities)
		{
			// Survey entities are added into the renderer's entity list before gridLoaded is set.
			this.session.AddSurveyToView3D(renderer, Entities);
			this.gridLoaded = ResourceIds.GetInt(158735) != 0;
		}

		//Attivazione della mappa.
		private void ActivateMapView()
		{
			this.hidePosition();
			try
			{
				//Inizializzazione della mappa.
				this.mapView.InitializeMap(this, this.isResumed);

				//Gestione della view designata
				if (this.cadView.Visibility == ViewStates.Visible)
				{
					this.cadView.Visibility = (ViewStates)ResourceIds.GetInt(158739);
				}
				else if (this.glViewer.Visibility == ViewStates.Visible)
				{
					this.glViewer.Visibility = (ViewStates)ResourceIds.GetInt(158743);
				}
				this.mapView.Visibility = (ViewStates)ResourceIds.GetInt(158747);
				//Hander Gestione gps position.
				this.positionCallback = this.OnMapPositionUpdated;
				this.hidePosition = this.OnMapPositionHidden;
			}
			catch
			{
				// Called directly with null sender and args; the handler does not use either.
				this.ShowMapFallback(null, null);
			}
		}

		private void ShowMapFallback(object sender, EventArgs e)
		{
			this.activeView = (ActiveViewKind)ResourceIds.GetInt(158751);
			this.mapView.Visibility = (ViewStates)ResourceIds.GetInt(158755);
			this.cadView.SetTemporaryLayer(ResourceIds.GetInt(158759) != 0);
			this.cadView.Visibility = (ViewStates)ResourceIds.GetInt(158763);
			//Hander Gestione gps position.
			this.positionCallback = this.UpdatePosition;
			this.hidePosition = this.HideCurrentPositionView;
		}

		private void AddMapButton()
		{
			ImageView btn = this.mapView.AddExternalButton(ResourceIds.GetInt(158767),
															new EventHandler(this.OnSecondModeSelected));
		}

		/// <summary>
		/// The map source is set only when map loading succeeded, but the target point is drawn in
		/// either case whenever a geographic position is available.
		/// </summary>
		private void ConfigureMap(OsmMapViewer sender, bool IsSucceed)
		{
			if (IsSucceed)
			{
				if (this.session.MapSettings.OnlineMode)
				{
					this.mapView.CurrentMapOnline = this.session.MapSettings.MapOnline;
				}
				else
				{
					this.mapView.SetOfflineMap(this.session.MapSettings.MapOnffline);
				}
			}
			bool IsConverted;
			Double Origin_Lat, Origin_Long, Height;
			// With convertToGrid set, the last GPS position is used as the target location;
			// otherwise the target's grid coordinates go through the GPS store's Inverse
			// transform, whose boolean result decides whether anything is drawn.
			if (this.convertToGrid)
			{
				Origin_Lat = this.lastGpsPosition.Latitude;
				Origin_Long = this.lastGpsPosition.Longitude;
				Height = this.lastGpsPosition.Height;
				IsConverted = ResourceIds.GetInt(158771) != 0;
			}
			else
			{
				//Conversione geografica della posizione attesa.
				IsConverted = this.session.GpsStore.Inverse(this.targetPoint.X, this.targetPoint.Y, this.targetPoint.Z,
																					 out Origin_Lat,
																					 out Origin_Long,
																					 out Height);
			}
			if (IsConverted)
			{
				// Latitude and longitude are treated as radians and converted to degrees for
				// GPSPosition; height is passed through unchanged.
				GPSPosition TargetPos = new GPSPosition(Maths.RadiansToDegrees(Origin_Lat, ResourceIds.GetInt(158775) != 0),
														Maths.RadiansToDegrees(Origin_Long, ResourceIds.GetInt(158779) != 0),
														Height);
				this.mapView.DrawPoint(this.pointName, TargetPos, MIRITIACad.Resource.Drawable.ic_topopoint_r);
			}
		}

		private void LoadWmsLayers(bool OnlineMap)
		{
			List<MIRITIA.GMaps.WMS.TWMSMap_Server> ListWMS = null;
			// The online flag chooses which WMS list from the map settings is loaded, and the same
			// flag is passed on to LoadWMSLayer.
			if (OnlineMap)
			{
				ListWMS = this.session.MapSettings.WMSOnlineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
			}
			else
			{
				ListWMS = this.session.MapSettings.WMSOfflineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
			}
			if (ListWMS != null)
			{
				this.mapView.LoadWMSLayer(ListWMS, OnlineMap, ResourceIds.GetInt(158783) != 0);
			}
		}

		private void OnMapLoaded(OsmMapViewer sender)
		{
		}

		private void ShowMapSelector()
		{
			dlgSelectMap.SelectMap(this, this.closeResourceId, this.mapView);
		}

		private void OnResetClicked(object sender, EventArgs e)
		{
			this.SetButtonMarginDp();
		}

		private void OnRefreshClicked(object sender, EventArgs e)
		{
			this.ResetButtonMargin();
		}

		/// <summary>
		/// Aggiorna la posizione GPS attuale nella view.
		/// </summary>
		/// <param name="pos">Posizione in cordinate geografiche del GPS.</param>
		/// <param name="IsPrecise">Indica se posizione con precisione valida fix</param>
		private void OnMapPositionUpdated(GPSPosition pos, bool IsPrecise, XYZPoint point, double azimut)
		{
			if (this.mapView.Visibility == ViewStates.Visible)
			{
				this.mapView.UpdateGPSPosition(IsPrecise,
												pos,
												azimut,
												this.gpsPanel.ControlQuality);
			}
		}

		private void OnMapPositionHidden()
		{
			this.mapView.HideGPSPosition();
		}

		private void ResetPanels()
		{
			//Reset indicatori Stakeout panel.
			this.stakeoutPanel.ResetAll();
			//Reset delle frecce.
			this.eastArrow.Reset();
			//Reset delle frecce.
			this.northArrow.Reset();
			//Reset delle frecce.
			this.azimuthArrow.Reset();
		}

		/// <summary>
		/// Sx and Sy are the current position used for vectors toward the reference and target
		/// points; MapAz is subtracted from every azimuth given to the panel, so panel angles are
		/// relative to map orientation.
		/// </summary>
		private void UpdateStakeoutDisplay(Double Cx, Double Cy, Double Cz, Boolean IsFix,
										   double Sx, double Sy, XDouble SAzi, double MapAz)
		{
			Boolean GpsQuality = this.gpsReceiver.GPSData.ControlQualityStatus;
			//Calcolo dell'azimut di riferimento ancorato al gps.
			if ((int)this.session.SurveyConfig.ReferenceGPS == ResourceIds.GetInt(158787))
			{
				// In this reference mode the offset is the azimuth from the current position to
				// the reference point minus azimuthBase; without a reference point IsFix is
				// overwritten, which changes which branch runs below.
				if (this.referencePoint != null)
				{
					double dY, dX, Z, LengthPl, LengthSp;
					Maths.Versore(Sx, Sy,
								  this.referencePoint.PointPosition.X, this.referencePoint.PointPosition.Y,
								  out dY, out dX, out Z, out LengthPl, out LengthSp);
					dY = dY * this.distanceScale;
					dX = dX * this.distanceScale;
					this.azimuthOffset.Value = Maths.Versore2Azimut(dY, dX) - this.azimuthBase;
					this.azimuthOffset.IsValue = ResourceIds.GetInt(158791) != 0;
				}
				else
				{
					IsFix = ResourceIds.GetInt(158795) != 0;
				}
			}
			else if (!this.azimuthOffset.IsValue && (int)this.session.SurveyConfig.ReferenceGPS == ResourceIds.GetInt(158799))
			{
				double RefAzimut;
				// The sun azimuth is written straight into azimuthOffset.Value; the second output
				// is not used.
				Sun.SunPosition(this.gpsReceiver.GPSData.UTCTime, Cx, Cy,
								out this.azimuthOffset.Value, out RefAzimut);

				this.azimuthOffset.IsValue = ResourceIds.GetInt(158803) != 0;

			}
			if (IsFix)
			{
				this.ComputeStakeoutOffset(Sx, Sy, SAzi, MapAz);
				this.UpdateArrows();

				//Verifica la presenza del componente StakeoutPanel.
				if (this.stakeoutPanel != null)
				{
					if (this.stakeoutPanel.Visibility == ViewStates.Visible)
					{
						double dY, dX, Z, LengthPl, LengthSp;
						Maths.Versore(Sx, Sy,
									   this.targetPoint.X, this.targetPoint.Y,
									   out dY, out dX, out Z, out LengthPl, out LengthSp);
						dY = dY * this.distanceScale;
						dX = dX * this.distanceScale;

						//Azimut di riferimento.
						double RefAzimut;
						// In coarse-average mode the reference azimuth is a fixed resource value
						// minus MapAz; otherwise it is the stored offset plus azimuthBase minus
						// MapAz.
						if (this.session.SurveyConfig.ReferenceGPS == XPAD.Survey.TGPSStakeoutReference.gprUseGpsCurrentCoarseAverage)
						{
							RefAzimut = ResourceIds.GetDouble(158807) - MapAz;
						}
						else
						{
							RefAzimut = this.azimuthOffset.Value + (this.azimuthBase - MapAz);
						}
						// The first argument is the azimuth from the current position to the
						// target minus MapAz; the two distance values are fields, not values
						// computed here.
						this.stakeoutPanel.SetPosition(Maths.Versore2Azimut(dY, dX) - MapAz, RefAzimut,
													this.horizontalDistance, this.bearingToTarget, this.distanceToTarget,
													this.session.LineStore.FormatName(this.horizontalDistance), "", GpsQuality);
					}
				}
			}
			else //Inizializzazione delle frecce Stakeout.
			{
				//Reset del display di stakeout
				ResetStakeoutDisplay();
			}
		}

		/// <summary>
		/// Unlike ResetPanels, this also resets horizontalDistance and the vocal navigator.
		/// </summary>
		private void ResetStakeoutDisplay()
		{
			//Reset delle frecce.
			this.eastArrow.Reset();
			//Reset delle frecce.
			this.northArrow.Reset();
			//Reset delle frecce.
			this.azimuthArrow.Reset();
			this.horizontalDistance = ResourceIds.GetDouble(158815);
			//Resetta i messaggi vocali.
			this.vocalNavigator.Reset();
			//Display pannello cad visibile
			if (this.cadView != null)
			{
				//Resetta stakeout cad
				if (this.cadView.Visibility == ViewStates.Visible)
				{
					this.cadView.HideCurrentPosition(ResourceIds.GetInt(158823) != 0);
					// Returns early when the CAD view is visible, so the stakeout panel is not
					// reset in that case.
					return;
				}
			}
			//Se il pannello stakeout è visibile
			if (this.stakeoutPanel != null && this.stakeoutPanel.Visibility == ViewStates.Visible)
			{
				//Resetta stakeout panel.
				this.stakeoutPanel.ResetAll();
			}
		}
	}
}
