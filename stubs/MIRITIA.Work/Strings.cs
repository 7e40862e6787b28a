// Stand-in for the maker's library MIRITIA.Work: the name of the language form that lists the
// accumulated changes, the name of the layer of added entities, and the value given in place of a
// layer's order when there is none (-1, as a layer's handle before it is stored).
namespace MIRITIA.Work
{
    public static class Strings
    {
        public const string ID_list_string_accumulated_changes = "list_string_accumulated_changes";
        public const string c_lay_added = "ADDED";
        public const int NO_CONFIGURATION = -1;
    }
}
