// Stand-in for LogicNP.CryptoLicensing (not served by a registry): the outcome of a licence check.
namespace LogicNP.CryptoLicensing
{
	public enum LicenseStatus
	{
		Valid = 0,
		InvalidSignature = 1
	}
}
