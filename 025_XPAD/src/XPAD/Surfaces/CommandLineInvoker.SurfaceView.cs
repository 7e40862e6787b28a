namespace Surveying
{
    using MIRITIA.Cad;
    using XPAD.Surfaces;

    public partial class CommandLineInvoker
    {
        /// <summary>
        /// A triangle that the surface view has just saved joins the job's surface whose id it keeps
        /// in SecondaryFlags, as ReadRecord30 joins the triangles it reads; one already there stays once.
        /// </summary>
        public void RegisterTriangle(CadEntity triangle)
        {
            foreach (CadRecord record in Surfaces)
                if (record.RecordId == triangle.SecondaryFlags && !((TSurface)record).Triangles.Contains(triangle))
                    ((TSurface)record).Triangles.Add(triangle);
        }
    }
}
