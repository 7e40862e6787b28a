// Stand-in for the Android platform: Android.Resource, the platform's own resource ids (android.R),
// with the platform's values.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed partial class Drawable
        {
            public const int BtnDefault = 17301508;
            public const int IcDialogAlert = 17301543;
            public const int IcDialogInfo = 17301659;
            public const int IcMenuCloseClearCancel = 17301560;
            public const int IcMenuSend = 17301584;
            public const int IcMenuAdd = 17301555;
            public const int IcMenuManage = 17301570;
            public const int IcMenuMyPlaces = 17301576;
            public const int IcMenuRevert = 17301580;
            public const int IcMenuSave = 17301582;
        }

        public sealed partial class Id
        {
            public const int Message = 16908299;
            public const int Button1 = 16908313;
            public const int Button2 = 16908314;
            public const int Button3 = 16908315;
        }
    }
}
