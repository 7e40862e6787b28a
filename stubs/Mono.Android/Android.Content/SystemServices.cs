// Stand-in for the Android platform: the host's system services. A service of a device that this
// machine lacks (location, USB, Bluetooth, Wi-Fi) is absent: GetSystemService gives null
// unless a stand-in registers one.
// The window service (one display), the sensor service (with no sensors), the activity service, the layout inflater and the
// input method service (its soft keyboard absent) are always there, as on Android.
using System;
using System.Collections.Generic;

namespace Android.Content
{
    public static class SystemServices
    {
        static readonly Dictionary<string, Func<Context, Java.Lang.Object>> factories = new Dictionary<string, Func<Context, Java.Lang.Object>>
        {
            [Context.WindowService] = c => Android.Views.WindowManager.Default,
            [Context.SensorService] = c => new Android.Hardware.SensorManager(),
            [Context.ActivityService] = c => new Android.App.ActivityManager(),
            [Context.LayoutInflaterService] = c => Android.Views.LayoutInflater.From(c),
            [Context.InputMethodService] = c => new Android.Views.InputMethods.InputMethodManager(),
        };
        public static void Register(string name, Func<Context, Java.Lang.Object> factory) { lock (factories) factories[name] = factory; }
        public static Java.Lang.Object Get(Context context, string name)
        {
            Func<Context, Java.Lang.Object> f;
            lock (factories) factories.TryGetValue(name, out f);
            return f?.Invoke(context);
        }
    }
}
