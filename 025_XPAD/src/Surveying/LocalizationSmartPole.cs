using System;
using Android.Graphics;
using Android.Widget;
using MIRITIA.Core;

namespace Surveying
{
    /// <summary>
    /// Three by three matrix of short values, stored row by row as M11 to M33.
    /// </summary>
    public partial struct ShortMatrix
    {
        public short M11;
        public short M12;
        public short M13;
        public short M21;
        public short M22;
        public short M23;
        public short M31;
        public short M32;
        public short M33;
    }

    internal enum ButtonState
    {
        Default = 0,
        Pressed = 1,
        Disabled = 2,
    }

    internal enum ConnectionState
    {
        Idle = 0,
        Active = 1,
        Finished = 2,
    }

    internal enum SignalLevel
    {
        Empty = 0,
        Partial = 1,
        Full = 2,
    }

    /// <summary>
    /// Survey display settings bundled together; horizontal and vertical angles carry separate
    /// angle types.
    /// </summary>
    public partial struct SurveySettings2
    {
        public MIRITIA.Core.DistanceUnits Units;
        public MIRITIA.Core.AngleType HorizontalAngleType;
        public MIRITIA.Core.AngleDirection Direction;
        public MIRITIA.Core.SlopeType SlopeMode;
        public MIRITIA.Core.StationType StationKind;
        public MIRITIA.Core.AngleType VerticalAngleType;
    }

    internal enum FixStage
    {
        Default = 0,
        Alpha = 1,
        Beta = 2,
        Gamma = 3,
        // The kind of localization the coordinate system mode screen sets up: a GPS one (its four
        // horizontal choices) or a local one (none or one point). The coordinate systems screen
        // opens it for its coordinate system and base set-up, both GPS localizations.
        GPS = Default,
        Local = Alpha,
        CoordSystem = GPS,
        BaseSet = GPS,
    }

    public enum TextSize
    {
        Default = 0,
        Small = 1,
        Medium = 2,
        Large = 3,
        // The licence tiers that LicenseManager.SaveLicenseTier stores (numbers of this build).
        New = 4,
        Activation = 5,
        Unlock = 6,
        LicOK = 7,
    }

    /// <summary>
    /// Values start at 1, so a zero default is not a named member.
    /// </summary>
    internal enum Priority
    {
        Primary = 1,
        Secondary = 2,
    }

    /// <summary>
    /// Flags: Horizontal and Vertical combine to 3 for both directions; None is 0.
    /// </summary>
    [Flags]
    internal enum SearchOptions
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
    }
}
