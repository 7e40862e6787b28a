// Stand-in for the Android platform: java.security's KeyStore and SecureRandom (no key material:
// the platform's certificate checks are .NET's).
namespace Java.Security
{
    public partial class KeyStore : Java.Lang.Object
    {
        KeyStore(string type) { Type = type; }
        public string Type { get; }
        public static string DefaultType => "BKS";
        public static KeyStore GetInstance(string type) => new KeyStore(type);
    }

    public partial class SecureRandom : Java.Lang.Object
    {
        public void NextBytes(byte[] bytes) => System.Security.Cryptography.RandomNumberGenerator.Fill(bytes);
    }

    public partial class GeneralSecurityException : Java.Lang.Exception
    {
        public GeneralSecurityException(string message) : base(message) { }
    }
}
