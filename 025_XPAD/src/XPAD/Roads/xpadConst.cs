using System;

namespace XPAD.Roads
{
    /// <summary>Constants of the road computations.</summary>
    internal static class xpadConst
    {
        public const double DEG2RAD = Math.PI / 180.0;
    }
}
