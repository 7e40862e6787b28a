// 003's own resource ids (namespace ObdeRo): the names its files use, with the ids that the app's
// merged table gives them (as 025's Resource.Designer files hold them). The layout they name is
// under Resources/.
namespace ObdeRo
{
    public partial class Resource
    {
        public partial class Id
        {
            public static int wvNews = 2131166492;
        }

        public partial class Layout
        {
            public static int NewUpdateActivity = 2130903400;
        }
    }
}
