/*
 * Settings record for the GPS monitor: public fields for receiver logging, the post-processing
 * schedule, two FTP targets and e-mail options, with defaults set in the constructor.
 */
using System;
using System.Xml.Serialization;

namespace MIRITIA.Monitor
{
  public class TMonitorSettings_GPS
  {
    public string FileLogName;

    public short LoggingRate;

    public DeleteOldLoggingRate DelLoggingRate;

    /// <summary>
    /// 0 leaves post-processing off; 1 to 8 choose the step in MonitorGPS.GetNextTime.
    /// </summary>
    public short SendLogRate;

    /// <summary>
    /// Only its time of day is used when scheduling.
    /// </summary>
    public DateTime SendLogRefTime;

    public bool UseFTP1;

    public string FTP1_Host;

    public string FTP1_UserID;

    public string FTP1_Psw;

    public bool UseFTP2;

    public string FTP2_Host;

    public string FTP2_UserID;

    public string FTP2_Psw;

    public bool NotifyEmail;

    public string SendLogToEmail;

    public bool AttachLogToEmail;

    public ReportRate SendReportRate;

    public string SendReportToEmail;

    public TMonitorSettings_GPS()
    {
      LoggingRate = 1;
      DelLoggingRate = DeleteOldLoggingRate.NoDelete;
      SendLogRate = 0;
      SendLogRefTime = System.DateTime.Now;
      UseFTP1 = false;
      FTP1_Host = "";
      FTP1_UserID = "";
      FTP1_Psw = "";
      UseFTP2 = false;
      FTP2_Host = "";
      FTP2_UserID = "";
      FTP2_Psw = "";
      NotifyEmail = true;
      SendLogToEmail = "";
      AttachLogToEmail = false;
      SendReportRate = ReportRate.Never;
      SendReportToEmail = "";
    }
  }
}
