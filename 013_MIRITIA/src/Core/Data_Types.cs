using System;
using Android.OS;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.App;

using MIRITIA.Core;
using System.Globalization;

namespace MIRITIA.Core
{
  /// <summary>
  /// A double plus a flag that tells a real value apart from an unset zero.
  /// </summary>
  public struct XDouble
  {
    public double Value;
    public bool IsValue;        // Value is filled out

    /// <summary>No value (NaN, not filled out).</summary>
    public static readonly XDouble NaN = new XDouble(double.NaN, false);

    public XDouble(double dValue, bool bValue)
    {
      Value = dValue;
      IsValue = bValue;
    }

    public void Reset()
    {
      Value = 0;
      IsValue = false;
    }

    /// <summary>The value alone, as the app's code casts it.</summary>
    public static explicit operator double(XDouble value)
    {
      return value.Value;
    }
  }

  public struct XYPoint
  {
    public double X;
    public double Y;

    public XYPoint(double dX, double dY)
    {
      X = dX;
      Y = dY;
    }
  }

  public struct XYZPoint
  {
    public double X;
    public double Y;
    public XDouble Z;

    public XYZPoint(double dX, double dY, double dZ, bool bZ)
    {
      X = dX;
      Y = dY;
      // All fields of a struct must be assigned in its constructor, so Z is filled field by field.
      Z.Value = dZ;
      Z.IsValue = bZ;
    }

    /// <summary>A point with an elevation.</summary>
    public XYZPoint(double dX, double dY, double dZ) : this(dX, dY, dZ, true)
    {
    }

    public void Reset()
    {
      X = 0;
      Y = 0;
      Z.Reset();
    }
  }

  /// <summary>
  /// Latitude and Longitude are in radians, as the range check in ValidPosition shows.
  /// </summary>
  public struct GPSPosition
  {
    // The value of a coordinate not known: the one Reset leaves, which ValidPosition refuses.
    public const double UNKNOW_POSITION = 0;
    // Handed on in place of a heading or an accuracy that a position does not carry.
    public const double AngleNotUsed = -1;
    public const double AccuracyNotUsed = -1;

    public double Latitude;
    public double Longitude;
    public double Height;
    // The flag the e-sounder survey hands its drawing as the trail (show) and the whole overlay
    // (hide) choice. Nothing in the source says when it is set, so it is false: no trail, only
    // the last marker hidden (a property, so positions are still assigned by their three fields).
    public bool GMAModule { get { return false; } }

    public GPSPosition(double dLat, double dLon, double dHeight)
    {
      Latitude = dLat;
      Longitude = dLon;
      Height = dHeight;
    }

    public void Reset()
    {
      Latitude = 0;
      Longitude = 0;
      Height = 0;
    }

    /// <summary>
    /// Both coordinates within 0.0001 of zero are treated as unset, which is the state Reset
    /// leaves. Otherwise latitude must be within plus or minus pi/2 and longitude within plus or
    /// minus pi. For example, lat 0.5 with lon 3.2 fails because 3.2 is greater than pi.
    /// </summary>
    public bool ValidPosition()
    {
      if (Math.Abs(Latitude) <= 0.0001 && Math.Abs(Longitude) <= 0.0001)
        return (false);
      if (Math.Abs(Latitude) <= Math.PI / 2 && Math.Abs(Longitude) <= Math.PI)
        return (true);
      return (false);
    }

    /// <summary>
    /// Height is ignored. Angles must match within 1e-7.
    /// </summary>
    public Boolean SamePosition2D(GPSPosition pos)
    {
      if (Maths.SameValue(Latitude, pos.Latitude, 0.0000001) &&
          Maths.SameValue(Longitude, pos.Longitude, 0.0000001))
        return (true);
      return (false);
    }

    /// <summary>
    /// Adds a height match within 0.001 to the 2D test.
    /// </summary>
    public Boolean SamePosition(GPSPosition pos)
    {
      if (Maths.SameValue(Latitude, pos.Latitude, 0.0000001) &&
          Maths.SameValue(Longitude, pos.Longitude, 0.0000001) &&
          Maths.SameValue(Height, pos.Height, 0.001))
        return (true);
      return (false);
    }
  }

  /// <summary>
  /// The constructor takes X1, Y1, X2, Y2 in that order, while the fields are declared in a
  /// different order.
  /// </summary>
  public struct RectangleD
  {
    public double X1;
    public double X2;
    public double Y1;
    public double Y2;

