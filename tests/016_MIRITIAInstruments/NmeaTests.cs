/*
 * Tests GPS_Nmea parsing of NMEA sentences. One test replays a file of sentences through a real
 * connection. The others use FedReceiver, which hands text straight to the receive handler so each
 * step can be checked at once. Together they cover position, height and fix quality from GGA, DOP
 * from GSA, satellites from GSV sets per constellation, checksums, sentences split across reads,
 * heading between fixes, and averaged measurement.
 */
using System;
using System.Threading;
using MIRITIA.Communication;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using Surveying.Tests.Communication;
using Xunit;

namespace Surveying.Tests.Instruments
{
    public class NmeaTests
    {
        /// <summary>
        /// Fix code 4, 8 satellites, altitude 61.7 m above a geoid separation of 55.2 m, correction
        /// age 1.2 s and base station 0031.
        /// </summary>
        const string GGA_RTK = "$GPGGA,092750.000,5321.6802,N,00630.3372,W,4,08,1.03,61.7,M,55.2,M,1.2,0031*6C";
        const string GSA = "$GPGSA,A,3,10,07,05,02,29,04,08,13,,,,,1.72,1.03,1.38*0A";
        /// <summary>
        /// A two-sentence GSV set of 7 GPS satellites; PRN 15, in the second sentence, has signal
        /// 00.
        /// </summary>
        const string GSV1 = "$GPGSV,2,1,07,07,79,048,42,02,51,062,43,26,36,256,42,27,27,138,42*71";
        const string GSV2 = "$GPGSV,2,2,07,09,23,313,42,04,19,159,41,15,12,041,00*47";
        /// <summary>
        /// Two GLONASS satellites, 65 and 72, in a set of one sentence.
        /// </summary>
        const string GLGSV = "$GLGSV,1,1,02,65,45,100,40,72,10,200,35*60";
        const string RMC = "$GPRMC,092750.000,A,5321.6802,N,00630.3372,W,0.02,31.66,280511,,,A*43";

        /// <summary>The NMEA receiver with its port's data fed straight in.</summary>
        class FedReceiver : GPS_Nmea
        {
            public FedReceiver() : base(Android.App.Application.Context, new InstrumentProfileGPS(true), null, false)
            {
                // The port and the polling flag are set here in place of ConnectDevice, so no
                // connection is opened and Feed is the only source of data.
                m_Port = new FileSimulation(Android.App.Application.Context);
                m_bPollingActive = true;
            }
            public void Feed(string text)
            {
                byte[] data = System.Text.Encoding.ASCII.GetBytes(text);
                m_Port_OnReceivedData(data, data.Length);
            }
        }

        [Fact]
        public void ReplayedFileGivesPositionQualityAndSatellites()
        {
            var profile = new InstrumentProfileGPS(true);
            profile.ComSettings.PortType = PortType.File;
            profile.ComSettings.FileSimulator = FileSimulationTests.Asset(GGA_RTK, GSA, GSV1, GSV2, GLGSV, RMC);
            var gps = new GPS_Nmea(Android.App.Application.Context, profile, null, true);

            gps.ConnectDevice(false);
            Assert.True(gps.IsConnected);
            // Waits up to 60 × 100 ms for the GLONASS sentence, the fifth of six, to be handled.
            for (int i = 0; i < 60 && gps.GPSData.Satellites.UsedSatellitesGLONASS == 0; i++)
                Thread.Sleep(100);
            gps.DisconnectDevice(false);

            GPSPosition pos;
            Assert.True(gps.GPSData.GetPosition(out pos));
            // 5321.6802 N is 53 degrees and 21.6802 minutes, converted to radians; the W
            // hemisphere makes the longitude negative.
            Assert.Equal((53 + 21.6802 / 60) * Math.PI / 180, pos.Latitude, 12);
            Assert.Equal(-(6 + 30.3372 / 60) * Math.PI / 180, pos.Longitude, 12);
            // The height is the altitude plus the geoid separation: 61.7 + 55.2 = 116.9 m.
            Assert.Equal(61.7 + 55.2, pos.Height, 9);
            Assert.Equal(GPSFixQuality.fqRTKFixed, gps.GPSData.Quality);
            // The 1.2 s correction age comes out as 1.
            Assert.Equal(1, gps.GPSData.AGECorrections);
            Assert.Equal("0031", gps.GPSData.BaseName);
            Assert.Equal(1.72f, gps.GPSData.PDOP);
            Assert.Equal(1.03f, gps.GPSData.HDOP);
            Assert.Equal(8, gps.GPSData.Satellites.UsedSatellitesForSolution);
            // PRN 15 has no signal: in view, not used.
            Assert.Equal(6, gps.GPSData.Satellites.UsedSatellitesGPS);
            Assert.True(gps.GPSData.Satellites.SatelliteList[15].Tracked);
            Assert.Equal(2, gps.GPSData.Satellites.UsedSatellitesGLONASS);
            Assert.Equal(SatelliteType.stGLONASS, gps.GPSData.Satellites.SatelliteList[72].Type);
            Assert.Equal(Math.PI / 4, gps.GPSData.Satellites.SatelliteList[65].Elevation, 9);
        }

