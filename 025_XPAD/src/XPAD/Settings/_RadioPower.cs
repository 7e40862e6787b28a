namespace XPAD.Settings
{
    /// <summary>The radio's power as the receivers read it: above 0 is high.</summary>
    internal static class _RadioPower
    {
        public const short _LOW = 0, _HIGH = 1;
    }
}
