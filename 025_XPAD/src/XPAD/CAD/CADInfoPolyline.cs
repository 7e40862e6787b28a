using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using Surveying;

namespace XPAD.CAD
{
    /// <summary>
    /// The figures of the polyline that the drawing picked for it (the first entity of the
    /// drawing's selection, which it takes and empties): its vertex count, its plan and 3D
    /// lengths (the closing side too when it is closed), its highest and lowest elevation, the
    /// level difference from its first to its last vertex, and that difference over the plan
    /// length. Elevations count only where a vertex has one.
    /// </summary>
    [Activity(Label = "CADInfoPolyline")]
    public class CADInfoPolyline : BaseActivity, IOnBarListener
    {
        public CADInfoPolyline() : base(AppBarOptions.None)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.CADInfoPolyline);
            List<CadEntity> handed = MainActivity.AppActivity.Document.SystemCommonInputsData.fBookmarkedPolylineList;
            PolylineEntity polyline = handed != null && handed.Count > 0 ? handed[0] as PolylineEntity : null;
            if (handed != null)
                handed.Clear();
            List<PointRecord> vertices = polyline != null ? polyline.Vertices : new List<PointRecord>();

            double long2D = 0, long3D = 0, maxZ = 0, minZ = 0, dislevel = 0;
            bool hasZ = false;
            int sides = polyline != null && polyline.IsClosed ? vertices.Count : vertices.Count - 1;
            for (int i = 0; i < sides; i++)
            {
                XYZPoint a = vertices[i].Location, b = vertices[(i + 1) % vertices.Count].Location;
                double plan = Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
                double dz = a.Z.IsValue && b.Z.IsValue ? b.Z.Value - a.Z.Value : 0;
                long2D += plan;
                long3D += Math.Sqrt(plan * plan + dz * dz);
            }
            foreach (PointRecord vertex in vertices)
            {
                if (!vertex.Location.Z.IsValue)
                    continue;
                double z = vertex.Location.Z.Value;
                maxZ = hasZ ? Math.Max(maxZ, z) : z;
                minZ = hasZ ? Math.Min(minZ, z) : z;
                hasZ = true;
            }
            if (vertices.Count > 1 && vertices[0].Location.Z.IsValue && vertices[vertices.Count - 1].Location.Z.IsValue)
                dislevel = vertices[vertices.Count - 1].Location.Z.Value - vertices[0].Location.Z.Value;

            FindViewById<PanelIntegerInput>(Resource.Id.edtPointNumber).EditComponent.Value = vertices.Count;
            FindViewById<PanelDoubleInput>(Resource.Id.edtLong2D).EditComponent.Value = long2D;
            FindViewById<PanelDoubleInput>(Resource.Id.edtLong3D).EditComponent.Value = long3D;
            FindViewById<PanelDoubleInput>(Resource.Id.edtQtaMax).EditComponent.Value = maxZ;
            FindViewById<PanelDoubleInput>(Resource.Id.edtQtaMin).EditComponent.Value = minZ;
            FindViewById<PanelDoubleInput>(Resource.Id.edtDislevel).EditComponent.Value = dislevel;
            FindViewById<PanelDoubleInput>(Resource.Id.edtSlope).EditComponent.Value = long2D > 0 ? dislevel / long2D : 0;

            BottomBar.AddButton(BottomBarButton.OK);
            BottomBar.RegisterBarListener(this);
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
                Finish();
        }
    }
}
