// Stand-in for the Android platform: Environment and Build. External storage is a folder on this
// machine: $SURVEYING_STORAGE, else ~/.surveying/storage.
using System;

namespace Android.OS
{
    public static partial class Environment
    {
        public const string MediaMounted = "mounted";
        public static string DirectoryDownloads = "Download";
        public static string DirectoryPictures = "Pictures";
        public static string DirectoryDocuments = "Documents";
        public static string DirectoryDcim = "DCIM";

        public static string Root
        {
            get
            {
                var root = System.Environment.GetEnvironmentVariable("SURVEYING_STORAGE");
                if (string.IsNullOrEmpty(root))
                    root = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".surveying", "storage");
                System.IO.Directory.CreateDirectory(root);
                return root;
            }
        }

        public static Java.IO.File ExternalStorageDirectory => Folder("sdcard");
        public static Java.IO.File DataDirectory => Folder("data");
        public static Java.IO.File RootDirectory => Folder("system");
        public static string ExternalStorageState => MediaMounted;
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => Folder("sdcard/" + type);

        internal static Java.IO.File AppFolder(string name) => Folder("data/app/" + name);

        /// <summary>
        /// Each folder is made on the spot, so the returned File always exists; Android leaves that
        /// to the app's mkdirs.
        /// </summary>
        static Java.IO.File Folder(string relative)
        {
            var path = System.IO.Path.Combine(Root, relative);
            System.IO.Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }

    public enum BuildVersionCodes { Base = 1, GingerbreadMr1 = 10, HoneycombMr1 = 12, IceCreamSandwich = 14, IceCreamSandwichMr1 = 15, JellyBean = 16, JellyBeanMr1 = 17, JellyBeanMr2 = 18, Kitkat = 19, Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28, Q = 29, R = 30, S = 31, Tiramisu = 33 }

    public static partial class Build
    {
        public static string Manufacturer = "Stand-in";
        public static string Model = "Android stand-in";
        public static string Brand = "stand-in";
        public static string Device = "stand-in";
        public static string Product = "stand-in";
        public static string Serial = "0";
        public static string Hardware = "stand-in";
        public static class VERSION
        {
            /// <summary>
            /// Plain fields starting at API 29, so every SdkInt check takes the Q branch unless a
            /// test assigns another.
            /// </summary>
            public static BuildVersionCodes SdkInt = BuildVersionCodes.Q;
            public static string Release = "10";
        }
    }
}
