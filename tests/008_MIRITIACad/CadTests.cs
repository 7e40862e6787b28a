/*
 * Exercises the 2D viewer XCAD and the 3D surface view through their touch and zoom entry points.
 * Each 2D test builds the same viewer with ViewerOnTwoLines. It then feeds MotionEvents made by
 * Touch into OnViewerTouch or into a child control, and reads the result back through
 * GetCurrentView, Drawing2Screen, Pixel2Drawing or the OnClick event. After ZoomAll and after the
 * slider zoom, child 0 is drawn onto a blank Canvas before the view is read. The 3D tests call
 * GL3DRenderer's surface callbacks by hand, in created, changed, draw order, with null GL
 * arguments.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using MIRITIA.Cad;
using MIRITIA.Core;
using Xunit;

namespace Surveying.Tests.Cad
{
    public class CadTests
    {
        /// <summary>
        /// Builds a one-pointer event: the x and y arrays each hold a single coordinate.
        /// </summary>
        static MotionEvent Touch(MotionEventActions action, int x, int y) => new MotionEvent(action, new float[] { x }, new float[] { y });

        /// <summary>A 2D viewer showing all of two lines, with one frame drawn.</summary>
        static XCAD ViewerOnTwoLines()
        {
            var cad = new XCAD(new Activity());
            // The lines are added inside the regeneration handler, so they are what ZoomAll
            // measures. Together they span x 0..100 and y 0..50.
            cad.OnRegenDrawing += (s, e) =>
            {
                cad.DrawLine(0, 0, 0, 100, 0, 0, 1, 0, 1, 1, DrawingMode.cdmNormal);
                cad.DrawLine(100, 0, 0, 100, 50, 0, 1, 0, 1, 1, DrawingMode.cdmNormal);
            };
            // The viewer's child 0 is drawn once after ZoomAll; the slider test redraws it the
            // same way after zooming.
            cad.ZoomAll(true);
            ((View)cad.GetChildAt(0)).Draw(new Canvas());
            return cad;
        }

        /// <summary>
        /// A Down and an Up on the same pixel, with no Move between them, count as a tap.
        /// </summary>
        [Fact]
        public void ZoomAllShowsEveryEntityAndATapGivesTheDrawingPointUnderIt()
        {
            XCAD cad = ViewerOnTwoLines();
            RectangleD view = cad.GetCurrentView();
            // The inequalities are strict, so ZoomAll leaves a margin on every side of the 0..100
            // by 0..50 extent.
            Assert.True(view.X1 < 0 && view.Y1 < 0 && view.X2 > 100 && view.Y2 > 50);

            int x, y;
            // Drawing2Screen gives whole pixels, so the tapped point can differ from (100, 50) by
            // up to one pixel's worth of drawing units.
            cad.Drawing2Screen(100, 50, 0, out x, out y);
            double clickedX = 0, clickedY = 0;
            cad.OnClick += (dX, dY) => { clickedX = dX; clickedY = dY; };
            cad.OnViewerTouch(Touch(MotionEventActions.Down, x, y), false, 1, 0, 0);
            cad.OnViewerTouch(Touch(MotionEventActions.Up, x, y), false, 1, 0, 0);

            // The tolerance is one pixel converted to drawing units, which matches the rounding
            // done by Drawing2Screen.
            double pixel = cad.Pixel2Drawing(1);
            Assert.Equal(100, clickedX, pixel);
            Assert.Equal(50, clickedY, pixel);
        }

        [Fact]
        public void DragPansTheViewAndGivesNoTap()
        {
            XCAD cad = ViewerOnTwoLines();
            RectangleD before = cad.GetCurrentView();
            // Taken before the drag. A pan does not change the scale, so the same value still
            // holds afterwards.
            double hundredPixels = cad.Pixel2Drawing(100);
            bool tapped = false;
            cad.OnClick += (dX, dY) => tapped = true;

            cad.OnViewerTouch(Touch(MotionEventActions.Down, 300, 300), false, 1, 0, 0);
            // The Move shifts the pointer 100 pixels in x and 0 in y before the Up.
            cad.OnViewerTouch(Touch(MotionEventActions.Move, 400, 300), false, 1, 0, 0);
            cad.OnViewerTouch(Touch(MotionEventActions.Up, 400, 300), false, 1, 0, 0);

            // Dragging right by 100 pixels moves the view left by 100 pixels' worth of drawing.
            RectangleD after = cad.GetCurrentView();
            Assert.False(tapped);
            // The tolerance of 0.01 * hundredPixels is one pixel in drawing units.
            Assert.Equal((before.X1 + before.X2) / 2 - hundredPixels, (after.X1 + after.X2) / 2, 0.01 * hundredPixels);
            // The vertical centre must not move, because the drag had no y component.
            Assert.Equal((before.Y1 + before.Y2) / 2, (after.Y1 + after.Y2) / 2, 0.01 * hundredPixels);
        }

        [Fact]
        public void ATapAfterTheZoomSliderIsATapAndZoomsNoMore()
        {
            XCAD cad = ViewerOnTwoLines();
            MIRITIA.Components.UI.VerticalSeekBar slider = null;
            // Scans every child and keeps the last VerticalSeekBar it finds.
            for (int i = 0; i < cad.ChildCount; i++)
                slider = cad.GetChildAt(i) as MIRITIA.Components.UI.VerticalSeekBar ?? slider;
            // The width of the zoom-all view, against which the slider zoom is measured.
            double width = cad.GetCurrentView().X2 - cad.GetCurrentView().X1;

            // A quarter of the way down the slider is 75, a zoom-in by 5.5.
            slider.OnTouchEvent(Touch(MotionEventActions.Down, 0, slider.Height / 4));
            slider.OnTouchEvent(Touch(MotionEventActions.Up, 0, slider.Height / 4));
            ((View)cad.GetChildAt(0)).Draw(new Canvas());
            RectangleD zoomed = cad.GetCurrentView();
            // The tolerance is relative: a millionth of the original width.
            Assert.Equal(width / 5.5, zoomed.X2 - zoomed.X1, width * 1e-6);

            bool tapped = false;
            cad.OnClick += (dX, dY) => tapped = true;
            cad.OnViewerTouch(Touch(MotionEventActions.Down, 300, 300), false, 1, 0, 0);
            cad.OnViewerTouch(Touch(MotionEventActions.Up, 300, 300), false, 1, 0, 0);

            Assert.True(tapped);
            // The view width after the tap must equal the zoomed width, so the slider's zoom is
            // not applied a second time.
            Assert.Equal(zoomed.X2 - zoomed.X1, cad.GetCurrentView().X2 - cad.GetCurrentView().X1, width * 1e-6);
        }

        [Fact]
        public void WithoutTheTemporaryLayerAZoomWindowStillZooms()
        {
            XCAD cad = ViewerOnTwoLines();
            // The temporary layer is switched off before the zoom-window tool is picked.
            cad.SetTemporaryLayer(false);
            // Clicks the child whose image is ic_zoomWin, which puts the viewer in zoom-window
            // mode.
            for (int i = 0; i < cad.ChildCount; i++)
                if ((cad.GetChildAt(i) as Android.Widget.ImageView)?.ImageResource == FendaVel.Resource.Drawable.ic_zoomWin)
                    cad.GetChildAt(i).PerformClick();
            int x1, y1, x2, y2;
            cad.Drawing2Screen(0, 0, 0, out x1, out y1);
            // The window runs from (0,0) to (50,25), the lower-left quarter of the two lines'
            // extent.
            cad.Drawing2Screen(50, 25, 0, out x2, out y2);

            cad.OnViewerTouch(Touch(MotionEventActions.Down, x1, y1), false, 1, 0, 0);
            cad.OnViewerTouch(Touch(MotionEventActions.Move, x2, y2), false, 1, 0, 0);
            cad.OnViewerTouch(Touch(MotionEventActions.Up, x2, y2), false, 1, 0, 0);

            RectangleD view = cad.GetCurrentView();
            // X2 now lies between 50 and 100, so the view shrank to about the window rather than
            // staying at the full extent, whose X2 was above 100.
            Assert.True(view.X1 < 0 && view.X2 > 50 && view.X2 < 100);
        }

        [Fact]
        public void The3DViewLoadsItsSceneNormalisedAndTurnsItsAxisViewWithIt()
        {
            var view = new GL3DSurfaceView(new Activity());
            var axis = new GL3DSurfaceView(new Activity());
            view.SetAxisSurfaceView(axis);
            GLText label = null;
            // The scene extent runs from (100,200,0) to (140,220,10). Its centre is (120,210,5)
            // and its sides are 40, 20 and 10.
            view.OnGetSceneParameters += (out Rectangle3D rect) => rect = new Rectangle3D(100, 200, 0, 140, 220, 10);
            view.OnLoadEntities += (renderer, list) =>
            {
                var line = new GLLine();
                line.SetVerts(renderer, 100, 200, 0, 140, 220, 10);
                list.Add(line);
                list.Add(label = new GLText(renderer, "P1", 140, 220, 10, 0.1));
            };

            // Surface created, then resized to 800x400, then FrontView, then one frame.
            GL3DRenderer r = view.GetRenderer();
            r.OnSurfaceCreated(null, null);
            r.OnSurfaceChanged(null, 800, 400);
            view.FrontView();
            r.OnDrawFrame(null);

            // The extent's centre (120, 210, 5) goes to the origin and its largest side (40) to 2.
            Assert.True(r.Ready);
            // The label sits at (140,220,10). Minus the centre that is (20,10,5), and times 2/40
            // that gives (1, 0.5, 0.25).
            Assert.Equal(new[] { 1f, 0.5f, 0.25f }, new[] { label.x, label.y, label.z });
            // FrontView leaves the axis renderer at a Y angle of -90.
            Assert.Equal(-90f, axis.GetRenderer().mAngleY);
        }

        [Fact]
        public void DoubleTapOnTheMiddleOfA3DViewBelowTheTopKeepsTheCentre()
        {
            var view = new GL3DSurfaceView(new Activity());
            // The view is 800 wide and 400 tall, with its top 100 pixels down; the surface size
            // set next matches.
            view.Layout(0, 100, 800, 500);
            GL3DRenderer r = view.GetRenderer();
            r.OnSurfaceChanged(null, 800, 400);

            // (400,200) is the middle of the view in its own coordinates. The 100-pixel offset of
            // its top must not shift the centre.
            view.DoubleTab(Touch(MotionEventActions.Down, 400, 200));

            // The centre pixel maps to (0,0) in scene coordinates, to 4 decimal places.
            r.CalculateCoords(400, 200, out float x, out float y);
            Assert.Equal(0f, x, 4);
            Assert.Equal(0f, y, 4);
        }
    }
}
