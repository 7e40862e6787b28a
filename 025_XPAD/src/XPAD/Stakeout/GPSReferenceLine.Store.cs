/*
 * Drives the storing step of reference-line stakeout from GPS measurements. UpdateMeasuredPosition
 * takes a position from the receiver and computes the reference offset. Unless the current mode or
 * a failed measurement stops it, it then hands off to ForceStore. ForceStore either opens the
 * StakeoutResult screen for confirmation, when the survey configuration asks for it, or saves the
 * stakeout point directly; for a non-matching button it only sets the pending flag.
 * LaunchStakeoutResult packs the measured point, offsets and precisions into an intent, and
 * SetStakeoutControlsState switches the bar buttons, labels and panels together.
 */
namespace XPAD.Stakeout
{
	using System;
	using Android.App;
	using Android.Content;
	using Android.Hardware;
	using Android.OS;
	using Android.Widget;
	using Android.Views;
	using Java.IO;
	using MIRITIA.Components.UI;
	using MIRITIA.Core;

	using MIRITIA.Instruments;
	using MIRITIA.Instruments.GPS;

	using XPAD;
	using XPAD.GPS;
	using static MIRITIA.Messages;
using Utils = MIRITIA.Core.Utils;


	public partial class GPSReferenceLine : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ISensorEventListener
	{
		/// <summary>
		/// Shows or hides the progress bar, five bottom-bar buttons and the labels as one group,
		/// taking each visibility from the resource table. It then sets Enabled on the buttons and
		/// panels to the flag, so input follows the shown state.
		/// </summary>
		private void SetStakeoutControlsState(bool enabled)
		{
			if (enabled)
			{
				progressBar.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(4460);

				base.BottomBar.SetButtonVisibility(Surveying.ResourceIds.GetInt(4464), (ViewStates)Surveying.ResourceIds.GetInt(4468));
				base.BottomBar.SetButtonVisibility(Surveying.ResourceIds.GetInt(4472), (ViewStates)Surveying.ResourceIds.GetInt(4476));
				base.BottomBar.SetButtonVisibility(Surveying.ResourceIds.GetInt(4480), (ViewStates)Surveying.ResourceIds.GetInt(4484));
				base.BottomBar.SetButtonVisibility(Surveying.ResourceIds.GetInt(4488), (ViewStates)Surveying.ResourceIds.GetInt(4492));
				base.BottomBar.SetButtonVisibility(Surveying.ResourceIds.GetInt(4496), (ViewStates)Surveying.ResourceIds.GetInt(4500));

				// On a phone held in portrait only the first label is changed here, and the other
				// three keep whatever visibility they had; tablets and landscape layouts set all
				// four.
				if ((!Utils.IsTablet(this)) && (!Utils.IsLandscape(this)))
				{
					firstLabel.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(4504);
				}
				else
				{
					firstLabel.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(4508);
					secondLabel.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(4512);
					thirdLabel.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(4516);
					fourthLabel.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(4520);
				}
			}
			else
			{
				base.BottomBar.SetButtonVisibility(Surveying.ResourceIds.GetInt(4524), (ViewStates)Surveying.ResourceIds.GetInt(4528));
				base.BottomBar.SetButtonVisibility(Surveying.ResourceIds.GetInt(4532), (ViewStates)Surveying.ResourceIds.GetInt(4536));
				base.BottomBar.SetButtonVisibility(Surveying.ResourceIds.GetInt(4540), (ViewStates)Surveying.ResourceIds.GetInt(4544));
				base.BottomBar.SetButtonVisibility(Surveying.ResourceIds.GetInt(4548), (ViewStates)Surveying.ResourceIds.GetInt(4552));
				base.BottomBar.SetButtonVisibility(Surveying.ResourceIds.GetInt(4556), (ViewStates)Surveying.ResourceIds.GetInt(4560));

				firstLabel.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(4564);
				secondLabel.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(4568);
				thirdLabel.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(4572);
				fourthLabel.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(4576);
				progressBar.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(4580);
			}
			// These Enabled assignments run after both branches, so disabling also blocks taps on
			// the two panels even though their visibility is never touched here.
			firstImageButton.Enabled = enabled;
			secondImageButton.Enabled = enabled;
			thirdImageButton.Enabled = enabled;
			actionButton.Enabled = enabled;
			gpsPanel.Enabled = enabled;
			coordsPanel.Enabled = enabled;
		}

		private void UpdateMeasuredPosition()
		{
			// MeasurePosition fills lastGpsPosition, hasXyzData and measuredPoint through out
			// parameters and returns a status; a status of zero is treated below as no
			// measurement.
			int measureStatus = gpsReceiver.GPSData.MeasurePosition(out lastGpsPosition, out hasXyzData, out measuredPoint);

			// The receiver direction is corrected by the stored direction offset before the
			// reference offset is computed. Nothing is stored unless epochs were measured and the
			// offset could be computed.
			bool offsetValid = ComputeReferenceOffset(measuredPoint.X, measuredPoint.Y, measuredPoint.Z, gpsReceiver.GPSData.Direction + session.GpsStore.DirectionOffset);

			// The offset computation above runs before this check, so it happens on every call; in
			// this mode only the store step is skipped.
			if ((int)stakeoutMode == Surveying.ResourceIds.GetInt(4584))
			{
				return;
			}

			if (measureStatus == 0 || !offsetValid)
			{
				return;
			}

			// Reaching here means a nonzero status and a valid offset, so the store goes through
			// the same path a dialog button would use.
			ForceStore((DialogButton)Surveying.ResourceIds.GetInt(4588));
		}

