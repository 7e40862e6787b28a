using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using XPAD.Instruments;

namespace XPAD.GPS
{
	public partial class GPSLocationFragment
	{
		// Positions shown since the page was made (the counter label).
		int _PositionCount;

		/// <summary>
		/// Copies the held data into the labels that Load looked up: the last position and the
		/// count of positions shown, the DOPs, the receiver, the fix type and the satellites seen
		/// and used. Without a position the last one stays shown. Before Load the data is only
		/// kept; Load shows it.
		/// </summary>
		void UpdateData()
		{
			if (lblLatitude == null || GpsData == null)
				return;

			GPSPosition pos;
			if (GpsData.GetPosition(out pos))
			{
				lblLatitude.Text = Maths.LatLongToString(pos.Latitude, _Document.LineStore.DistanceUnits2.VerticalAngleType, (int)_Document.LineStore.Precision.M33, true, true);
				lblLongitude.Text = Maths.LatLongToString(pos.Longitude, _Document.LineStore.DistanceUnits2.VerticalAngleType, (int)_Document.LineStore.Precision.M33, false, true);
				_PositionCount++;
				lblContador.Text = _PositionCount.ToString();
			}

			lblHdop.Text = GpsData.HDOP.ToString("0.00", MIRITIA.Core.Common.nfs.nfi);
			lblVDop.Text = GpsData.VDOP.ToString("0.00", MIRITIA.Core.Common.nfs.nfi);
			lblPDop.Text = GpsData.PDOP.ToString("0.00", MIRITIA.Core.Common.nfs.nfi);

			// The receiver is named by the brand and model of its profile, as the instruments list names it.
			string brand, model;
			InstrumentsProfiles.GetBrandAndModel(_Activity.Gps.GPSProfile.IDInstrument, out brand, out model);
			lblTipoProvider.Text = brand + " " + model;

			lblTipoFix.Text = GPS_Data.GetFixQualityText(GpsData.Quality);

			// Seen: every satellite the receiver tracks; used: those it reports in its solution.
			int seen = 0;
			foreach (Satellite sat in GpsData.Satellites.SatelliteList)
				if (sat != null && sat.Tracked)
					seen++;
			lblEstatsSatelitsVisibles.Text = seen.ToString();
			lblEstatsSatelitsUsats.Text = GpsData.Satellites.UsedSatellitesForSolution.ToString();
		}
	}
}
