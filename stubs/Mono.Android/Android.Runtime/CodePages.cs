// Stand-in for the Android platform: the runtime's text encodings. Android's runtime carries every
// code page (e.g. 437, which instrument drivers use for their checksums); .NET does so once the
// code-page provider is registered, which this does when the platform is first used.
using System.Runtime.CompilerServices;
using System.Text;

namespace Android.Runtime
{
    static class CodePages
    {
#pragma warning disable CA2255 // the platform sets itself up when first used
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Register() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }
}
