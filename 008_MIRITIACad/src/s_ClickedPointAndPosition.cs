using System;
using MIRITIA.Core;

namespace MIRITIA.Cad
{

  /// <summary>
  /// This is stored as a short, and None is zero, so a default value means no command is active.
  /// </summary>
  public enum CommandStatus : short { None = 0, WindowsArea, Windows2ndPoint, SelectionArea};

  public struct ClickedPoint
  {
    public Boolean bClicked;
    public int X;
    public int Y;
  }

  public struct ClickedPosition
  {
    public Boolean bClicked;
    public XYZPoint Pos;
  }

  /// <summary>
  /// The values are fixed explicitly, so they stay stable if they are stored or compared as
  /// integers.
  /// </summary>
  public enum CurrentPositionDisplayMode : int
  {
    None = 0,
    Arrow = 1,
    Antenna = 2,
    TPS = 3,
    Profile = 4,
    GPSCircleDir = 5,
    GPSCircleSimple = 6,
    GPSScanZone = 7,
    Section = 8,
    // The view follows the position with no marker (the pole-cone screen's map): XCAD draws none for it.
    Center = 9
  }
}
