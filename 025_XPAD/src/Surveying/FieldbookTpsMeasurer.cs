/*
 * Runs a target-finding round with a total station, on a waiting-dialog task: the instrument
 * power-searches to the right repeatedly, and each new horizontal angle it finds is recorded. The
 * round ends when a reading comes back to the first angle or to an already stored one.
 * BeginMeasuring hops to the UI thread, StartMeasuringTask builds the dialog task, MeasureProc
 * drives the instrument, and OnTaskCompleted turns the recorded angles into the invoker's fixed
 * targets and saves them. The task and its callbacks share the point list and the canceled and
 * error flags, and progress text always reaches the dialog through RunOnUiThread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FieldbookMeasureTPS = XPAD.FieldbookMeasureTPS;

namespace Surveying
{
	internal class FieldbookTpsMeasurer
	{
		// Constructors
		public FieldbookTpsMeasurer(Android.App.Activity activity, CommandLineInvoker invoker, MIRITIA.Instruments.TPS.TPSInstrument instrument) {
			this.activity = activity;
			this.invoker = invoker;
			this.instrument = instrument;
			this.measuredPoints = new System.Collections.Generic.List<MeasuredPoint>();
			// Initial flag values and the label table come from resource lookups, and every
			// user-visible text below is an index into labels.
			this.isCanceled = ResourceIds.GetInt(229291) != 0;
			this.hasError = ResourceIds.GetInt(229295) != 0;
			this.labels = MIRITIA.LanguageManager.LoadStrings(ResourceIds.GetInt(229299));
		}
		// Methods
		public void BeginMeasuring() {

			// StartMeasuringTask creates a dialog, so it is posted to the activity's UI thread
			// instead of being called directly.
			this.activity.RunOnUiThread(new Action(this.StartMeasuringTask));
		}

		/// <summary>
		/// Only sets the flag, and MeasureProc and EnsureFace poll it between instrument steps, so
		/// a running search or face change completes before the loop stops.
		/// </summary>
		private void OnTaskCanceled() {
			this.isCanceled = ResourceIds.GetInt(228979) != 0;
		}

		/// <summary>
		/// Each pass puts the instrument on the required face, searches right, waits and reads the
		/// angles. The first reading only records firstAngle, and later readings are checked by
		/// IsRoundClosed before being stored. Any failed step sets hasError and breaks the loop,
		/// and the result changes only when the round ended uncanceled, error-free and with enough
		/// points.
		/// </summary>
		private bool MeasureProc(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage updateMessage, params Java.Lang.String[] args) {
			bool result = ResourceIds.GetInt(228983) != 0;
			try
			{
				// Existing targets are dropped from the in-memory config before searching, and
				// they are saved again only by OnTaskCompleted on success.
				this.invoker.TpsConfig.ClearFixedTargets();
				double horizAngle = ResourceIds.GetDouble(228987);
				double vertAngle = ResourceIds.GetDouble(228995);
				double firstAngle = ResourceIds.GetDouble(229003);
				MIRITIA.Core.XDouble slopeDistance = default(MIRITIA.Core.XDouble);
				bool isFirst = (byte)ResourceIds.GetInt(229011) != 0;
				bool roundClosed = (byte)ResourceIds.GetInt(229015) != 0;
				bool isSkipped = ResourceIds.GetInt(229019) != 0;
				int searchTime = ResourceIds.GetInt(229023);
				this.PostUpdate(updateMessage, this.labels[ResourceIds.GetInt(229027)]);
				while (!roundClosed && !this.isCanceled)
				{
					if (this.EnsureFace(ResourceIds.GetInt(229031)))
					{
						this.PostUpdate(updateMessage, this.labels[ResourceIds.GetInt(229035)]);
						if (this.instrument.PowerSearchRight())
						{
							System.Threading.Thread.Sleep(ResourceIds.GetInt(229039));
							// searchTime grows by a fixed step per search and is only shown in the
							// progress text, not timed.
							searchTime += ResourceIds.GetInt(229043);
							string[] parts = new string[ResourceIds.GetInt(229047)];
							parts[ResourceIds.GetInt(229051)] = this.labels[ResourceIds.GetInt(229055)];
							parts[ResourceIds.GetInt(229059)] = StringTable.GetString2(3652);
							parts[ResourceIds.GetInt(229063)] = searchTime.ToString();
							parts[ResourceIds.GetInt(229067)] = StringTable.GetString2(435);
							parts[ResourceIds.GetInt(229071)] = this.labels[ResourceIds.GetInt(229075)];
							this.PostUpdate(updateMessage, string.Concat(parts));
							if (!this.isCanceled)
							{
								if (this.instrument.ReadTPSData(ResourceIds.GetInt(229079) != 0, ResourceIds.GetInt(229083) != 0, out horizAngle, out vertAngle, out slopeDistance))
								{
									if (isFirst)
									{
										firstAngle = horizAngle;
										isFirst = (byte)ResourceIds.GetInt(229087) != 0;
									}
									else
									{
										roundClosed = this.IsRoundClosed(firstAngle, horizAngle);
									}
									if (roundClosed)
									{
										// The continue re-tests the loop condition, which now
										// exits, so the closing reading is never stored as a
										// point.
										continue;
									}
									this.measuredPoints.Add(new MeasuredPoint(this.CreateMeasure(horizAngle), isSkipped));
									continue;
								}
							}
							// Reached when the task was canceled after the search or when
							// ReadTPSData failed.
							this.hasError = ResourceIds.GetInt(229091) != 0;
						}
						else
						{
							this.hasError = ResourceIds.GetInt(229095) != 0;
						}
					}
					else
					{
						this.hasError = ResourceIds.GetInt(229099) != 0;
					}
					if (this.hasError)
					{
						break;
					}
				}
				if (!this.isCanceled && !this.hasError && this.measuredPoints.Count > ResourceIds.GetInt(229103))
				{
					result = ResourceIds.GetInt(229107) != 0;
				}
			}
			catch
			{
				this.hasError = true;
			}
			return result;
		}

		private void PostUpdate(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage updateMessage, string text)
		{
			// A new updater per call holds this call's text and delegate until the UI thread runs
			// it.
			UiMessageUpdater updater = new UiMessageUpdater();
			updater.UpdateMessage = updateMessage;
			updater.Text = text;
			this.activity.RunOnUiThread(new Action(updater.RunUpdate));
		}

		/// <summary>
		/// Closure is tested first against the round's first angle, then, once enough points exist,
		/// against each stored point's angle. Differences are normalized by AdjustAngle and
		/// compared with a tolerance via SameValue, and the scan stops at the first match.
		/// </summary>
		private bool IsRoundClosed(double firstAngle, double angle) {
			double difference = MIRITIA.Core.Maths.AdjustAngle(Math.Abs(firstAngle - angle), (MIRITIA.Core.AngleType)ResourceIds.GetInt(229111));
			bool closed = MIRITIA.Core.Maths.SameValue(difference, ResourceIds.GetDouble(229115), ResourceIds.GetDouble(229123));
			if (!closed)
			{
				if (this.measuredPoints.Count > ResourceIds.GetInt(229131))
				{
					for (int index = ResourceIds.GetInt(229135); index < this.measuredPoints.Count; index += ResourceIds.GetInt(229159))
					{
						difference = MIRITIA.Core.Maths.AdjustAngle(Math.Abs(angle - this.measuredPoints[index].Measurement.HorizAngle), (MIRITIA.Core.AngleType)ResourceIds.GetInt(229139));
						closed = MIRITIA.Core.Maths.SameValue(difference, ResourceIds.GetDouble(229143), ResourceIds.GetDouble(229151));
						if (closed)
						{
							break;
						}
					}
				}
			}
			return closed;
		}

		private void OnTaskCompleted(bool success)
		{
			// On success the config's fixed targets become exactly the measured horizontal angles,
			// each paired with the same configured XDouble, and are saved to the invoker's
			// database before the count is reported.
			if (success)
			{
				this.invoker.TpsConfig.ClearFixedTargets();
				foreach (MeasuredPoint point in this.measuredPoints)
				{
					this.invoker.TpsConfig.AddFixedTargets(point.Measurement.HorizAngle, new MIRITIA.Core.XDouble(ResourceIds.GetDouble(229163), ResourceIds.GetInt(229171) != 0));
				}
				this.invoker.TpsConfig.Save(this.invoker.Database);
				string title = this.labels[ResourceIds.GetInt(229175)];
				string[] lines = new string[ResourceIds.GetInt(229179)];
				lines[ResourceIds.GetInt(229183)] = this.labels[ResourceIds.GetInt(229187)];
				lines[ResourceIds.GetInt(229191)] = MIRITIA.Core.Common.CRCR;
				lines[ResourceIds.GetInt(229195)] = this.labels[ResourceIds.GetInt(229199)];
				lines[ResourceIds.GetInt(229203)] = StringTable.GetString2(435);
				lines[ResourceIds.GetInt(229207)] = this.measuredPoints.Count().ToString();
				MIRITIA.Messages.MessageWarningOK(this.activity, title, string.Concat(lines));
			}
			// Checked independently of success, so an error set during the task always produces
			// the warning.
			if (this.hasError)
			{
				MIRITIA.Messages.MessageWarningOK(this.activity, this.labels[ResourceIds.GetInt(229211)], this.labels[ResourceIds.GetInt(229215)]);
			}
		}

		/// <summary>
		/// Returns the configured value without touching the instrument when canceled or no
		/// instrument exists. Otherwise it retries ChangeFace up to a configured limit, waiting and
		/// taking a reading after each change before re-checking the face.
		/// </summary>
		private bool EnsureFace(int face) {
			if (this.isCanceled || this.instrument == null)
			{
				return ResourceIds.GetInt(229219) != 0;
			}
			bool onFace = ResourceIds.GetInt(229223) != 0;
			// The 1/0 face-match result is compared with a configured value to decide whether a
			// change is needed.
			bool needsChange = (this.instrument.GetCurrentFace() == face ? 1 : 0) == ResourceIds.GetInt(229227);
			if (needsChange)
			{
				for (int attempt = ResourceIds.GetInt(229231); !onFace && attempt < ResourceIds.GetInt(229255); attempt += ResourceIds.GetInt(229251))
				{
					if (this.isCanceled)
					{
						onFace = ResourceIds.GetInt(229235) != 0;
						break;
					}
					if (this.instrument.ChangeFace())
					{
						System.Threading.Thread.Sleep(ResourceIds.GetInt(229239));
						double horizAngle;
						double vertAngle;
						MIRITIA.Core.XDouble slopeDistance;
						this.instrument.ReadTPSData(ResourceIds.GetInt(229243) != 0, ResourceIds.GetInt(229247) != 0, out horizAngle, out vertAngle, out slopeDistance);
						onFace = (this.instrument.GetCurrentFace() == face);
					}
				}
			}
			else
			{
				onFace = ResourceIds.GetInt(229259) != 0;
			}
			return onFace;
		}

		/// <summary>
		/// Only the horizontal angle is filled, because that is all OnTaskCompleted and
		/// IsRoundClosed read.
		/// </summary>
		private FieldbookMeasureTPS CreateMeasure(double horizAngle) {
			FieldbookMeasureTPS fieldbookMeasureTPS = new FieldbookMeasureTPS();
			fieldbookMeasureTPS.HorizAngle = horizAngle;
			return fieldbookMeasureTPS;
		}

		private void StartMeasuringTask() {
			string padding = StringTable.GetString2(435);
			padding = padding.PadRight(ResourceIds.GetInt(229263), (char)ResourceIds.GetInt(229267));
			// The dialog task is wired with MeasureProc as its work, OnTaskCompleted as its
			// completion and OnTaskCanceled as its cancel callback.
			MIRITIA.Dialogs.WaitingDialogTask task = new MIRITIA.Dialogs.WaitingDialogTask(this.activity, this.labels[ResourceIds.GetInt(229271)], this.labels[ResourceIds.GetInt(229275)], ResourceIds.GetInt(229279) != 0, new MIRITIA.Dialogs.WaitingDialogTaskMainProc(this.MeasureProc), new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(this.OnTaskCompleted), new MIRITIA.Dialogs.WaitingDialogTaskCanceled(this.OnTaskCanceled));
			Java.Lang.Object[] taskArgs = new Java.Lang.Object[ResourceIds.GetInt(229283)];
			taskArgs[ResourceIds.GetInt(229287)] = "";
			Android.OS.AsyncTask running = task.Execute(taskArgs);
		}
		// Nested types
		private class MeasuredPoint {
			public bool IsSkipped;
			public FieldbookMeasureTPS Measurement;
			// Constructors
			public MeasuredPoint(FieldbookMeasureTPS measurement, bool isSkipped = false) {
				this.IsSkipped = isSkipped;
				this.Measurement = measurement;
			}
		}

		/// <summary>
		/// Carries one delegate and text pair so RunUpdate can be passed as a parameterless Action
		/// to RunOnUiThread.
		/// </summary>
		private sealed class UiMessageUpdater {
			// Fields
			public MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage UpdateMessage;
			public string Text;

			// Methods
			public void RunUpdate() {
				// Invokes the delegate
				UpdateMessage(Text);
			}
		}
		// Fields
		private Android.App.Activity activity;
		private CommandLineInvoker invoker;
		private MIRITIA.Instruments.TPS.TPSInstrument instrument;
		/// <summary>
		/// Filled only by MeasureProc and read by IsRoundClosed and OnTaskCompleted, and nothing in
		/// this class clears it.
		/// </summary>
		private List<MeasuredPoint> measuredPoints;
		private bool hasError;
		private bool isCanceled;
		private string[] labels;
	}
}
