// Stand-in for LogicNP.CryptoLicensing (not served by a registry): where a licence code is kept.
namespace LogicNP.CryptoLicensing
{
	public enum LicenseStorageMode
	{
		None = 0
	}
}
