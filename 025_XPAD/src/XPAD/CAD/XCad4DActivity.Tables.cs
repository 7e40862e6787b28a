using Android.Widget;

using MIRITIA.Cad;
using MIRITIA.Core;
using Surveying;
using XPAD.Survey;

namespace XPAD.CAD
{
    /// <summary>
    /// The drawing screen's own numbering that its pieces use and that no file gives (request
    /// codes of the screens it opens, its extras and results, the places of its captions in the
    /// VGPS_Buttons strings): plain values that keep the pieces consistent (see README), and the
    /// small steps that the result handler hands on to.
    /// </summary>
    public partial class XCad4DActivity
    {
        /// <summary>The request codes of the screens that the drawing opens, as OnActivityResult tells them apart.</summary>
        internal enum ConstantCons
        {
            XCAD4D_GLMapChangeView = 1,
            XCAD4D_CADChangeView,
            XCAD4D_CADSettingsView,
            XCAD4D_CADShowZoomAll,
            XCAD4D_CADImportDXF,
            XCAD4D_ProjAdvanceView,
            XCAD4D_MapMarkerAdd,
            XCAD4D_CADTInfoMapMarkerView,
            XCAD4D_CADTInfoView,
            XCAD4D_GLMapTInfoView,
            XCAD4D_CADAddNote,
            XCAD4D_MapImp,
            XCAD4D_MapDownl,
            XCAD4D_CADAddText,
        }

        /// <summary>The drawing's own bottom bar buttons.</summary>
        internal enum ENUM_BUTTONS
        {
            NORTH,
            CENTER_POSITION,
            ZOOM_IN,
            ZOOM_OUT,
            FIT2SCAL_IN,
            FIT2SCAL_OUT,
            FULLSCREEN,
            MAP,
            QUICKACTIONS,
            ADD_POINT,
            ADD_POINT_END,
            ADD_COORD_POINT,
            SEL_POINT,
            SEL_MULTISELECT,
            SEL_POINT_FREE,
            MENU,
        }

        /// <summary>The kinds of object whose line or arc the picking steps draw as selected.</summary>
        internal enum enumCADObjectType { NONE, DIRECTION }

        /// <summary>The row and column handling offered for a picked polyline.</summary>
        internal enum enumPolyLine { ROw, COlumn }

        /// <summary>Places of the input steps' captions in the screen's VGPS_Buttons strings,
        /// after the places (0-23) that the bottom bar's captions take.</summary>
        internal static class MultiLanguages
        {
            public const int STRING_definir2 = 24;
            public const int STRING_anterior = 25;
            public const int STRING_georeferencacao = 26;
            public const int STRING_definir_pt_canto_img = 27;
        }

        /// <summary>Places of the information steps' captions in the VGPS_Buttons strings, after MultiLanguages'.</summary>
        internal static class TXCad4DLS
        {
            public const int SearchPoint = 28;
            public const int Area = 29;
            public const int AreaGrid = 30;
            public const int PointToStr = 31;
            public const int AreaGround = 32;
            public const int Perimeter = 33;
            public const int Length = 34;
            public const int NumPoints = 35;
            public const int ApplicationName = 36;
            public const int ToBeProcessed = 37;
            public const int SelectPolylineForEdit = 38;
        }

        /// <summary>The extras that the screens opened by the drawing hand back.</summary>
        public const string PARAM_CHANGE_CAD_LAYOUT = "_changelayout";
        public const string PARAM_VIEW_ZOOMALL = "_zoomall";
        public const string PARAM_DXF_OR_SHP = "_dxfshp";
        public const string PARAM_PIC_FILE_NAME = "_picfile";

        /// <summary>The results of the map marker editor and of the offline map dialog (which answers Ok).</summary>
        public const int RESULT_PROJ_MAP_MARKER = (int)Android.App.Result.FirstUser;
        public const int RESULT_PROJ_DOWNLOAD_MAP = (int)Android.App.Result.Ok;

        /// <summary>The lowest zoom of an offline map when the dialog gives none (the zoom it opens at).</summary>
        private const int MAP_DEFAULT_ZOOM = 5;

        /// <summary>Once a screen that the drawing opened returns, the drawing's bar is laid out again.</summary>
        private void LoadQAToolBarForMACADSelection()
        {
            ResetToolbarLayout();
        }

        /// <summary>A picture taken for a note goes into the field book as a note that names its file.</summary>
        private void PostNoteAudio(string fileName)
        {
            surveyContext.Survey.AddNote(fileName);
        }

        /// <summary>The name given to a polyline becomes its label; it is saved and drawn again.
        /// A polyline keeps no note.</summary>
        private void PostEntityAudio(CadEntity ent, string name, string note)
        {
            PolylineEntity polyline = (PolylineEntity)ent;
            polyline.Label = name;
            polyline.Save(surveyContext.ProjectDb);
            polyline.DrawWithLayer(surveyContext, cadView, DrawingMode.cdmNormal);
            RunOnUiThread(() => cadView.Repaint());
        }

        /// <summary>The name given to a parcel line becomes its parcel name, saved with UpdateParcel.
        /// A parcel line keeps no note.</summary>
        private void PostParcelLineAudio(CadEntity ent, string name, string note)
        {
            ParcelLine parcel = (ParcelLine)ent;
            parcel.ParcelName = name;
            UpdateParcel(parcel);
        }

        /// <summary>The point that a pick took is marked on the drawing with the snap symbol, and
        /// the survey point it lies on, if any, is drawn with it.</summary>
        private void EnterPointAttribute(XYZPoint point, TTopoPoint topoPoint)
        {
            new PointInputState { Activity = this, Point = point, TopoPoint = topoPoint, DrawEnabled = topoPoint != null }.DrawOsnapPoint();
        }
    }
}
