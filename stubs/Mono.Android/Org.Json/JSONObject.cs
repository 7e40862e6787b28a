// Stand-in for the Android platform: org.json's JSONObject. Only the type is here yet (the Bing imagery
// binding, 023, takes one as a parameter); members go in as their callers come into the build.
using Android.Runtime;

namespace Org.Json
{
    [Register("org/json/JSONObject", DoNotGenerateAcw = true)]
    public partial class JSONObject : Java.Lang.Object
    {
    }
}
