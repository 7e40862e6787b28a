namespace XPAD.TPS
{
    /// <summary>
    /// Texts of the robotic page that the language file does not give: the prefix of the prism
    /// search button and the prism type caption, which the EDM button of some instruments puts on a
    /// line of its own (see README).
    /// </summary>
    internal static class Localization
    {
        internal const string TXT_RICERCA_PRISMA = "Prism search ";
        internal const string TXT_PRISM_TYPE = "Prism type";
    }
}
