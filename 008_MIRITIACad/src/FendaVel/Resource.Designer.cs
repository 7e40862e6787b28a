// The part's resource ids (Xamarin.Android's generated Resource class): the drawables and dimension
// that the CAD viewers use.
namespace FendaVel
{
    public partial class Resource
    {
        public partial class Dimension
        {
            public static int cad_text_height = 2131034112;
        }

        public partial class Drawable
        {
            public static int ic_cadClose = 2130837504;
            public static int ic_cadClosePressed = 2130837505;
            public static int ic_collaborativepoint = 2130837506;
            public static int ic_currentpoint = 2130837507;
            public static int ic_currprism = 2130837508;
            public static int ic_datumpoint = 2130837509;
            public static int ic_labelbg9p = 2130837510;
            public static int ic_labelselbg9p = 2130837511;
            public static int ic_osnapCenter = 2130837512;
            public static int ic_osnapExtreme = 2130837513;
            public static int ic_osnapInter = 2130837514;
            public static int ic_osnapMedium = 2130837515;
            public static int ic_osnapNode = 2130837516;
            public static int ic_osnapPerp = 2130837517;
            public static int ic_osnapTang = 2130837518;
            public static int ic_stakedpoint = 2130837519;
            public static int ic_topopoint = 2130837520;
            public static int ic_topopoint_b = 2130837521;
            public static int ic_tps48 = 2130837522;
            public static int ic_user = 2130837523;
            public static int ic_zoomAll = 2130837524;
            public static int ic_zoomAllPressed = 2130837525;
            public static int ic_zoomMinus = 2130837526;
            public static int ic_zoomMinusPressed = 2130837527;
            public static int ic_zoomPlus = 2130837528;
            public static int ic_zoomPlusPressed = 2130837529;
            public static int ic_zoomWin = 2130837530;
            public static int ic_zoomWinPressed = 2130837531;
            public static int setheight = 2130837532;
            public static int setheightPressed = 2130837533;
            public static int ic_backtodefaultview = 2130837534;
            // Also in the app's Resource (the build merges the ids of the parts into the app's).
            public static int ic_autozoom = 2130837644;
            public static int ic_autozoomPressed = 2130837645;
            public static int ic_topopoint_r = 2130838138;
        }
    }
}
