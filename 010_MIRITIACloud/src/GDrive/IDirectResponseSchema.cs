/*
 * Contract for GDrive types that expose a settable ETag string.
 */
namespace MIRITIA.Cloud.GDrive
{
    public interface IDirectResponseSchema
    {
        string ETag { get; set; }
    }
}
