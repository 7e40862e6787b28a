// Stand-in for LogicNP.CryptoLicensing's CryptoLicense (not served by a registry). It keeps the
// key, code and storage settings it is given, but it validates no code: every code is refused
// (Status is never Valid), no feature is present and no evaluation is left.
using System;

namespace LogicNP.CryptoLicensing
{
	public class CryptoLicense
	{
		public string ValidationKey { get; set; }

		public string LicenseCode { get; set; }

		public LicenseStorageMode StorageMode { get; set; }

		public LicenseStatus Status
		{
			get { return LicenseStatus.InvalidSignature; }
		}

		/// <summary>The user data of a valid code; no code is valid, so there is none.</summary>
		public string UserData
		{
			get { return ""; }
		}

		/// <summary>The machine code embedded in a valid code; no code is valid, so it is empty.</summary>
		public byte[] MachineCode
		{
			get { return new byte[0]; }
		}

		public bool HasDateExpires
		{
			get { return false; }
		}

		public DateTime DateExpires
		{
			get { return DateTime.MinValue; }
		}

		public bool IsEvaluationExpired()
		{
			return true;
		}

		public bool IsFeaturePresentEx(int feature)
		{
			return false;
		}

		public virtual byte[] GetLocalMachineCode()
		{
			return new byte[0];
		}

		public string GetLocalMachineCodeAsString()
		{
			return Convert.ToBase64String(GetLocalMachineCode());
		}

		public virtual bool IsMachineCodeValid()
		{
			return false;
		}

		/// <summary>Clears the stored evaluation information through SaveEvaluationInfo.</summary>
		public void ResetEvaluationInfo()
		{
			SaveEvaluationInfo(new byte[0]);
		}

		protected virtual byte[] LoadEvaluationInfo()
		{
			return null;
		}

		protected virtual void SaveEvaluationInfo(byte[] info)
		{
		}
	}
}
