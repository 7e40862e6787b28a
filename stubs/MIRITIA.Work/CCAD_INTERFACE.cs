// Stand-in for the maker's library MIRITIA.Work: the ids of the model viewport and of layer "0",
// the first of each table.
namespace MIRITIA.Work
{
    public static class CCAD_INTERFACE
    {
        public const short VPORT_MODEL = 0;
        public const short LAYER_0_ID = 0;
    }
}
