// Stand-in for the Android platform: TypedArray, the values of a view's styled attributes. Each
// index names an attribute (by the styleable's index fields, else its attribute id in the resource table); its value
// is read from the layout's attribute set and parsed as the getter asks. A missing value gives the
// default.
using System;
using System.Globalization;
using Android.Util;

namespace Android.Content.Res
{
    public partial class TypedArray : Java.Lang.Object
    {
        readonly Resources resources;
        readonly string[] values;

        internal TypedArray(Resources resources, IAttributeSet set, int[] attrs)
        {
            this.resources = resources;
            values = new string[attrs?.Length ?? 0];
            if (set == null || values.Length == 0) return;
            var names = ResourceTable.AttributeNames(attrs);
            for (int i = 0; i < values.Length; i++)
            {
                var name = names?[i] ?? ResourceTable.NameOf(attrs[i]);
                if (name == null) continue;
                for (int j = 0; j < set.AttributeCount; j++)
                {
                    var n = set.GetAttributeName(j) ?? "";
                    if (n.Substring(n.IndexOf(':') + 1) == name) { values[i] = set.GetAttributeValue(j); break; }
                }
            }
        }

        string Raw(int index) => index >= 0 && index < values.Length ? values[index] : null;
        public int Length() => values.Length;
        public bool HasValue(int index) => Raw(index) != null;
        public int IndexCount => Array.FindAll(values, v => v != null).Length;
        public string GetString(int index) => Raw(index);
        public Java.Lang.ICharSequence GetText(int index) => Raw(index) == null ? null : new Java.Lang.String(Raw(index));
        public bool GetBoolean(int index, bool defValue) => bool.TryParse(Raw(index), out var b) ? b : defValue;
        public int GetInt(int index, int defValue) => int.TryParse(Raw(index), NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defValue;
        public int GetInteger(int index, int defValue) => GetInt(index, defValue);
        public float GetFloat(int index, float defValue) => float.TryParse(Raw(index), NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defValue;
        public int GetResourceId(int index, int defValue)
        {
            var s = Raw(index);
            if (s == null || !s.StartsWith("@")) return defValue;
            var parts = s.Substring(1).Split('/');
            int id = parts.Length == 2 ? ResourceTable.IdOf(parts[0].Substring(parts[0].IndexOf(':') + 1), parts[1]) : 0;
            return id != 0 ? id : defValue;
        }
        public Android.Graphics.Color GetColor(int index, int defValue) => new Android.Graphics.Color(ColorValue(index, defValue));
        int ColorValue(int index, int defValue)
        {
            var s = Raw(index);
            if (s == null) return defValue;
            if (s.StartsWith("#")) return Android.Graphics.Color.ParseColor(s);
            int id = GetResourceId(index, 0);
            return id != 0 ? resources.GetColor(id) : defValue;
        }
        public float GetDimension(int index, float defValue)
        {
            var s = Raw(index);
            if (s == null) return defValue;
            if (s.StartsWith("@")) { int id = GetResourceId(index, 0); return id != 0 ? resources.GetDimension(id) : defValue; }
            foreach (var (suffix, unit) in new[] { ("dip", ComplexUnitType.Dip), ("dp", ComplexUnitType.Dip), ("sp", ComplexUnitType.Sp), ("px", ComplexUnitType.Px), ("pt", ComplexUnitType.Pt), ("mm", ComplexUnitType.Mm), ("in", ComplexUnitType.In) })
                if (s.EndsWith(suffix) && float.TryParse(s.Substring(0, s.Length - suffix.Length), NumberStyles.Float, CultureInfo.InvariantCulture, out var v))
                    return TypedValue.ApplyDimension(unit, v, resources.DisplayMetrics);
            return defValue;
        }
        public int GetDimensionPixelSize(int index, int defValue) => (int)Math.Round(GetDimension(index, defValue));
        public Android.Graphics.Drawables.Drawable GetDrawable(int index)
        {
            int id = GetResourceId(index, 0);
            if (id != 0) return resources.GetDrawable(id);
            var s = Raw(index);
            return s != null && s.StartsWith("#") ? new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.ParseColor(s)) : null;
        }
        /// <summary>
        /// Does nothing in this stub, and the array stays usable afterwards, where Android hands it
        /// back to a pool.
        /// </summary>
        public void Recycle() { }
    }

    public partial class Resources
    {
        public partial class Theme
        {
            /// <summary>A theme's style values are not kept here: every attribute reads as missing.</summary>
            public TypedArray ObtainStyledAttributes(int resid, int[] attrs) => new TypedArray(System, null, attrs);
            public TypedArray ObtainStyledAttributes(int[] attrs) => new TypedArray(System, null, attrs);
        }
    }
}

namespace Android.Content
{
    public abstract partial class Context
    {
        public Android.Content.Res.TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs) => new Android.Content.Res.TypedArray(Resources, set, attrs);
        /// <summary>
        /// defStyleAttr and defStyleRes are ignored in this stub, where Android falls back on those
        /// default styles.
        /// </summary>
        public Android.Content.Res.TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new Android.Content.Res.TypedArray(Resources, set, attrs);
        public Android.Content.Res.TypedArray ObtainStyledAttributes(int[] attrs) => new Android.Content.Res.TypedArray(Resources, null, attrs);
        public virtual Android.Content.Res.Resources.Theme Theme => theme ??= new Android.Content.Res.Resources.Theme();
        Android.Content.Res.Resources.Theme theme;
    }
}