    public RectangleD(double dX1, double dY1, double dX2, double dY2)
    {
      X1 = dX1;
      Y1 = dY1;
      X2 = dX2;
      Y2 = dY2;
    }
  }

  public struct Rectangle3D
  {
    public double X1;
    public double X2;
    public double Y1;
    public double Y2;
    public double Z1;
    public double Z2;

    public Rectangle3D(double dX1, double dY1, double dZ1, double dX2, double dY2, double dZ2)
    {
      X1 = dX1;
      Y1 = dY1;
      Z1 = dZ1;

      X2 = dX2;
      Y2 = dY2;
      Z2 = dZ2;
    }
  }

  public class NumberFormatSettings
  {
    public NumberFormatInfo nfi;
    public DateTimeFormatInfo dtfi;
    // Number patterns the app's reports and lists write with nfi: metres to the millimetre, three
    // and six decimals, and decimal degrees to eight decimals.
    public string format = "0.000", Dcml3 = "0.000", Dcml6 = "0.000000", Angle = "0.00000000";

    /// <summary>
    /// Passing false ignores the device's user overrides, so formatting does not depend on the
    /// phone's regional settings. A new CultureInfo is writable, which lets the patterns below be
    /// changed.
    /// </summary>
    public NumberFormatSettings()
    {
      // Determine if we need to override the number format
      CultureInfo ci = new CultureInfo("en-US", false);
      nfi = ci.NumberFormat;
      // No thousands separator and a dot decimal. For example, 12345.6 formats as "12345.6".
      nfi.NumberGroupSeparator = "";
      nfi.NumberDecimalSeparator = ".";
      dtfi = ci.DateTimeFormat;
      dtfi.ShortTimePattern = "HH:mm";
      dtfi.LongTimePattern = "HH:mm:ss";
      dtfi.ShortDatePattern = "dd-MM-yy";
      dtfi.LongDatePattern = "dd-MM-yyyy";
    }

    /// <summary>
    /// Changes the shared DateTimeFormatInfo, so every later use of dtfi sees the new patterns.
    /// </summary>
    public void SetTimeFormat(string sShort, string sLong)
    {
      dtfi.ShortTimePattern = sShort;
      dtfi.LongTimePattern = sLong;
    }

    public void SetDateFormat(string sShort, string sLong)
    {
      dtfi.ShortDatePattern = sShort;
      dtfi.LongDatePattern = sLong;
    }

    /// <summary>
    /// Combined patterns are joined by one space. With the defaults this gives "dd-MM-yy HH:mm".
    /// </summary>
    public string DateShortTimeShortFormat
    {
      get { return (dtfi.ShortDatePattern + " " + dtfi.ShortTimePattern); }
    }
    public string DateShortTimeLongFormat
    {
      get { return (dtfi.ShortDatePattern + " " + dtfi.LongTimePattern); }
    }
    public string DateLongTimeShortFormat
    {
      get { return (dtfi.LongDatePattern + " " + dtfi.ShortTimePattern); }
    }
    public string DateLongTimeLongFormat
    {
      get { return (dtfi.LongDatePattern + " " + dtfi.LongTimePattern); }
    }
  }

  public class StyleManager
  {
		public ApplicationStyle Application_Style;
		public int Application_Theme;

    public int DialogTitle_Style;
    public int Dialog_Style;
    public int Dialog_Style_SmallText;
    public int DialogProgress_Style;
    public int DialogMenu_Style;
    public int DialogPickDate_Style;
    public int Dialog_ButtonSelectionStyle;
    public int Toast_Style;
    public int TextChecked_Style;
    public int TextUnChecked_Style;

    public int NormalFont;
    public int NormalFontSmall;
    public int NormalFontXSmall;
    public int BoldFont;
    public int BoldFont_White;
    public int BoldFont_Blue;
    public int BoldFontLarge;
    /// <summary>
    /// Zero means no custom progress drawable. ProgressDialogTask checks for that.
    /// </summary>
    public int ProgressBarStyle;
    public int ButtonStyle;
    public int BottomBarButtonStyle;
    public int SelectionColor;
    public int DimNormalFont;
    public int DimXSmallFont;

    public StyleManager()
    {
    }
  }
}