		/// <summary>
		/// The button value is compared with a table entry; only a match leads to storing, and any
		/// other button just sets stakeoutPending from the table.
		/// </summary>
		public void ForceStore(DialogButton button)
		{
			if ((int)button == Surveying.ResourceIds.GetInt(4592))
			{
				// With confirmation on, nothing is saved here; the StakeoutResult screen is opened
				// instead and reports back under stakeoutResultRequestCode.
				if (session.SurveyConfig.ConfirmBeforeStore)
				{
					LaunchStakeoutResult();
					return;
				}
				// Without confirmation the point is saved at once with three empty strings, and
				// the remaining arguments are read from the resource table.
				SaveStakeoutPoint("", "", "", Surveying.ResourceIds.GetInt(4596) != 0, Surveying.ResourceIds.GetInt(4600), (short)Surveying.ResourceIds.GetInt(4604), (short)Surveying.ResourceIds.GetInt(4608), Surveying.ResourceIds.GetSingle(4612));
			}
			else
			{
				stakeoutPending = Surveying.ResourceIds.GetInt(4616) != 0;
			}
		}

		private void LaunchStakeoutResult()
		{
			GPSFixQuality fixQuality;
			short satellitesUsed, satellitesInView, gpsSatellites, glonassSatellites;
			int fixStatus;
			float horizontalPrecision, verticalPrecision, pdop, hdop, vdop, tdop, gdop, rms;
			double correctionAge, baselineLength;
			DateTime fixTime, utcTime;
			// The horizontal and vertical precisions read here are widened from float to double
			// when they are put into the intent.
			gpsReceiver.GPSData.MeasureQuality(out fixStatus, out fixQuality, out satellitesUsed, out satellitesInView, out gpsSatellites, out glonassSatellites, out horizontalPrecision, out verticalPrecision, out pdop, out hdop, out correctionAge, out baselineLength, out vdop, out tdop, out gdop, out rms, out fixTime, out utcTime);

			Intent intent = new Intent(this, typeof(StakeoutResult));
			// Besides the mode, optional speed and heading each go as a presence flag followed by
			// the raw value, each under its own key.
			intent.PutExtra(Surveying.StringTable.GetString2(696), (int)stakeoutMode);
			intent.PutExtra(Surveying.StringTable.GetString2(1091), optionalSpeed.IsValue);
			intent.PutExtra(Surveying.StringTable.GetString2(1108), optionalSpeed.Value);

			intent.PutExtra(Surveying.StringTable.GetString2(1127), optionalHeading.IsValue);
			intent.PutExtra(Surveying.StringTable.GetString2(1146), optionalHeading.Value);

			intent.PutExtra(Surveying.StringTable.GetString2(1167), heightValue);
			intent.PutExtra(Surveying.StringTable.GetString2(1184), measuredPoint.Z.IsValue);
			intent.PutExtra(Surveying.StringTable.GetString2(1203), measuredPoint.Z.Value);
			intent.PutExtra(Surveying.StringTable.GetString2(1224), offsetNorth);
			intent.PutExtra(Surveying.StringTable.GetString2(1237), offsetEast);
			intent.PutExtra(Surveying.StringTable.GetString2(1252), offsetUp);

			intent.PutExtra(Surveying.StringTable.GetString2(1265), Surveying.ResourceIds.GetInt(4620) != 0);
			intent.PutExtra(Surveying.StringTable.GetString2(1274), (double)horizontalPrecision);
			intent.PutExtra(Surveying.StringTable.GetString2(1285), (double)verticalPrecision);
			intent.PutExtra(Surveying.StringTable.GetString2(1296), Surveying.ResourceIds.GetInt(4624) != 0);

			// The height value and its flag are sent again here beside X and Y, under keys
			// different from the earlier pair.
			intent.PutExtra(Surveying.StringTable.GetString2(1311), measuredPoint.X);
			intent.PutExtra(Surveying.StringTable.GetString2(1330), measuredPoint.Y);
			intent.PutExtra(Surveying.StringTable.GetString2(1349), measuredPoint.Z.Value);
			intent.PutExtra(Surveying.StringTable.GetString2(1368), measuredPoint.Z.IsValue);
			StartActivityForResult(intent, stakeoutResultRequestCode);

		}

		private void LaunchStorePoint()
		{
			string pointName;
			string pointCode;
			// Name and code come from GetPointLabels, so the next name from the session list is
			// proposed and the code starts empty.
			GetPointLabels(out pointName, out pointCode);
			Intent intent = new Intent(this, typeof(XPAD.Survey.StorePoint));
			intent.PutExtra(Surveying.StringTable.GetString2(1391), Surveying.ResourceIds.GetInt(4628) != 0);
			intent.PutExtra(Surveying.StringTable.GetString2(1418), Surveying.ResourceIds.GetInt(4632) != 0);
			intent.PutExtra(Surveying.StringTable.GetString2(969), pointName);
			intent.PutExtra(Surveying.StringTable.GetString2(982), "");
			intent.PutExtra(Surveying.StringTable.GetString2(995), pointCode);

			intent.PutExtra(Surveying.StringTable.GetString2(1435), Surveying.ResourceIds.GetInt(4636) != 0);
			StartActivityForResult(intent, storePointRequestCode);
		}

		private void GetPointLabels(out string pointName, out string pointCode)
		{
			// The session is asked for this name each time the store screen is launched.
			pointName = session.NextPointNameFromList2();
			pointCode = "";
		}
	}
}
