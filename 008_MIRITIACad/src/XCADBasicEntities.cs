namespace MIRITIA.Cad
{
    /// <summary>
    /// The entity-type numbers of the basic shapes that the app draws through XCAD (CircleEntity.EntityType);
    /// past the record types that the app's job file holds (0 to 43), so no stored record takes one. A circle is
    /// the entity type that the survey's scan circles are known by (Common.SDREF_GPSPROJ).
    /// </summary>
    public enum XCADBasicEntities
    {
        Circle = MIRITIA.Core.Common.SDREF_GPSPROJ
    }
}
