/*
 * Declares value types, enums and delegate signatures for the map and UI controls. Gesture and
 * repaint modes are stored as short. A tapped point pairs a click flag with integer coordinates,
 * and a view parameter struct holds two scales and two offsets.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Runtime;

using Path = System.IO.Path;
using File = System.IO.File;

using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using Java.IO;
using Java.Lang;

namespace MIRITIA.Components.UI
{
    public enum GestureMode : short { None, Pan, Zoom, ZoomWindow, SelectionWindow }
    public enum RepaintMode : short { None, Regen, Repaint, RepaintScale }
    public delegate void BatteryDeviceInfoProc();
    public delegate bool KeyDown_EventHandler(Keycode keyCode, KeyEvent e);
    public delegate void ShowCustomKeyboard_EventHandler(TextEdit edit, string caption, EventHandler OnBeforeShowKeyboard);

    public struct ClickedPoint
    {
        public bool bClicked;
        public int X;
        public int Y;
    }

    public delegate void EventViewerDraw(Canvas canvas);

    /// <summary>
    /// Each option is its own bit, so options combine with |: Time | Weather is 5, and None (0)
    /// means no option is set.
    /// </summary>
    [Flags]
    public enum AppBarOptions : int
    {
        None = 0,
        Time = 1,
        DeviceBattery = 2,
        Weather = 4,
        BluetoothRSSI = 8
    };

    public delegate void LogoClickProc();
    public delegate void SelectCompleteProc(Result resultCode, Intent data);

    public struct TViewParameters
    {
        public double dScale;
        public double dScaleY;
        public double iDeltaX;
        public double iDeltaY;
    }
}
