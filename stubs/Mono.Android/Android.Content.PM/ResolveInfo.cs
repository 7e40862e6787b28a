// Stand-in for the Android platform: ResolveInfo, ActivityInfo and ApplicationInfo, and the
// package manager's query for the activities that take an intent. Only this app is installed, so
// no other app's activity answers a share or open intent.
using System.Collections.Generic;
using Android.Graphics.Drawables;

namespace Android.Content.PM
{
    public partial class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName;
        public string Name;
    }

    public partial class ActivityInfo : Java.Lang.Object
    {
        public string PackageName;
        public string Name;
        public ApplicationInfo ApplicationInfo;
    }

    public partial class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo;
        public string ResolvePackageName;
        public virtual string LoadLabel(PackageManager pm) => ActivityInfo?.Name;
        public virtual Drawable LoadIcon(PackageManager pm) => null;
    }

    public abstract partial class PackageManager
    {
        public virtual IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags) => new List<ResolveInfo>();
    }
}
