using System;
using Android.Widget;

namespace XPAD.Stakeout
{
    // The drawing view's handlers that the reference-line screen registers in OnCreate, written
    // after those of the surface stakeout (GPSStakeoutSurface).
    public partial class GPSReferenceLine
    {
        /// <summary>
        /// Each bit of CADOptions switches one drawing option: 0x0001 single colour, 0x0002
        /// linetypes, 0x0004 to 0x0040 point labels and symbols, 0x0080 double line width, 0x0100
        /// high-quality drawing.
        /// </summary>
        private void SetCADParameters()
        {
            cadView.UseUniqueColor = ((int)session.CadConfig.CADOptions & 0x0001) == 0x0001;
            if (cadView.UseUniqueColor)
            {
                cadView.UniqueColor = session.CadConfig.MonoColor;
            }
            cadView.UseLinetypes = ((int)session.CadConfig.CADOptions & 0x0002) == 0x0002;
            cadView.DisplayPointName = ((int)session.CadConfig.CADOptions & 0x0004) == 0x0004;
            cadView.DisplayPointCode = ((int)session.CadConfig.CADOptions & 0x0008) == 0x0008;
            cadView.DisplayPointElev = ((int)session.CadConfig.CADOptions & 0x0010) == 0x0010;
            cadView.DisplayPointSymbol = ((int)session.CadConfig.CADOptions & 0x0020) == 0x0020;
            cadView.DisplayPointDescription = ((int)session.CadConfig.CADOptions & 0x0040) == 0x0040;
            cadView.LineWidthFactor = ((int)session.CadConfig.CADOptions & 0x0080) == 0x0080 ? 2 : 1;
            cadView.HQDrawing = ((int)session.CadConfig.CADOptions & 0x0100) == 0x0100;
            cadView.ZoomAllRecalcExtView = true;
        }

        /// <summary>Closing the drawing or the map closes the screen.</summary>
        private void EndActivity(object sender, EventArgs e)
        {
            this.Finish();
        }

        // The auto-zoom button shows at the right of the drawing; the bubble moves aside for it.
        private void OnAutoZoomButtonVisible()
        {
            RelativeLayout.LayoutParams layParams = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
            layParams.RightMargin = MIRITIA.Core.Graphics.DPToPixel(this, 50);
            bubbleView.LayoutParameters = layParams;
        }

        private void OnAutoZoomButtonInvisible()
        {
            RelativeLayout.LayoutParams layParams = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
            layParams.RightMargin = 0;
            bubbleView.LayoutParameters = layParams;
        }
    }
}
