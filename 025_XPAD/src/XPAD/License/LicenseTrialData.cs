/*
 * Holds trial licensing values as a plain mutable record. Each property reads and writes its own
 * private field with no checks or derived values, so the class enforces no rule linking
 * activation, duration and expiry.
 */
using System;

namespace XPAD.License
{
	// ==============================================
	//  CLASSE LicenseTrialData
	// ----------------------------------------------
	//  Contiene le credenziali per il Licensing di Trial
	// ==============================================
    public class LicenseTrialData
    {
        private string cLicenseID;
        private string cHostID;
        /// <summary>
        /// Activation is kept as text, unlike expiry and last access, so callers must parse or
        /// format it themselves.
        /// </summary>
        private string cDT_Activation;
		private int nDuration;
		/// <summary>
		/// Until set, both dates hold DateTime.MinValue, the default for the struct.
		/// </summary>
		private DateTime cDT_Expire;
		private DateTime cDT_LastAccess;

        /// <summary>
        /// Leaves the strings null and Duration zero until the setters are called.
        /// </summary>
        public LicenseTrialData()
        {
        }
        public string LicenseID
        {
        	set { cLicenseID = value; }
        	get { return cLicenseID; }
        }
        public string HostID
        {
        	set { cHostID = value; }
        	get { return cHostID; }
        }
        public string DT_Activation
        {
        	set { cDT_Activation = value; }
        	get { return cDT_Activation; }
        }
        /// <summary>
        /// Setting Duration does not change DT_Expire, and setting DT_Expire does not change
        /// Duration.
        /// </summary>
        public int Duration
        {
        	set { nDuration = value; }
        	get { return nDuration; }
        }
        public DateTime DT_Expire
        {
        	set { cDT_Expire = value; }
        	get { return cDT_Expire; }
        }
        public DateTime DT_LastAccess
        {
        	set { cDT_LastAccess = value; }
        	get { return cDT_LastAccess; }
        }
    }
}
