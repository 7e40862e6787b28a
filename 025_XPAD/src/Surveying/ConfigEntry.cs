/*
 * Holds one labelled setting with an enabled flag, a hint and a priority, and derives from
 * Java.Lang.Object so instances are Android Java peers.
 */
using System;
using Android.Runtime;

namespace Surveying
{
    internal class ConfigEntry : Java.Lang.Object
    {
        public string Label;
        public bool IsEnabled;
        public string Hint;
        public int Priority;

        public ConfigEntry()
        {
            Label = "";
            // Any nonzero looked-up integer counts as enabled.
            IsEnabled = ResourceIds.GetInt(189835) != 0;
            Hint = "";
            Priority = ResourceIds.GetInt(189839);
        }

        public ConfigEntry(string label, bool isEnabled, string hint)
        {
            Label = label;
            IsEnabled = isEnabled;
            Hint = hint;
            // This uses a different lookup key from the parameterless constructor, so the two
            // default priorities may differ.
            Priority = ResourceIds.GetInt(189843);
        }

        public ConfigEntry(string label, bool isEnabled, string hint, int priority)
        {
            Label = label;
            IsEnabled = isEnabled;
            Hint = hint;
            Priority = priority;
        }
    }
}
