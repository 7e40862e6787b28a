using System;
using Android.Views;

namespace MIRITIA.Cad
{
    /// <summary>
    /// Delegate per l'evento EventCADViewerTouch del controllo CADViewer
    /// </summary> 
    public delegate void EventCADViewerTouch(MotionEvent e, bool bZooming, float dScaleFactor, float dFocusX, float dFocusY);
}
