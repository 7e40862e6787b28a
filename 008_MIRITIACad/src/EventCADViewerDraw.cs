using System;
using Android.Graphics;

namespace MIRITIA.Cad
{
    /// <summary>
    /// Delegate per l'evento EventCADViewerDraw del controllo CADViewer
    /// </summary> 
    public delegate void EventCADViewerDraw(Canvas canvas);
}
