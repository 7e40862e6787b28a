/*
 * Draws a preview of the current measurement on the CAD view and manages live acquisition from the
 * total station. DrawMeasurement draws only on pages 3–5. It picks its reference drawing from
 * RifFragment.rgMenuItemIndex: a point, a two-point direction, an arc, or the current measure. It
 * then draws a dashed red line from CurrentPoint to the computed or chosen target.
 * StartAcquisition and StopAcquisition form a pair around a reusable 200 ms poll timer, instrument
 * polling and optional GPS polling. TryComputeTargetPoint sets HasPoint and CurrentPoint2, which
 * DrawMeasurement and ShowTargetLine read later.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;
using MIRITIA.Core;
using Surveying;

namespace	XPAD.Cogo
{
	public	partial	class	COGO_InversaTPS	:	BaseTabFormActivity,Android.Support.V4.View.ViewPager.IOnPageChangeListener,Android.Hardware.ISensorEventListener,IOnBarListener
	{
		/// <summary>
		/// Draws only when Preview is true; with menu index 6, however, CurrentMeasure.ColorIndex
		/// is set to 0 even when Preview is false.
		/// </summary>
		void	DrawMeasurement(bool Preview)
		{
			int	tipoTarget=GetCurrentPage();
			if	(tipoTarget==3	||	tipoTarget==4	||	tipoTarget==5)
			{
				// Page 4 draws without calling CalculateArc, while pages 3 and 5 draw nothing at
				// all unless CalculateArc(true) returns true.
				if	(tipoTarget==4	||	CalculateArc(true))
				{
					// Menu indices not matched below (such as 2 or 5) draw no reference geometry
					// but still reach the target line further down.
					if	(RifFragment.rgMenuItemIndex==0)
					{
						if	(ParamFragment.firstPointInput.PointSelected != null)
						{
							if	(Preview)
								ParamFragment.firstPointInput.PointSelected.DrawWithLayer(SurveyContext, CadView, MIRITIA.Cad.DrawingMode.cdmNormal);
						}
					}
					else	if	(RifFragment.rgMenuItemIndex==1)
					{
						if	(ParamFragment.firstPointInput.PointSelected != null)
						{
							if	(ParamFragment.secondPointInput.PointSelected != null)
							{
								if	(IsInitialized)
								{
									double	Nv,Ne,Nscale,dl,dc;
									// The view width in drawing units sets the half-length of the
									// direction line: if Ne=1, Nv=0 and the width maps to 50
									// units, the line runs from X-50 to X+50 through CurrentPoint.
									double	pixel2Drw=CadView.Pixel2Drawing(CadView.Width);

									MIRITIA.Core.Maths.Versore(ParamFragment.firstPointInput.PointSelected.PointPosition,ParamFragment.secondPointInput.PointSelected.PointPosition,out Ne,out Nv,out Nscale,out dl,out	dc);

									//Se facciamo calcolo	abbiamo	 il punto intersezione
									if	(Preview)
									{
										// Guarded by IsInitialized because it is centred on
										// CurrentPoint.
										CadView.DrawLine(CurrentPoint.X - Ne*pixel2Drw,CurrentPoint.Y - Nv*pixel2Drw,Drw.LineType.Normal,CurrentPoint.X + Ne*pixel2Drw,CurrentPoint.Y + Nv*pixel2Drw,Drw.ColorType.White,6,2,3,Drw.LineType.Normal,DrawingMode.cdmDirection);
									}
								}
								if	(Preview)
								{
									CadView.DrawLine(ParamFragment.firstPointInput.PointSelected.PointPosition.X,ParamFragment.firstPointInput.PointSelected.PointPosition.Y,Drw.LineType.Normal,ParamFragment.secondPointInput.PointSelected.PointPosition.X,ParamFragment.secondPointInput.PointSelected.PointPosition.Y,Drw.ColorType.White,6,2,3,Drw.LineType.Normal,DrawingMode.cdmDirection);
									ParamFragment.firstPointInput.PointSelected.DrawWithLayer(SurveyContext, CadView, MIRITIA.Cad.DrawingMode.cdmDirection);
									ParamFragment.secondPointInput.PointSelected.DrawWithLayer(SurveyContext, CadView, MIRITIA.Cad.DrawingMode.cdmDirection);
								}
							}
						}
					}
					else	if	(RifFragment.rgMenuItemIndex==3)
					{
						if	(ParamFragment.firstPointInput.PointSelected != null)
						{
							if	(ParamFragment.secondPointInput.PointSelected != null	&&	ParamFragment.thirdPointInput.PointSelected != null)
							{
								if	(Preview)
								{
									// The same arc is drawn twice, once in cdmNormal2 and once in
									// cdmDirection mode; the three defining points are then drawn
									// on top.
									CadView.DrawArc(arcCenter.X,arcCenter.Y,Drw.ColorType.White,arcRadius,StartAngle,EndAngle,arcClockwise==true,6,2,3,Drw.LineType.Normal,DrawingMode.cdmNormal2);
									CadView.DrawArc(arcCenter.X,arcCenter.Y,Drw.ColorType.White,arcRadius,StartAngle,EndAngle,arcClockwise==true,6,2,3,Drw.LineType.Normal,DrawingMode.cdmDirection);
									ParamFragment.firstPointInput.PointSelected.DrawWithLayer(SurveyContext, CadView, MIRITIA.Cad.DrawingMode.cdmDirection);
									ParamFragment.secondPointInput.PointSelected.DrawWithLayer(SurveyContext, CadView, MIRITIA.Cad.DrawingMode.cdmDirection);
									ParamFragment.thirdPointInput.PointSelected.DrawWithLayer(SurveyContext, CadView, MIRITIA.Cad.DrawingMode.cdmDirection);
								}
							}
						}
					}
					else	if	(RifFragment.rgMenuItemIndex==4)
					{
						if	(ParamFragment.firstPointInput.PointSelected != null	&&	ParamFragment.secondPointInput.PointSelected != null)
						{
							if	(Preview)
							{
								// Two-point arc variant: same double draw as the three-point case,
								// with only the two selected points marked.
								CadView.DrawArc(arcCenter.X,arcCenter.Y,Drw.ColorType.White,arcRadius,StartAngle,EndAngle,arcClockwise==true,6,2,3,Drw.LineType.Normal,DrawingMode.cdmNormal2);
								CadView.DrawArc(arcCenter.X,arcCenter.Y,Drw.ColorType.White,arcRadius,StartAngle,EndAngle,arcClockwise==true,6,2,3,Drw.LineType.Normal,DrawingMode.cdmDirection);
								ParamFragment.firstPointInput.PointSelected.DrawWithLayer(SurveyContext, CadView, MIRITIA.Cad.DrawingMode.cdmDirection);
								ParamFragment.secondPointInput.PointSelected.DrawWithLayer(SurveyContext, CadView, MIRITIA.Cad.DrawingMode.cdmDirection);
							}							
						}	
					}
					else	if	(RifFragment.rgMenuItemIndex==6)
					{
						if	(CurrentMeasure!=null)
						{
							CurrentMeasure.ColorIndex = 0;
							if	(Preview)
							{
								CurrentMeasure.DrawWithLayer(SurveyContext, CadView, MIRITIA.Cad.DrawingMode.cdmDirection);
							}
						}
					}
					// The target line needs both an initialized state and a connected instrument.
					if	(IsInitialized	&&	Instrument	!=	null)
					{
						if	(!(Instrument.IsMeasuring))	//non disegno in misura
						{
							// Since IsInitialized is already true inside this block, target1Eff
							// starts true and testaP1 starts at CurrentPoint2, so the line is
							// drawn even when neither branch below changes them.
							var	testaP1=CurrentPoint2;
							var	target1Eff = IsInitialized == true;
							if	(HasPoint)
							{
								testaP1=CurrentPoint2;
								target1Eff = true;
							}
							else	if	(PosFragment.SwitchInput.SwitchComponent.Checked	==	false	&&	PosFragment.TopoPointInput.PointSelected	!= null)
							{
								testaP1=PosFragment.TopoPointInput.PointSelected.PointPosition;
								target1Eff = true;
							}
							if	(Preview)
							{
								if (target1Eff)
								{
									CadView.DrawLine(CurrentPoint.X, CurrentPoint.Y, Drw.LineType.Normal, testaP1.X, testaP1.Y, Drw.ColorType.Red, 1, 5, 3, Drw.LineType.Dash6, DrawingMode.cdmNormal2);
									if	(HasPoint)
									{
										short	layer = 0;
										// The computed point is marked as a square labelled "Pr"
										// with its own elevation; layer starts at 0 and is passed
										// by reference.
										CadView.DrawTopoPoint(CurrentPoint2.X, CurrentPoint2.Y, Drw.ColorType.White, "Pr", "", CurrentPoint2.Z, 6, 2, 0, 9, DrawingMode.cdmDirection, TopoPointType.cptSquare, true, ref layer, null);
									}
									else	if	(PosFragment.SwitchInput.SwitchComponent.Checked	==	false	&& PosFragment.TopoPointInput.PointSelected != null)
									{
										PosFragment.TopoPointInput.PointSelected.DrawWithLayer(SurveyContext, CadView, MIRITIA.Cad.DrawingMode.cdmDirection);
									}
								}
							}						
						}					
					}
				}
			}
		}
		void	OnPollTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// The timer fires on a worker thread, so the work is posted to the UI thread, and only
			// while IsWindowActive is false.
			if	(!IsWindowActive)
				RunOnUiThread(new Action(OnPollTimerElapsed));
		}
		void	OnDrawRequested(object sender, EventArgs e)
		{
			DrawMeasurement(true);
		}
		void	GetCurrentPosition(bool force, out int outRefresh)
		{
			// Always reports 0; force is not used.
			outRefresh	=	0;
		}
		void	HidePositionMarker()
		{
			if	(CadView	!=	null)
			{
				CadView.HideCurrentPosition(true);
			}
		}				
		void ShowTargetLine()
		{

			// Only in continuous EDM mode, and only while measuring with a computed point, is the
			// position-to-target marker shown; the tolerance passed is twice the survey distance
			// tolerance, e.g. 0.01 becomes 0.02.
			if( Instrument.GetEDMMode() == TPSEDMMode.Continuous )
				if (Instrument.IsMeasuring && HasPoint && IsInitialized)
				{
					CadView.ShowCurrentPositionToTarget(CurrentPoint2.X, CurrentPoint2.Y, Drw.ColorType.White, CurrentPoint.X, CurrentPoint.Y, SurveyContext.SurveyConfig.DistanceTolerance * 2.0, true);
				}
		}

		void SetBubbleMarginDp()
		{
			// 45 dp is converted to pixels for the bubble's right margin; the layout parameters
			// are assigned back so the new margin takes effect.
			int wVal=MIRITIA.Core.Graphics.DPToPixel(this,45);
			RelativeLayout.LayoutParams lpin1=(RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
			lpin1.RightMargin=wVal;
			bubbleView.LayoutParameters=lpin1;
		}
		void	ResetBubbleMargin()
		{
			float wVal=0;
			// Puts the right margin back to zero pixels, undoing SetBubbleMarginDp.
			RelativeLayout.LayoutParams lpin1=(RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
			lpin1.RightMargin=(int)wVal;
			bubbleView.LayoutParameters=lpin1;
		}



		void	StartAcquisition()
		{
			ConnectInstrument();
			// The timer is built once, and only if an instrument exists; PointCount is read from
			// the profile's UpdateFrequency only at that moment. Later calls just re-enable the
			// existing timer.
			if(pollTimer == null)
			{
				if(Instrument != null)
				{
					PointCount = Instrument.TPSProfile.TPSSettings.UpdateFrequency;
					pollTimer	=	new System.Timers.Timer();
					pollTimer.Interval	=	200;
					pollTimer.Elapsed	+=	OnPollTimerElapsed;
				}
			}
			if (pollTimer != null)
				pollTimer.Enabled=true;
			if (Instrument != null)
				Instrument.StartPolling();
			// GPS polling starts only when GPS hardware is enabled on the smart pole manager.
			if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware)
				MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StartPolling(GPSPollingRequest.prStandard);
		}
		void StopAcquisition(bool stopGPS)
		{
			// The timer is stopped but kept, so the next StartAcquisition reuses it without adding
			// another Elapsed handler.
			if(pollTimer != null) 
			{
				if(pollTimer.Enabled)
					pollTimer.Stop();
			}
			if (Instrument != null)
			{
				Instrument.StopPolling();
			}
			// GPS polling is left running unless the caller asks to stop it.
			if (stopGPS)
			{
				if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware)
					MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StopPolling();
			}
		}
		bool	TryComputeTargetPoint()
		{
			// Every call overwrites HasPoint and CurrentPoint2 from the station setup, target
			// height, prism constant and offset, and the scale and refraction settings; Instrument
			// must not be null here.
			HasPoint = TraverseCalculator.ComputeCurvePoint(SurveyContext.TpsConfig.StationPos, SurveyContext.TpsConfig.InstrumHeight, GetTargetHeight(), PrismConstant,
				SurveyContext.TpsConfig.CorrectionAngle, PrismOffset, OptionalHeight.Value, true, SurveyContext.SurveyConfig.AverageElevation, SurveyContext.SurveyConfig.ScaleFactor, Instrument.TPSProfile.TPSSettings.RefractionSfericity, out CurrentPoint2);
			return	HasPoint;
		}
	}
}
