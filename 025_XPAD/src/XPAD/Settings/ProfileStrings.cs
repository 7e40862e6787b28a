using System;

namespace XPAD.Settings
{
    /// <summary>
    /// The strings of the GPS profile editor's language form (NewInstrumentProfile.Strings): read
    /// by place, or by the names that its profile and device pages read them under, each name
    /// standing for the line at its place after the 32 read by number (an empty string when the
    /// language file has no such line).
    /// </summary>
    internal class ProfileStrings
    {
        const int FirstNamed = 32;

        static readonly string[] Keys =
        {
            "TypePenetrometers", "TypeDrilling", "ProfileName1", "DeviceType", "DeviceBrand", "DeviceModel",
            "DeviceBTDevices", "btnBTSettings"
        };

        readonly string[] strings;

        ProfileStrings(string[] strings)
        {
            this.strings = strings ?? new string[0];
        }

        public static implicit operator ProfileStrings(string[] strings)
        {
            return new ProfileStrings(strings);
        }

        public string this[int index]
        {
            get { return strings[index]; }
        }

        public string this[string key]
        {
            get
            {
                int index = Array.IndexOf(Keys, key);
                return index >= 0 && FirstNamed + index < strings.Length ? strings[FirstNamed + index] : "";
            }
        }
    }
}
