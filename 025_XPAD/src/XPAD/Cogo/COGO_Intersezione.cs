using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using XPAD.Survey;
using Surveying;

namespace XPAD.Cogo
{
    /// <summary>
    /// COGO intersection: two parameter pages (IntersezioneParamFragment, first and second set)
    /// and a result page (IntersezioneResultFragment). The method chosen on the first page sets
    /// what each set gives: 0 a distance from a point for both (two circles), 1 a distance for the
    /// first and an azimuth for the second (a circle and a line), 2 an azimuth from a point for
    /// both (two lines), 3 two points for both (two lines). A line is moved sideways by its set's
    /// offset, to the right when the left/right button says right.
    /// </summary>
    [Activity(Label = "COGO_Intersezione")]
    public class COGO_Intersezione : BaseTabFormActivity, ToolBar.IOnBarListener
    {
        public COGO_Intersezione()
            : base(AppBarOptions.None) { }

        const short PageFirst = 0;
        const short PageSecond = 1;
        const short PageResult = 2;

        const short ButtonExit = 0;
        const short ButtonStore = 1;

        internal const int MethodDistanceDistance = 0;
        internal const int MethodDistanceAzimuth = 1;
        internal const int MethodAzimuthAzimuth = 2;
        internal const int MethodPointsPoints = 3;

        private short storePointRequestCode = 1123;

        /// <summary>The captions of the parameter pages; the result page reads the same strings as Labels.</summary>
        internal string[] Strings;
        internal string[] Labels { get { return Strings; } }
        internal string[] TabTitles = new string[3];

        /// <summary>The first parameter set; its method combo is the method of the intersection.</summary>
        internal IntersezioneParamFragment InputFragment;
        internal IntersezioneParamFragment SecondFragment;
        internal IntersezioneResultFragment ResultFragment;

        internal View vBottom;
        internal PanelLabelInput pointIdInput;

        internal XYZPoint intersectionPoint;
        internal XYZPoint intersectionPoint2;
        internal int solutions;
        internal bool first_is_target = true;
        // The intersection is found in the plane: the points found carry no elevation.
        internal bool compute_only_planimetry = true;
        internal bool update_from_target;

        private CommandLineInvoker document;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Strings = LanguageManager.LoadStrings("COGO_Intersezione.json");
            this.SetContentView(Resource.Layout.cogo_intersezione);

            document = MainActivity.AppActivity.Document;

            vBottom = FindViewById(Resource.Id.Intersezione_Bottom);
            pointIdInput = FindViewById<PanelLabelInput>(Resource.Id.Intersezione_PointId);

            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButton(BottomBarButton.Save);
            ((ToolBar)BottomBar).RegisterBarListener(this);

            PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);
            PageControl = (ViewPager)FindViewById<AdvanceViewPager>(Resource.Id.Intersezione_TabPager);
            PageControl.Adapter = PageAdapter;
            // All pages are kept alive, so the result page can read both parameter pages.
            PageControl.OffscreenPageLimit = TabTitles.Length;
            Indicator = (PageIndicator)FindViewById<TabPageIndicator>(Resource.Id.Intersezione_Indicator);
            Indicator.SetViewPager(PageControl);
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender != BottomBar) return;
            switch (position)
            {
                case ButtonExit:
                    SetResult(Result.Ok);
                    Finish();
                    break;
                case ButtonStore:
                    if (solutions > 0)
                    {
                        Intent intent = new Intent(this, typeof(StorePoint));
                        intent.PutExtra("FromCOGO", true);
                        intent.PutExtra("ShowPointType", false);
                        intent.PutExtra("TopoPointName", document.NextPointName());
                        intent.PutExtra("TopoPointKey", "");
                        intent.PutExtra("TopoPointDesc", "");
                        intent.PutExtra("TopoPointAddSym", true);
                        StartActivityForResult(intent, storePointRequestCode);
                    }
                    break;
            }
        }

        /// <summary>Stores the point shown as a survey point, at the head of the job's points.</summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode != storePointRequestCode || resultCode != Result.Ok) return;

            string name = data.GetStringExtra("TopoPointName") ?? "";
            TTopoPoint topopoint = new TTopoPoint();
            topopoint.PointName = name.Length == 0 ? document.NextPointName() : name;
            topopoint.PointCode = data.GetStringExtra("TopoPointKey");
            topopoint.PointDesc = data.GetStringExtra("TopoPointDesc");
            topopoint.XYZData = true;
            topopoint.PointPosition = first_is_target ? intersectionPoint : intersectionPoint2;
            document.Survey.TopoPoints.Insert(0, topopoint);
        }

        /// <summary>
        /// Reads both parameter sets and intersects them; the result page is refreshed. Runs on every
        /// change of a parameter page; a page not created yet leaves the result as it was.
        /// </summary>
        internal void CalcolaSoluzioneAlternativaSempliceSpeciale()
        {
            if (InputFragment == null || InputFragment.view == null || SecondFragment == null || SecondFragment.view == null)
                return;

            int method = InputFragment.PointsSource.ComboComponent.SelectedItemPosition;
            TTopoPoint a1 = InputFragment.firstPointInput.PointSelected, a2 = InputFragment.secondPointInput.PointSelected;
            TTopoPoint b1 = SecondFragment.firstPointInput.PointSelected, b2 = SecondFragment.secondPointInput.PointSelected;

            solutions = 0;
            if (a1 != null && b1 != null &&
                (method != MethodPointsPoints || (a2 != null && b2 != null)))
            {
                solutions = Intersect(method,
                    a1.PointPosition, a2 == null ? a1.PointPosition : a2.PointPosition,
                    InputFragment.DistanceValue, InputFragment.azimuthInput.EditComponent.Value, SignedOffset(InputFragment),
                    b1.PointPosition, b2 == null ? b1.PointPosition : b2.PointPosition,
                    SecondFragment.DistanceValue, SecondFragment.azimuthInput.EditComponent.Value, SignedOffset(SecondFragment),
                    out intersectionPoint, out intersectionPoint2);
            }

            if (ResultFragment != null && ResultFragment.view != null && solutions > 0)
                ResultFragment.RefreshResults();
        }

        static double SignedOffset(IntersezioneParamFragment f)
        {
            return f.directionInput.LeftRightButton.RightDirection ? f.OffsetValue : -f.OffsetValue;
        }

        /// <summary>
        /// Intersects the two sets of the method in the plane (X east, Y north, azimuths from north
        /// clockwise, offsets positive to the right of the line's direction). A set gives a circle
        /// (centre p1, radius distance) or a line (through p1 with the azimuth, or through p1 and p2),
        /// as the class says. Gives the number of points found (0, 1 or 2): two lines give one (none
        /// when parallel); a circle and a line, or two circles, give two, one when they touch, none
        /// when they miss. The points carry no elevation.
        /// </summary>
        internal static int Intersect(int method,
            XYZPoint a1, XYZPoint a2, double distanceA, double azimuthA, double offsetA,
            XYZPoint b1, XYZPoint b2, double distanceB, double azimuthB, double offsetB,
            out XYZPoint p1, out XYZPoint p2)
        {
            p1 = new XYZPoint();
            p2 = new XYZPoint();
            switch (method)
            {
                case MethodDistanceDistance:
                    return Maths.IntersectCircles(a1, distanceA, b1, distanceB, out p1, out p2);
                case MethodDistanceAzimuth:
                    return IntersectLineCircle(LineByAzimuth(b1, azimuthB, offsetB), a1, distanceA, out p1, out p2);
                case MethodAzimuthAzimuth:
                    return IntersectLines(LineByAzimuth(a1, azimuthA, offsetA), LineByAzimuth(b1, azimuthB, offsetB), out p1);
                case MethodPointsPoints:
                    return IntersectLines(LineByPoints(a1, a2, offsetA), LineByPoints(b1, b2, offsetB), out p1);
            }
            return 0;
        }

        // A line as a point on it and a unit direction (x, y, dx, dy); null when it has no direction.
        static double[] LineByAzimuth(XYZPoint p, double azimuth, double offset)
        {
            return Line(p.X, p.Y, Math.Sin(azimuth), Math.Cos(azimuth), offset);
        }

        static double[] LineByPoints(XYZPoint p, XYZPoint q, double offset)
        {
            double length = Math.Sqrt((q.X - p.X) * (q.X - p.X) + (q.Y - p.Y) * (q.Y - p.Y));
            if (length == 0) return null;
            return Line(p.X, p.Y, (q.X - p.X) / length, (q.Y - p.Y) / length, offset);
        }

        // The right of the direction (dx, dy) is (dy, -dx).
        static double[] Line(double x, double y, double dx, double dy, double offset)
        {
            return new double[] { x + offset * dy, y - offset * dx, dx, dy };
        }

        static int IntersectLines(double[] l1, double[] l2, out XYZPoint p)
        {
            p = new XYZPoint();
            if (l1 == null || l2 == null) return 0;
            double cross = l1[2] * l2[3] - l1[3] * l2[2];
            if (Math.Abs(cross) < 1e-12) return 0;
            double t = ((l2[0] - l1[0]) * l2[3] - (l2[1] - l1[1]) * l2[2]) / cross;
            p.X = l1[0] + t * l1[2];
            p.Y = l1[1] + t * l1[3];
            return 1;
        }

        static int IntersectLineCircle(double[] l, XYZPoint c, double r, out XYZPoint p1, out XYZPoint p2)
        {
            p1 = new XYZPoint();
            p2 = new XYZPoint();
            if (l == null) return 0;
            // The foot of the centre on the line, and half the chord.
            double t = (c.X - l[0]) * l[2] + (c.Y - l[1]) * l[3];
            double fx = l[0] + t * l[2], fy = l[1] + t * l[3];
            double d2 = (c.X - fx) * (c.X - fx) + (c.Y - fy) * (c.Y - fy);
            double h2 = r * r - d2;
            if (h2 < -1e-10) return 0;
            double h = h2 > 0 ? Math.Sqrt(h2) : 0;
            p1.X = fx - h * l[2]; p1.Y = fy - h * l[3];
            p2.X = fx + h * l[2]; p2.Y = fy + h * l[3];
            return h == 0 ? 1 : 2;
        }

        public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
            private COGO_Intersezione owner;

            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, COGO_Intersezione activity) : base(fm)
            {
                owner = activity;
            }

            /// <summary>Each page fragment is created once and kept on the owner, which reads its fields.</summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                switch (position)
                {
                    case PageFirst:
                        if (owner.InputFragment == null) owner.InputFragment = new IntersezioneParamFragment(owner, true);
                        return owner.InputFragment;
                    case PageSecond:
                        if (owner.SecondFragment == null) owner.SecondFragment = new IntersezioneParamFragment(owner, false);
                        return owner.SecondFragment;
                    case PageResult:
                        if (owner.ResultFragment == null) owner.ResultFragment = new IntersezioneResultFragment(owner);
                        return owner.ResultFragment;
                }
                return new Android.Support.V4.App.Fragment();
            }

            public override int Count
            {
                get { return owner.TabTitles.Length; }
            }

            public string GetTitle(int position)
            {
                return owner.TabTitles[position % owner.TabTitles.Length] ?? "";
            }

            public bool IsVisible(int position)
            {
                return true;
            }
        }
    }
}
