// 010's own resource ids (namespace DradeVo): the names its files use, with the ids that the app's
// merged table gives them (as 025's Resource.Designer files hold them). The drawables and the
// layout they name are under Resources/.
namespace DradeVo
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public static int ic_dropbox = 2130837776;
            public static int ic_gdrive = 2130837821;
            public static int ic_skydrive = 2130838068;
        }

        public partial class Id
        {
            public static int lwCloudFile = 2131165396;
        }

        public partial class Layout
        {
            public static int CloudJob = 2130903083;
        }
    }
}
