/*
 * Runs a free-station setup with the TPS instrument. The instrument repeatedly searches for the
 * next prism and reads angles and distance, optionally on both faces (averaged and checked against
 * tolerances). Each reading becomes a fieldbook measure, until IsBackAtStart sees the horizontal
 * angle return to the start or to an earlier target. PrepareMeasurement clears the setup's
 * measures and, on the UI thread, starts a waiting dialog task whose callbacks are RunMeasurement,
 * OnMeasurementCompleted and OnMeasurementCanceled; the shared canceled flag set by the last is
 * polled between instrument steps and in the matching search. ComputeFreeStation then matches
 * pairs or triples of measured points against datum points, applies the best fit to the setup, and
 * snaps unmatched measures to nearby datum points.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Java.Util;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Content;

using MIRITIA.Core;

using MIRITIA.Dialogs;
using MIRITIA.Instruments.TPS;
using MIRITIA.Instruments;

using XPAD.Survey;
using XPAD.Document;

namespace Surveying
{
	/// <summary>
	/// Holds one measuring session: the points collected so far, the accumulated tolerance report
	/// and a reusable 2D conformal adjustment, all shared between the background measuring loop and
	/// the completion callback.
	/// </summary>
	class StationMeasurement
	{
		/// <summary>
		/// Pairs a collected fieldbook measure with two flags that ComputeFreeStation and
		/// ApplyFixedTargets read: whether it was matched to or snapped onto a datum point, and
		/// whether it passed the face tolerance check.
		/// </summary>
		class MeasuredPoint
		{
			/// <summary>
			/// Chooses the FreeStationUse flag values given to the measure in ComputeFreeStation;
			/// in two-face mode it comes from the AverageFaces result.
			/// </summary>
			public bool isReference;
			/// <summary>
			/// Set when the measure has been identified with a datum point; only valid points are
			/// re-added to the setup's measures and given to ApplyFixedTargets.
			/// </summary>
			public bool isValid;
			public XPAD.FieldbookMeasureTPS measure;

			public MeasuredPoint (XPAD.FieldbookMeasureTPS fieldbookMeasure, bool reference = false)
			{
				isReference = reference;
				isValid = ResourceIds.GetInt(296141) != 0;
				measure = fieldbookMeasure;
			}
		}

		/// <summary>
		/// Used both as the data source (instrument, station context, datum, labels) and, cast to
		/// Activity, as the UI-thread dispatcher and dialog owner.
		/// </summary>
		XPAD.TPS.TPSStationSetup stationSetup;
		List<MeasuredPoint> measuredPoints;
		double prismHeight;
		bool twoFaces;
		/// <summary>
		/// Written by the cancel callback and read by the measuring loop and the search methods,
		/// which stop or return early when it is set.
		/// </summary>
		bool canceled;		
		/// <summary>
		/// Grows across points in AverageFaces and is only emptied by constructing a new instance;
		/// OnMeasurementCompleted shows it when non-empty.
		/// </summary>
		string toleranceErrors;
		/// <summary>
		/// Reused for every pair test in FitTwoPoints, which resets it before each use, so
		/// AccumulateResidual always sees the transform from the latest Execute.
		/// </summary>
		XPAD.TPS.ConformalAdj2D conformalAdjustment;
			
		public StationMeasurement (XPAD.TPS.TPSStationSetup setup, double height, bool useTwoFaces)
		{
			stationSetup = setup;			
			measuredPoints = new List<MeasuredPoint> ();
			prismHeight = height;
			twoFaces = useTwoFaces;
			canceled = ResourceIds.GetInt(296137) != 0;
			conformalAdjustment = new XPAD.TPS.ConformalAdj2D ();
			toleranceErrors = "";
		}

		/// <summary>
		/// Entry point: sets the instrument's ATR state, drops any measures already on the setup so
		/// the free-station result is built only from this session, then starts the dialog task
		/// from the UI thread.
		/// </summary>
		public void PrepareMeasurement ()
		{
			stationSetup.Instrument.SetATRState (ResourceIds.GetInt(295061) != 0);
			stationSetup.Measures.Clear ();
			((Activity)stationSetup).RunOnUiThread (StartWaitingTask);			
		}

		/// <summary>
		/// Cancel callback of the waiting task; it only sets the flag, so the loops notice it at
		/// their next check and an instrument call in progress still completes.
		/// </summary>
		void OnMeasurementCanceled ()
		{
			canceled = ResourceIds.GetInt(295065) != 0;
		}

		/// <summary>
		/// Main procedure of the waiting task. Each loop pass sets the search face, searches right
		/// for a prism, waits, takes a first reading to test for the start angle, then measures the
		/// target (on both faces when twoFaces is set) and stores a MeasuredPoint. When the loop
		/// ends without cancel and enough points were collected, the free-station computation gives
		/// the result.
		/// </summary>
		private bool RunMeasurement (WaitingDialogTaskUpdateMessage updateMessage, params Java.Lang.String[] args)
		{
			bool result = ResourceIds.GetInt(295069) != 0;
			try
			{
				double horizAngle = ResourceIds.GetDouble(295073);
				double vertAngle = ResourceIds.GetDouble(295081);
				double horizAngleFace1 = ResourceIds.GetDouble(295089);
				double vertAngleFace1 = ResourceIds.GetDouble(295097);
				double horizAngleFace2 = ResourceIds.GetDouble(295105);
				double vertAngleFace2 = ResourceIds.GetDouble(295113);
				double startAngle = ResourceIds.GetDouble(295121);		
				XDouble distance;
				distance = new XDouble ();
				XDouble distanceFace1;
				distanceFace1 = new XDouble ();
				XDouble distanceFace2;
				distanceFace2 = new XDouble ();
				XYZPoint position;
				// The first successful reading only records the start angle; IsBackAtStart is not
				// asked on it, so the loop cannot end on the target it began on.
				bool firstReading = (byte)ResourceIds.GetInt(295129) != 0;
				bool done = (byte)ResourceIds.GetInt(295133) != 0;
				bool isReference = ResourceIds.GetInt(295137) != 0;
				int pointCount = ResourceIds.GetInt(295141);
				stationSetup.Instrument.SetEDMMode ((TPSEDMMode)ResourceIds.GetInt(295145));
				// Ends when IsBackAtStart reports a known direction or on cancel; a failed face
				// change or prism search just repeats the pass, so the loop has no other exit.
				while (!done && !canceled)
				{
					if (canceled)
						break;			
					UpdateMessage (updateMessage, stationSetup.Labels[ResourceIds.GetInt(295149)]);
					if (SetFace (ResourceIds.GetInt(295153)))
					{
						UpdateMessage (updateMessage, stationSetup.Labels[ResourceIds.GetInt(295157)]);				
						if (!canceled)
						{
							if (stationSetup.Instrument.PowerSearchRight ())
							{							
								Thread.Sleep (ResourceIds.GetInt(295161));
								if (!canceled)
								{						
									// This reading decides termination only; the target's measure
									// comes from the second ReadTPSData call below.
									if (stationSetup.Instrument.ReadTPSData (ResourceIds.GetInt(295165) != 0, ResourceIds.GetInt(295169) != 0, out horizAngle, out vertAngle, out distance))
									{
										if (firstReading)
										{
											startAngle = horizAngle;
											firstReading = (byte)ResourceIds.GetInt(295173) != 0;
										}
										else
											done = IsBackAtStart (startAngle, horizAngle);
									}
									if (!canceled && !done)
									{							
										// The running count is only used in progress text and
										// passed to AverageFaces to label tolerance reports, not
										// as an index into measuredPoints.
										pointCount += ResourceIds.GetInt(295177);
										UpdateMessage (updateMessage, stationSetup.Labels[ResourceIds.GetInt(295189)] + StringTable.GetString2(3652) + pointCount.ToString () + StringTable.GetString2(435) + stationSetup.Labels[ResourceIds.GetInt(295209)]);
										if (!canceled)
										{
											if (stationSetup.Instrument.ReadTPSData (ResourceIds.GetInt(295213) != 0, ResourceIds.GetInt(295217) != 0, out horizAngle, out vertAngle, out distance))
											{
												isReference = ResourceIds.GetInt(295221) != 0;
												// The face-1 reading is kept aside before switching
												// faces; if SetFace fails, the single-face values
												// stay in horizAngle, vertAngle and distance and are
												// stored unaveraged.
												if (twoFaces)
												{
													UpdateMessage (updateMessage, stationSetup.Labels[ResourceIds.GetInt(295233)] + StringTable.GetString2(3652) + pointCount.ToString () + StringTable.GetString2(435) + stationSetup.Labels[ResourceIds.GetInt(295253)]);
													if (SetFace (ResourceIds.GetInt(295257))) {
														horizAngleFace1 = horizAngle;
														vertAngleFace1 = vertAngle;
														distanceFace1 = distance;
														UpdateMessage (updateMessage, stationSetup.Labels[ResourceIds.GetInt(295269)] + StringTable.GetString2(3652) + pointCount.ToString () + StringTable.GetString2(435) + stationSetup.Labels[ResourceIds.GetInt(295289)]);
														if (!canceled)
														{ 
															// AverageFaces overwrites horizAngle, vertAngle and
															// distance.Value with the averages and returns
															// whether the tolerances held; the comparison with a
															// looked-up value turns that into isReference.
															if (stationSetup.Instrument.ReadTPSData (ResourceIds.GetInt(295293) != 0, ResourceIds.GetInt(295297) != 0, out horizAngleFace2, out vertAngleFace2, out distanceFace2))
																isReference = (AverageFaces (pointCount, horizAngleFace1, vertAngleFace1, distanceFace1.Value, horizAngleFace2, vertAngleFace2, distanceFace2.Value, out horizAngle, out vertAngle, out distance.Value) ? 1 : 0) == ResourceIds.GetInt(295301);
														}
													}
												}
												
												// CreateMeasure returns null when ComputePoint
												// fails; such a target is dropped, yet pointCount
												// has already advanced, so later report numbers can
												// skip values.
												XPAD.FieldbookMeasureTPS measure = CreateMeasure (horizAngle, vertAngle, distance, out position);
												if (measure != null)
												{
													MeasuredPoint measuredPoint = new MeasuredPoint (measure, isReference);								
													measuredPoints.Add (measuredPoint);
												}										
											}								
										}
									}
								}
							}						
						}
					}
				}
				// ComputeFreeStation runs only when more than a looked-up count of points was
				// collected and no cancel was requested; otherwise result keeps its initial value.
				if (!canceled && measuredPoints.Count > ResourceIds.GetInt(295305))
					result = ComputeFreeStation (updateMessage);
			}
			catch
			{
			}		
			return result;
		}

		/// <summary>
		/// Progress text is applied through RunOnUiThread because the dialog's update delegate is
		/// invoked from the measuring procedure.
		/// </summary>
		void UpdateMessage (WaitingDialogTaskUpdateMessage updateMessage, string text)
		{
			((Activity)stationSetup).RunOnUiThread (() => updateMessage (text));
		}

		/// <summary>
		/// Returns true when the current horizontal angle matches the start angle within a
		/// looked-up tolerance, after the absolute difference is normalised with Maths.AdjustAngle.
		/// Failing that, it checks the angle against the stored measured points, which keeps the
		/// loop from measuring an already visited target again.
		/// </summary>
		bool IsBackAtStart (double startAngle, double angle)
		{
			double difference = Maths.AdjustAngle (Math.Abs (startAngle - angle), (AngleType)ResourceIds.GetInt(295309));
			bool sameAngle = Maths.SameValue (difference, ResourceIds.GetDouble(295313), ResourceIds.GetDouble(295321));
			if (!sameAngle)
			{			
				if (measuredPoints.Count > ResourceIds.GetInt(295329)) {
					for (int i = ResourceIds.GetInt(295333); i < measuredPoints.Count; i += ResourceIds.GetInt(295357))
					{
						difference = Maths.AdjustAngle (Math.Abs (angle - measuredPoints[i].measure.HorizAngle), (AngleType)ResourceIds.GetInt(295337));
						sameAngle = Maths.SameValue (difference, ResourceIds.GetDouble(295341), ResourceIds.GetDouble(295349));
						if (sameAngle)
							break;
					}
				}
			}
			
			return sameAngle;
		}

		/// <summary>
		/// Completion callback of the waiting task; nothing is shown unless the incoming flag is
		/// true. On the UI thread the free-station result is applied again and its return value
		/// replaces the flag. The accumulated tolerance report takes precedence over the failure
		/// message.
		/// </summary>
		void OnMeasurementCompleted (bool showSuccess)
		{		
			if (showSuccess)
			{
				((Activity)stationSetup).RunOnUiThread (() => {					
					showSuccess = stationSetup.ApplyFreeStationResult (ResourceIds.GetInt(352519) != 0, ResourceIds.GetInt(352523) != 0);
					if (this.toleranceErrors.Length > ResourceIds.GetInt(352527))
						MIRITIA.Messages.MessageWarningOK (stationSetup, stationSetup.Labels[ResourceIds.GetInt(352531)], stationSetup.Labels[ResourceIds.GetInt(352535)] + Common.CRCR + this.toleranceErrors);
					else if (!showSuccess)
						MIRITIA.Messages.MessageWarningOK (stationSetup, stationSetup.Labels[ResourceIds.GetInt(352539)], stationSetup.Labels[ResourceIds.GetInt(352543)] + Common.CR + stationSetup.Labels[ResourceIds.GetInt(352547)]);
				});			
			}
		}

		/// <summary>
		/// Returns false at once on cancel or without an instrument. When the instrument is on a
		/// different face it retries ChangeFace up to a looked-up number of times, each time
		/// waiting, taking a reading and rechecking the current face.
		/// </summary>
		bool SetFace (int face)
		{
			if (canceled || (stationSetup.Instrument == null))
				return ResourceIds.GetInt(295361) != 0;		
			bool faceReached = ResourceIds.GetInt(295365) != 0;	
			// needsChange is derived by comparing "current face equals requested" (as 1 or 0) with
			// a looked-up value.
			bool needsChange = (stationSetup.Instrument.GetCurrentFace () == face ? 1 : 0) == ResourceIds.GetInt(295369);
			if (needsChange)
			{
				for (int i = ResourceIds.GetInt(295373); !faceReached && i < ResourceIds.GetInt(295397); i += ResourceIds.GetInt(295393))
				{					
					if (canceled)
					{
						faceReached = ResourceIds.GetInt(295377) != 0;
						break;
					}
					else
					{
						if (stationSetup.Instrument.ChangeFace ())
						{
							Thread.Sleep (ResourceIds.GetInt(295381));
							double horizAngle, vertAngle;
							XDouble distance;
							// The values of this reading are discarded; only GetCurrentFace
							// afterwards decides whether the requested face was reached.
							stationSetup.Instrument.ReadTPSData (ResourceIds.GetInt(295385) != 0, ResourceIds.GetInt(295389) != 0, out horizAngle, out vertAngle, out distance);				
							faceReached = stationSetup.Instrument.GetCurrentFace () == face;			
						}
					}
				}
			}
			else
				faceReached = ResourceIds.GetInt(295401) != 0;
			return faceReached;
		}
				
		/// <summary>
		/// Combines a face-1 and face-2 reading of the same target into one set of values. The
		/// face-2 horizontal angle is shifted by a looked-up offset and the face-2 vertical angle
		/// is reflected about a looked-up value, both normalised, and then each pair is averaged;
		/// distances are averaged directly. Any difference above the survey tolerances is appended
		/// to toleranceErrors under the point number, and the return value reports whether that
		/// happened.
		/// </summary>
		bool AverageFaces (int pointNumber, double horizFace1, double vertFace1, double distFace1, double horizFace2, double vertFace2, double distFace2, out double horizAngle, out double vertAngle, out double distance)
		{		
			horizFace2 = Maths.AdjustAngle (horizFace2 + ResourceIds.GetDouble(295405), (AngleType)ResourceIds.GetInt(295413));
			// When the two horizontal values are further apart than a threshold, a looked-up
			// amount is subtracted from one of them before averaging; face 1 is tested first, so
			// face 2 is only reduced when face 1 is below its limit.
			if (Math.Abs (horizFace1 - horizFace2) > ResourceIds.GetDouble(295417))
			{
				if (horizFace1 > ResourceIds.GetDouble(295425))
					horizFace1 -= ResourceIds.GetDouble(295433);
				else if (horizFace2 > ResourceIds.GetDouble(295441))
					horizFace2 -= ResourceIds.GetDouble(295449);
			}
			horizAngle = Maths.AdjustAngle ((horizFace1 + horizFace2) / ResourceIds.GetDouble(295457), (AngleType)ResourceIds.GetInt(295465));
			// The horizontal spread is normalised with AdjustAngle, whereas vertDifference below
			// is a plain absolute difference of the adjusted values.
			double horizDifference = Maths.AdjustAngle (Math.Abs (horizFace2 - horizFace1), (AngleType)ResourceIds.GetInt(295469));		
			vertFace2 = Maths.AdjustAngle (ResourceIds.GetDouble(295473) - vertFace2, (AngleType)ResourceIds.GetInt(295481));
			if (Math.Abs (vertFace1 - vertFace2) > ResourceIds.GetDouble(295485))
			{
				if (vertFace1 > ResourceIds.GetDouble(295493))
					vertFace1 -= ResourceIds.GetDouble(295501);
				else if (vertFace2 > ResourceIds.GetDouble(295509))
					vertFace2 -= ResourceIds.GetDouble(295517);
			}
			
			vertAngle = Maths.AdjustAngle ((vertFace1 + vertFace2) / ResourceIds.GetDouble(295525), (AngleType)ResourceIds.GetInt(295533));
			double vertDifference = Math.Abs (vertFace1 - vertFace2);
			// distance is an out parameter here; the caller passes distance.Value of its XDouble.
			distance = (distFace1 + distFace2) / ResourceIds.GetDouble(295537);
			double distDifference = Math.Abs (distFace1 - distFace2);
			string toleranceMessage = "";
			if (horizDifference > stationSetup.StationContext.SurveyConfig.TPSHATolerance)
				toleranceMessage += stationSetup.Labels[ResourceIds.GetInt(295557)] + StringTable.GetString2(435) + stationSetup.StationContext.Formatter.FormatHorizAngle(horizDifference) + Common.CR;
			if (vertDifference > stationSetup.StationContext.SurveyConfig.TPSVATolerance)
				toleranceMessage += stationSetup.Labels[ResourceIds.GetInt(295585)] + StringTable.GetString2(435) + stationSetup.StationContext.Formatter.FormatVerticalAngle(vertDifference) + Common.CR;
			if (distDifference > stationSetup.StationContext.SurveyConfig.TPSSDTolerance)
				toleranceMessage += stationSetup.Labels[ResourceIds.GetInt(295613)] + StringTable.GetString2(435) + stationSetup.StationContext.Formatter.FormatDistance(distDifference) + Common.CR;
			// Only when at least one tolerance failed does the point get a block in
			// toleranceErrors: a header with the point number, a label line, then the failed
			// items, each ending with Common.CR.
			if (toleranceMessage.Length > ResourceIds.GetInt(295629))
			{
				toleranceErrors = toleranceErrors + stationSetup.Labels[ResourceIds.GetInt(295645)] + StringTable.GetString2(3652) + pointNumber.ToString () + Common.CR;
				toleranceErrors = toleranceErrors + stationSetup.Labels[ResourceIds.GetInt(295661)] + Common.CR;
				toleranceErrors = toleranceErrors + toleranceMessage + Common.CR;
				return ResourceIds.GetInt(295665) != 0;
			}
			return ResourceIds.GetInt(295669) != 0;
		}

		/// <summary>
		/// Replaces the setup's fixed targets with the horizontal angle of each valid point. With a
		/// slope distance present, the reduced distance comes from
		/// TraverseCalculator.ComputeOffsetDistance; otherwise a looked-up placeholder distance is
		/// added.
		/// </summary>
		public void ApplyFixedTargets (TPSSetup setup)
		{
			setup.ClearFixedTargets ();
			double distance;
			foreach (MeasuredPoint point in measuredPoints)		
				if (point.isValid)	
				{
					if (point.measure.SlopeDist.IsValue)
					{
						distance = TraverseCalculator.ComputeOffsetDistance (point.measure.SlopeDist.Value, point.measure.VertAngle, ResourceIds.GetInt(295673) != 0, default (XDouble), default (XDouble), default (XDouble));
						setup.AddFixedTargets (point.measure.HorizAngle, new XDouble (distance, ResourceIds.GetInt(295677) != 0));
					}
					else
						setup.AddFixedTargets (point.measure.HorizAngle, new XDouble (ResourceIds.GetDouble(295681), ResourceIds.GetInt(295689) != 0));
				}
		}

		/// <summary>
		/// Chooses three-point matching when both the measured list and the datum list reach a
		/// looked-up size, else two-point matching. It tries ordered combinations of distinct
		/// measured indices against ordered combinations of distinct datum indices and keeps the
		/// lowest error. Below the acceptance threshold it names the matched measures and applies
		/// the free-station result from all measures, then rebuilds the setup's measures from valid
		/// points only.
		/// </summary>
		bool ComputeFreeStation (WaitingDialogTaskUpdateMessage updateMessage)
		{		
			if (canceled)
				return ResourceIds.GetInt(295693) != 0;
			bool result = ResourceIds.GetInt(295697) != 0;		
			double bestError = ResourceIds.GetDouble(295701);
			// The smaller of the two list sizes decides the mode, so having many measured points
			// does not allow triples when the datum has too few points.
			int pointCount = Math.Min (measuredPoints.Count, stationSetup.StationContext.Datum.DatumPoints.Count);
			int[] bestIndices;
			// bestIndices holds the measured indices in its first half and the matching datum
			// indices in its second half, which is why the array size follows the chosen mode.
			if (pointCount >= ResourceIds.GetInt(295709))
				bestIndices = new int[ResourceIds.GetInt(295713)];
			else
				bestIndices = new int[ResourceIds.GetInt(295717)];
			UpdateMessage (updateMessage, stationSetup.Labels[ResourceIds.GetInt(295721)]);
			for (int i = ResourceIds.GetInt(295725); i < measuredPoints.Count; i += ResourceIds.GetInt(295753))
				for (int j = ResourceIds.GetInt(295729); j < measuredPoints.Count; j += ResourceIds.GetInt(295749))
					if (pointCount >= ResourceIds.GetInt(295733))
						for (int k = ResourceIds.GetInt(295737); k < measuredPoints.Count; k += ResourceIds.GetInt(295741))
						{					
							// Index order matters: the same three points in another order produce
							// a different pairing with datum points, so each ordering is searched.
							if (j != i && k != j && k != i)
								SearchDatumCombinations (i, j, k, ref bestError, ref bestIndices);						
						}
					else
					{
						if (j != i)
							SearchDatumCombinations (i, j, ResourceIds.GetInt(295745), ref bestError, ref bestIndices);
					}		
			if (!canceled)
			{						
				if (bestError < ResourceIds.GetDouble(295757)) {	
					// Index n of the first half is paired with n + half of the second half: a
					// measured index and the datum index it was matched to.
					for (int half = bestIndices.Length / ResourceIds.GetInt(295765), n = ResourceIds.GetInt(295769); n < half; n += ResourceIds.GetInt(295777))
					{
						int measuredIndex = bestIndices[n];
						int datumIndex = bestIndices[n + half];					
						measuredPoints[measuredIndex].isValid = ResourceIds.GetInt(295773) != 0;
						// The datum DataFlags value is copied into PointID only when the datum
						// point is not an external reference; name and description are copied in
						// both cases.
						if (!((TTopoPoint)stationSetup.StationContext.Datum.DatumPoints[datumIndex]).ExternalReferencePoint)
							measuredPoints[measuredIndex].measure.PointID = ((TTopoPoint)stationSetup.StationContext.Datum.DatumPoints[datumIndex]).DataFlags;
						measuredPoints[measuredIndex].measure.PointName = ((TTopoPoint)stationSetup.StationContext.Datum.DatumPoints[datumIndex]).PointName;
						measuredPoints[measuredIndex].measure.PointDesc = ((TTopoPoint)stationSetup.StationContext.Datum.DatumPoints[datumIndex]).PointDesc;
					}										
					// All measures, matched or not, are put on the setup with FreeStationUse flags
					// chosen by isReference, so ApplyFreeStationResult works from the whole set.
					for (int i = ResourceIds.GetInt(295781); i < measuredPoints.Count; i += ResourceIds.GetInt(295801))
					{
						if (measuredPoints[i].isReference)
						{
							measuredPoints[i].measure.FreeStationUseH = ResourceIds.GetInt(295785) != 0;
							measuredPoints[i].measure.FreeStationUseV = ResourceIds.GetInt(295789) != 0;
						}
						else
						{
							measuredPoints[i].measure.FreeStationUseH = ResourceIds.GetInt(295793) != 0;
							measuredPoints[i].measure.FreeStationUseV = ResourceIds.GetInt(295797) != 0;
						}
						stationSetup.Measures.Add (measuredPoints[i].measure);
					}					
					if (!canceled)
						stationSetup.ApplyFreeStationResult (ResourceIds.GetInt(295805) != 0, ResourceIds.GetInt(295809) != 0);
					// Cleared after the result is applied so the list can be rebuilt below with
					// valid measures only.
					stationSetup.Measures.Clear ();
					for (int i = ResourceIds.GetInt(295813); i < measuredPoints.Count; i += ResourceIds.GetInt(295821))
					{	
						if (canceled)
							break;
						if (!measuredPoints[i].isValid)
						{
							// Only unmatched measures whose PointID is zero are snapped; the
							// position is recomputed from the adjusted StationPoint and
							// AzimuthCorrection, which ApplyFreeStationResult has just updated.
							if (measuredPoints[i].measure.PointID == 0)
							{
								XYZPoint position, auxPoint1, auxPoint2;
								if (ComputePoint (stationSetup.StationPoint, stationSetup.AzimuthCorrection, measuredPoints[i].measure.HorizAngle, measuredPoints[i].measure.VertAngle, measuredPoints[i].measure.SlopeDist, out position, out auxPoint1, out auxPoint2))
								{										
									TTopoPoint nearestPoint = FindNearestDatumPoint (position);
									if (nearestPoint != null)
									{
										measuredPoints[i].isValid = ResourceIds.GetInt(295817) != 0;
										measuredPoints[i].measure.PointID = nearestPoint.DataFlags;
										measuredPoints[i].measure.PointName = nearestPoint.PointName;											
										measuredPoints[i].measure.PointDesc = nearestPoint.PointDesc;
									}
								}
							}
						}
						if (measuredPoints[i].isValid)
							stationSetup.Measures.Add (measuredPoints[i].measure);
					}
					// Result reports success unless cancel was requested during the rebuild; a
					// bestError at or above the threshold leaves the initial value.
					result = (canceled ? 1 : 0) == ResourceIds.GetInt(295825);
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the datum point closest in 2D to the position, considering only points within a
		/// looked-up maximum distance; returns null when none qualifies.
		/// </summary>
		TTopoPoint FindNearestDatumPoint (XYZPoint position)
		{
			TTopoPoint nearestPoint = null, datumPoint;
			double minDistance = ResourceIds.GetDouble(295829);
			for (int i = ResourceIds.GetInt(295837); i < stationSetup.StationContext.Datum.DatumPoints.Count; i += ResourceIds.GetInt(295849))
			{
				datumPoint = (TTopoPoint)stationSetup.StationContext.Datum.DatumPoints[i];
				double distance = Maths.Distance2D (position, datumPoint.PointPosition);
				if (distance < minDistance)
				{
					if (distance <= ResourceIds.GetDouble(295841)) {
						minDistance = distance;
						nearestPoint = datumPoint;
					}
				}
			}		
			return nearestPoint;
		}

		/// <summary>
		/// measured3 picks the mode: at or above a threshold it tries each ordered triple of
		/// distinct datum indices, otherwise each ordered pair, passing the running best error and
		/// indices along by reference.
		/// </summary>
		void SearchDatumCombinations (int measured1, int measured2, int measured3, ref double bestError, ref int[] bestIndices)
		{
			for (int i = ResourceIds.GetInt(295853); i < stationSetup.StationContext.Datum.DatumPoints.Count; i += ResourceIds.GetInt(295877))
				for (int j = ResourceIds.GetInt(295857); j < stationSetup.StationContext.Datum.DatumPoints.Count; j += ResourceIds.GetInt(295873))
					if (measured3 >= ResourceIds.GetInt(295861))
						for (int k = ResourceIds.GetInt(295865); k < stationSetup.StationContext.Datum.DatumPoints.Count; k += ResourceIds.GetInt(295869))
						{
							if (j != i && k != j && k != i)
								TryThreePointMatch (measured1, measured2, measured3, i, j, k, ref bestError, ref bestIndices);							
						}
					else
					{
						if (j != i)
							TryTwoPointMatch (measured1, measured2, i, j, ref bestError, ref bestIndices);
					}			
		}

		/// <summary>
		/// Stores the four indices only when FitTwoPoints succeeds and beats the current best, so
		/// bestError only decreases during one search.
		/// </summary>
		private void TryTwoPointMatch (int measured1, int measured2, int datum1, int datum2, ref double bestError, ref int[] bestIndices)
		{
			if (canceled)
				return;
			XYZPoint measuredPos1 = measuredPoints[measured1].measure.PointPos;
			XYZPoint measuredPos2 = measuredPoints[measured2].measure.PointPos;
			XYZPoint datumPos1 = ((TTopoPoint)stationSetup.StationContext.Datum.DatumPoints[datum1]).PointPosition;
			XYZPoint datumPos2 = ((TTopoPoint)stationSetup.StationContext.Datum.DatumPoints[datum2]).PointPosition;
			double error;
			if (FitTwoPoints (measuredPos1, measuredPos2, datumPos1, datumPos2, out error) && error < bestError)
			{
				bestError = error;
				bestIndices[ResourceIds.GetInt(295881)] = measured1;
				bestIndices[ResourceIds.GetInt(295885)] = measured2;
				bestIndices[ResourceIds.GetInt(295889)] = datum1;
				bestIndices[ResourceIds.GetInt(295893)] = datum2;
			}
		}

		/// <summary>
		/// Fits a conformal adjustment, with RigidBody set from a lookup, that maps the two datum
		/// positions onto the two measured positions. It then transforms each datum position and
		/// sums the absolute X and Y residuals against the measured ones; those sums are divided by
		/// looked-up counts and averaged into error. It returns false on cancel or when Execute
		/// fails.
		/// </summary>
		bool FitTwoPoints (XYZPoint measuredPos1, XYZPoint measuredPos2, XYZPoint datumPos1, XYZPoint datumPos2, out double error)
		{		
			error = ResourceIds.GetDouble(295897);
			if (canceled)
				return ResourceIds.GetInt(295905) != 0;
			bool result = ResourceIds.GetInt(295909) != 0;
			conformalAdjustment.RigidBody = ResourceIds.GetInt(295913) != 0;
			conformalAdjustment.Reset ();
			conformalAdjustment.AddControlPoint (ResourceIds.GetInt(295917), datumPos1.X, datumPos1.Y, measuredPos1.X, measuredPos1.Y);
			conformalAdjustment.AddControlPoint (ResourceIds.GetInt(295921), datumPos2.X, datumPos2.Y, measuredPos2.X, measuredPos2.Y);
			double residualX = ResourceIds.GetDouble(295925), residualY = ResourceIds.GetDouble(295933);
			if (conformalAdjustment.Execute (ResourceIds.GetInt(295941) != 0))
			{
				AccumulateResidual (measuredPos1, datumPos1, ref residualX, ref residualY);
				AccumulateResidual (measuredPos2, datumPos2, ref residualX, ref residualY);
				residualX /= ResourceIds.GetDouble(295945);
				residualY /= ResourceIds.GetDouble(295953);
				error = (residualX + residualY) / ResourceIds.GetDouble(295961);
				result = ResourceIds.GetInt(295969) != 0;
			}
			return result;
		}

		void TryThreePointMatch (int measured1, int measured2, int measured3, int datum1, int datum2, int datum3, ref double bestError, ref int[] bestIndices)
		{
			if (canceled)
				return;
			XYZPoint measuredPos1 = measuredPoints[measured1].measure.PointPos;
			XYZPoint measuredPos2 = measuredPoints[measured2].measure.PointPos;
			XYZPoint measuredPos3 = measuredPoints[measured3].measure.PointPos;
			XYZPoint datumPos1 = ((TTopoPoint)stationSetup.StationContext.Datum.DatumPoints[datum1]).PointPosition;
			XYZPoint datumPos2 = ((TTopoPoint)stationSetup.StationContext.Datum.DatumPoints[datum2]).PointPosition;
			XYZPoint datumPos3 = ((TTopoPoint)stationSetup.StationContext.Datum.DatumPoints[datum3]).PointPosition;
			double error;
			if (FitThreePoints (measuredPos1, measuredPos2, measuredPos3, datumPos1, datumPos2, datumPos3, out error))
			{
				if (error < bestError)
				{
					bestError = error;
					bestIndices[ResourceIds.GetInt(295973)] = measured1;
					bestIndices[ResourceIds.GetInt(295977)] = measured2;
					bestIndices[ResourceIds.GetInt(295981)] = measured3;
					bestIndices[ResourceIds.GetInt(295985)] = datum1;
					bestIndices[ResourceIds.GetInt(295989)] = datum2;
					bestIndices[ResourceIds.GetInt(295993)] = datum3;
				}
			}
		}

		/// <summary>
		/// Matches triangles by side lengths only: each of the three measured 2D distances must
		/// equal the corresponding datum distance within a looked-up tolerance. Error is the sum of
		/// the three absolute differences divided by a looked-up count. Mirrored triangles have the
		/// same side lengths, so side lengths alone do not tell them apart.
		/// </summary>
		bool FitThreePoints (XYZPoint measuredPos1, XYZPoint measuredPos2, XYZPoint measuredPos3, XYZPoint datumPos1, XYZPoint datumPos2, XYZPoint datumPos3, out double error)
		{		
			error = ResourceIds.GetDouble(295997);
			if (canceled)
				return ResourceIds.GetInt(296005) != 0;				
			double measured12 = Maths.Distance2D (measuredPos1, measuredPos2);
			double measured23 = Maths.Distance2D (measuredPos2, measuredPos3);
			double measured31 = Maths.Distance2D (measuredPos3, measuredPos1);
			double datum12 = Maths.Distance2D (datumPos1, datumPos2);
			double datum23 = Maths.Distance2D (datumPos2, datumPos3);
			double datum31 = Maths.Distance2D (datumPos3, datumPos1);		
			if (Maths.SameValue (measured12, datum12, ResourceIds.GetDouble(296009)))
			{
				if (Maths.SameValue (measured23, datum23, ResourceIds.GetDouble(296017)))
				{
					if (Maths.SameValue (measured31, datum31, ResourceIds.GetDouble(296025))) {	
						double difference12 = Math.Abs (measured12 - datum12), difference23 = Math.Abs (measured23 - datum23), difference31 = Math.Abs (measured31 - datum31);
						error = (difference12 + difference23 + difference31) / ResourceIds.GetDouble(296033);	
						return ResourceIds.GetInt(296041) != 0;
					}
				}
			}
			return ResourceIds.GetInt(296045) != 0;
		}

		/// <summary>
		/// Must run after conformalAdjustment.Execute, since CalculatePoint uses the transform from
		/// the last execution; the source is transformed and compared with the target.
		/// </summary>
		void AccumulateResidual (XYZPoint target, XYZPoint source, ref double residualX, ref double residualY)
		{
			double x = source.X, y = source.Y;
			conformalAdjustment.CalculatePoint (ref x, ref y);
			residualX += Math.Abs (x - target.X);
			residualY += Math.Abs (y - target.Y);
		}

		/// <summary>
		/// Converts one set of angle and distance values into a position, plus two auxiliary
		/// points, through TraverseCalculator.ComputeCurvePoint, using the station height, the
		/// prism height given to the constructor, the survey's average elevation and scale factor,
		/// and the instrument's refraction setting.
		/// </summary>
		bool ComputePoint (XYZPoint stationPosition, double correctionAngle, double horizAngle, double vertAngle, XDouble distance, out XYZPoint position, out XYZPoint auxPoint1, out XYZPoint auxPoint2)
		{		
			double param1 = ResourceIds.GetDouble(296049), param2 = ResourceIds.GetDouble(296057), param3 = ResourceIds.GetDouble(296065), param4 = ResourceIds.GetDouble(296073), param5 = ResourceIds.GetDouble(296081);		
			return TraverseCalculator.ComputeCurvePoint ((TPSCalcMode)ResourceIds.GetInt(296089), stationPosition, stationSetup.StationContext.Station.InstrumHeight, prismHeight, horizAngle, correctionAngle, vertAngle, distance.Value, param1, param2, param3, param4, param5, ResourceIds.GetInt(296093) != 0, stationSetup.StationContext.SurveyConfig.AverageElevation, stationSetup.StationContext.SurveyConfig.ScaleFactor, stationSetup.Instrument.TPSProfile.TPSSettings.RefractionSfericity, out position, out auxPoint1, out auxPoint2);
		}

		/// <summary>
		/// Builds a fieldbook measure from the current station setup and instrument profile;
		/// returns null when ComputePoint fails, and position is then whatever ComputePoint left in
		/// it.
		/// </summary>
		XPAD.FieldbookMeasureTPS CreateMeasure (double horizAngle, double vertAngle, XDouble distance, out XYZPoint position)
		{
			XYZPoint auxPoint1, auxPoint2;
			if (ComputePoint (stationSetup.StationContext.Station.StationPos, stationSetup.StationContext.Station.CorrectionAngle, horizAngle, vertAngle, distance, out position, out auxPoint1, out auxPoint2))
			{
				XPAD.FieldbookMeasureTPS measure = new XPAD.FieldbookMeasureTPS ();
				measure.LayerIndex = stationSetup.StationContext.CadConfig.LayerMeasures;
				measure.AzimutCorr = stationSetup.StationContext.Station.CorrectionAngle;
				measure.Refraction = stationSetup.Instrument.TPSProfile.TPSSettings.RefractionSfericity;
				measure.HorizAngle = horizAngle;
				measure.VertAngle = vertAngle;
				measure.SlopeDist = distance;
				measure.InstrumentHeight = stationSetup.StationContext.Station.InstrumHeight;
				measure.StationID = stationSetup.StationContext.Station.StationID;
				measure.StationName = stationSetup.StationContext.Station.StationName;
				measure.StationPos = stationSetup.StationContext.Station.StationPos;
				measure.PointName = StringTable.GetString2(1599);
				measure.PointCode = StringTable.GetString2(1599);
				measure.PointDesc = StringTable.GetString2(1599);
				measure.PointPos = position;
				// PointID starts from a looked-up value; ComputeFreeStation later overwrites it
				// for matched points and snaps only measures whose PointID is still zero.
				measure.PointID = (uint)ResourceIds.GetInt(296097);
				measure.PrismHeight = (float)prismHeight;
				measure.PointAux1 = auxPoint1;
				measure.PointAux2 = auxPoint2;
				measure.ReflectorType = stationSetup.Instrument.TPSProfile.TPSSettings.ReflectorType;
				measure.MeasureMode = (XPAD.TPSMeasureMode)ResourceIds.GetInt(296101);
				measure.TPSModelID = (short)((InstrumentProfile)stationSetup.Instrument.TPSProfile).IDInstrument;
				measure.TargetModelID = (short)(int)TPSUtilities.GetPrismType (stationSetup.Instrument.TPSProfile);
				measure.PrismConstant = TPSUtilities.TargetConstant (stationSetup.Instrument);
				measure.PrismAimMode = TPSUtilities.PrismAimMode (stationSetup.Instrument);
				measure.PPM = TraverseCalculator.ComputeGradeTerm (ResourceIds.GetInt(296105) != 0, stationSetup.Instrument.TPSProfile.TPSSettings.RefractionSfericity, stationSetup.StationContext.SurveyConfig.AverageElevation, stationSetup.StationContext.SurveyConfig.ScaleFactor);
				return measure;
			}
			return null;
		}

		/// <summary>
		/// Creates the waiting dialog with a padded title and message and registers RunMeasurement,
		/// OnMeasurementCompleted and OnMeasurementCanceled as its main, completion and cancel
		/// procedures, then executes it as an Android AsyncTask.
		/// </summary>
		void StartWaitingTask ()
		{		
			string padding = StringTable.GetString2(435);
			// Pads the title suffix to a looked-up width with a looked-up character, so the title
			// text has a fixed minimum length.
			padding = padding.PadRight (ResourceIds.GetInt(296109), (char)ResourceIds.GetInt(296113));
			WaitingDialogTask waitingTask = new WaitingDialogTask (stationSetup, stationSetup.Labels[ResourceIds.GetInt(296117)] + padding, stationSetup.Labels[ResourceIds.GetInt(296121)], ResourceIds.GetInt(296125) != 0, new WaitingDialogTaskMainProc (RunMeasurement), new ProgressDialogTaskCompleteProc (OnMeasurementCompleted), new WaitingDialogTaskCanceled (OnMeasurementCanceled));			
			Android.OS.AsyncTask asyncTask = ((Android.OS.AsyncTask)waitingTask).Execute (new Java.Lang.Object[] { StringTable.GetString2(1599) });		
		}
	}
}
