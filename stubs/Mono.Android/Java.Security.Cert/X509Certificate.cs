// Stand-in for the Android platform: an X.509 certificate, over .NET's.
namespace Java.Security.Cert
{
    public partial class X509Certificate : Java.Lang.Object
    {
        /// <summary>
        /// Unlike the abstract Java class, this one is built directly around a .NET certificate.
        /// </summary>
        public X509Certificate(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate) { Certificate = certificate; }
        public System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate { get; }
    }

    public partial class CertificateException : Java.Security.GeneralSecurityException
    {
        public CertificateException(string message) : base(message) { }
    }
}
