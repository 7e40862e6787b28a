namespace XPAD
{
    /// <summary>
    /// The photogrammetry interface's names (libphsInterface): its licence file, the camera networks'
    /// SSID markers, the photo file names' replaced character, and its resolution, distortion and
    /// alignment-quality limits, which nothing in the source gives and stay at their type's default,
    /// as the photogrammetry binding's own constants (stubs/IT.Syrotra.Phs).
    /// </summary>
    public partial class MainActivity
    {
        /// <summary>The recognition library's licence file in the app's data folder, beside its host id file (Rgls.hid).</summary>
        public const string LICENSE_FILE = "Rgls.lic";

        /// <summary>The two camera networks that the camera Wi-Fi manager (001's CameraWifiManager) joins, by the marker in their SSID.</summary>
        public const string SSID_PHOTO_PREFIX = "PIXPRO";
        public const string SSID_WIFI_PREFIX = "DIRECT";

        /// <summary>The spherical camera whose calibration has its middle size only, by its name in an upper-cased SSID.</summary>
        public const string SSID_THETA_S = "THETA";

        /// <summary>The character that a point name cannot carry into a photo's file name, and the one put in its place (as the remote point's photo list does).</summary>
        public const char CHAR_FORBIDDEN_NAME = ':';
        public const char CHAR_ALLOWED_NAME = '_';

        public const int MaxResolutionMiddle = 0;
        public const int MaxResolutionSmall = 0;
        public const int MinDistortionParams = 0;
        public const float DefaultDistortionParam = 0f;
        public const double MAX_MEAN_ERROR_FOR_QUAL_OK = 0.0;
        public const double MAX_MEAN_ERROR_FOR_QUAL_OUTSTANDING = 0.0;
        public const double MAX_RESIDUAL_ERROR_FOR_QUALITY_OUTSTANDING = 0.0;
        public const double INTERVAL_PHOTO_VALID = 0.0;
        public const double MIN_PHOTOS_FOR_QUAL_OK = 0.0;
        public const double MAX_PHOTOS_FOR_QUAL_OK = 0.0;
    }
}