        [Fact]
        public void GgaFixCodesAndChecksum()
        {
            var gps = new FedReceiver();
            // Fix code 2 gives DGPS, and the S and E hemispheres give a negative latitude and a
            // positive longitude.
            gps.Feed("$GPGGA,092751.000,5321.6802,S,00630.3372,E,2,08,1.03,61.7,M,55.2,M,,*4B\r\n");
            // A bad checksum is not parsed: the DGPS fix stays.
            gps.Feed("$GPGGA,092752.000,1000.0000,N,01000.0000,E,4,08,1.03,61.7,M,55.2,M,,*00\r\n");
            Assert.Equal(GPSFixQuality.fqDGPS, gps.GPSData.Quality);
            GPSPosition pos;
            Assert.True(gps.GPSData.GetPosition(out pos));
            Assert.True(pos.Latitude < 0 && pos.Longitude > 0);

            // A sentence split over two reads is parsed once its end arrives.
            gps.Feed("$GPGGA,092750.000,5321.6802,N,00630.3");
            Assert.Equal(GPSFixQuality.fqDGPS, gps.GPSData.Quality);
            gps.Feed("372,W,4,08,1.03,61.7,M,55.2,M,1.2,0031*6C\r\n");
            Assert.Equal(GPSFixQuality.fqRTKFixed, gps.GPSData.Quality);
            // Empty position fields and fix code 0 reset the quality and leave no position.
            gps.Feed("$GPGGA,092753.000,,,,,0,00,,,M,,M,,*72\r\n");
            Assert.Equal(GPSFixQuality.fqUnknown, gps.GPSData.Quality);
            Assert.False(gps.GPSData.GetPosition(out pos));
        }

        [Fact]
        public void SatellitesMissingFromTheNextGsvSetAreDropped()
        {
            var gps = new FedReceiver();
            gps.Feed(GSV1 + "\r\n");
            // Until the last sentence of the set the satellites of the first one stay.
            Assert.Equal(4, gps.GPSData.Satellites.UsedSatellitesGPS);
            gps.Feed(GSV2 + "\r\n" + GLGSV + "\r\n");
            Assert.Equal(6, gps.GPSData.Satellites.UsedSatellitesGPS);

            // A new one-sentence set with only PRNs 7 and 2. PRN 2 has signal 00, so one GPS
            // satellite is used and PRN 26 is removed, while the GLONASS satellites are kept.
            gps.Feed("$GPGSV,1,1,02,07,79,048,42,02,51,062,00*7A\r\n");
            Assert.Equal(1, gps.GPSData.Satellites.UsedSatellitesGPS);
            Assert.Null(gps.GPSData.Satellites.SatelliteList[26]);
            Assert.False(gps.GPSData.Satellites.SatelliteList[2].Fixed);
            Assert.Equal(2, gps.GPSData.Satellites.UsedSatellitesGLONASS);
        }

        [Fact]
        public void DirectionFromSuccessivePositions()
        {
            var gps = new FedReceiver();
            // The second fix lies as many metres east as north of the first: heading north-east.
            gps.Feed("$GPGGA,092750.000,5321.6802,N,00630.3372,W,1,08,1.03,61.7,M,55.2,M,,*46\r\n");
            // Latitude grows by 0.1', about 185 m, and longitude by 0.1676'. At 53.36°, 0.1676 ×
            // cos 53.36° ≈ 0.1' of arc, so both moves cover the same distance.
            gps.Feed("$GPGGA,092751.000,5321.7802,N,00630.1696,W,1,08,1.03,61.7,M,55.2,M,,*4B\r\n");
            Assert.Equal(Math.PI / 4, gps.GPSData.Direction, 3);
        }

        [Fact]
        public void MeasureAveragesTheEpochsAndCompletes()
        {
            var gps = new FedReceiver();
            int epochs = 0, completed = 0;
            gps.GPSData.OnMeasuredEpoch += n => epochs = n;
            gps.GPSData.OnMeasureCompleted += () => completed++;
            gps.GPSData.StartMeasure(3);
            // Four RTK epochs with heights 10.0, 10.2, 10.4 and 11.0 m and zero separation; the
            // measure stops after three, so the fourth is left out of the mean.
            gps.Feed("$GPGGA,092750.000,5321.6802,N,00630.3372,W,4,08,1.03,10.0,M,0.0,M,1.0,0031*5D\r\n$GPGGA,092751.000,5321.6802,N,00630.3372,W,4,08,1.03,10.2,M,0.0,M,1.0,0031*5E\r\n$GPGGA,092752.000,5321.6802,N,00630.3372,W,4,08,1.03,10.4,M,0.0,M,1.0,0031*5B\r\n$GPGGA,092753.000,5321.6802,N,00630.3372,W,4,08,1.03,11.0,M,0.0,M,1.0,0031*5F\r\n");

            Assert.Equal(3, epochs);
            Assert.Equal(1, completed);
            Assert.False(gps.GPSData.Measuring);
            GPSPosition mean;
            Assert.Equal(3, gps.GPSData.MeasurePosition(out mean));
            // (10.0 + 10.2 + 10.4) / 3 = 10.2.
            Assert.Equal(10.2, mean.Height, 9);
        }
    }
}
