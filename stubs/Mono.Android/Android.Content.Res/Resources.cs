// Stand-in for the Android platform: Resources. Values come from the resource tables that the
// parts register (ResourceTable); a missing value is the type's default.
using System;
using System.Linq;
using System.Collections.Generic;
using Android.Util;

namespace Android.Content.Res
{
    public partial class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();

        public virtual DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
        public virtual Configuration Configuration { get; } = new Configuration();

        public virtual string GetString(int id) => ResourceTable.String(id) ?? "";
        public virtual string GetString(int id, params Java.Lang.Object[] formatArgs) => Java.Lang.String.Format(GetString(id), formatArgs);
        public virtual string[] GetStringArray(int id) => ResourceTable.StringArray(id) ?? new string[0];
        public virtual string GetText(int id) => GetString(id);
        public virtual Android.Graphics.Color GetColor(int id) => new Android.Graphics.Color(ResourceTable.Color(id));
        /// <summary>
        /// The theme is ignored in this stub.
        /// </summary>
        public virtual Android.Graphics.Color GetColor(int id, Theme theme) => GetColor(id);
        public virtual float GetDimension(int id) => ResourceTable.Dimension(id) * DisplayMetrics.Density;
        public virtual int GetDimensionPixelSize(int id) => (int)Math.Round(GetDimension(id));
        public virtual int GetInteger(int id) => ResourceTable.Integer(id);
        public virtual bool GetBoolean(int id) => ResourceTable.Integer(id) != 0;
        /// <summary>
        /// Always an empty array here, whatever the id, where Android reads the array resource.
        /// </summary>
        public virtual int[] GetIntArray(int id) => new int[0];
        public virtual string GetResourceEntryName(int id) => ResourceTable.NameOf(id);
        public virtual int GetIdentifier(string name, string defType, string defPackage) => defPackage == "android" && defType == "id" && name == "alertTitle" ? Android.App.AlertDialog.AlertTitleId : ResourceTable.IdOf(defType, name);
        // A blank placeholder: a picture (drawable) comes as a BitmapDrawable, as on Android; the app names its
        // nine-patch images "...9p", and those come as a NinePatchDrawable; any other resource as a ColorDrawable.
        public virtual Android.Graphics.Drawables.Drawable GetDrawable(int id) => ResourceTable.NamesOf(id).Any(n => n.type == "drawable" && n.name.EndsWith("9p")) ? new Android.Graphics.Drawables.NinePatchDrawable(this, null, null, null, null)
            : ResourceTable.NamesOf(id).Any(n => n.type == "drawable") ? new Android.Graphics.Drawables.BitmapDrawable(this, null) : new Android.Graphics.Drawables.ColorDrawable(0);
        public virtual Android.Graphics.Drawables.Drawable GetDrawable(int id, Theme theme) => GetDrawable(id);

        public partial class Theme : Java.Lang.Object { }
    }

    public partial class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
        public Android.Content.Res.Orientation Orientation { get; set; } = Orientation.Landscape;
        /// <summary>
        /// Fixed screen values in this stub; on Android these come from the device.
        /// </summary>
        public int ScreenWidthDp { get; set; } = 1280;
        public int ScreenHeightDp { get; set; } = 800;
        public int SmallestScreenWidthDp { get; set; } = 800;
        public ScreenLayout ScreenLayout { get; set; } = ScreenLayout.SizeLarge;
    }

    [System.Flags]
    public enum ScreenLayout { SizeUndefined = 0, SizeSmall = 1, SizeNormal = 2, SizeLarge = 3, SizeXlarge = 4, SizeMask = 15 }

    public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 }
}
