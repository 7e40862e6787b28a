using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Media;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Views;
using Java.IO;
using MIRITIA.Components;
using MIRITIA.Core;
using TalnoNo;
using IO = System.IO;

namespace MIRITIA.Components.UI
{
    /// <summary>
    /// Owns the PanelBrush layer, the displayed bitmap m_Photo and the camera file at PhotoHR.
    /// Dispose releases the first two and deletes that file.
    /// </summary>
    public class PanelSketch : LinearLayout
    {
        #region Constants
        /// <summary>
        /// Appended to the document name without its extension to form the image folder beside it.
        /// For example, "/x/Site.dat" gives the folder "/x/Site_Img".
        /// </summary>
        const string IMG_PATHSUFFIX = "_Img";
        #endregion

        #region Delegates
		/// <summary>
		/// Returns newline-separated point text. PointNameClick draws it only if it has at least
		/// five lines, and the footer fields are filled only when it has at least nine.
		/// </summary>
		public delegate string OnGetPointDataEventHandler();
        public delegate void OnGetTextKeyboardEventHandler();
		/// <summary>
		/// Supplies three labels. They are passed to PanelBrush.DrawText, and in the footer they
		/// become the bold labels of the second, third and fourth text rows.
		/// </summary>
		public delegate void OnGetCoordsNameEventHandler(out string sX, out string sY, out string sZ);
        #endregion

        #region Events
        /// <summary>
        /// Raised at the end of ClearClick. SetPhoto also raises it when it falls back to a full
        /// clear.
        /// </summary>
        public event EventHandler OnClearButtonClick;
        /// <summary>
        /// Raised after the drawing layer has been emptied, so a handler already sees an empty
        /// PanelBrush.
        /// </summary>
        public event EventHandler OnUndoButtonClick;
        /// <summary>
        /// Raised after PhotoHR is set, so the handler can find the target path there. SetPhoto()
        /// later reads the picture from that path.
        /// </summary>
        public event EventHandler OnCameraButtonClick;
        /// <summary>
        /// PointNameClick and the footer image both need this event and OnGetCoordsName to be
        /// subscribed; with either one missing they do nothing.
        /// </summary>
        public event OnGetPointDataEventHandler OnGetPointData;
        /// <summary>
        /// This is the only thing the text button does. Text is actually drawn by assigning
        /// SetTextName.
        /// </summary>
        public event OnGetTextKeyboardEventHandler OnGetTextKeyboard;
		/// <summary>
		/// Without a subscriber, PenClick and SetTextName return without doing anything.
		/// </summary>
		public event OnGetCoordsNameEventHandler OnGetCoordsName;
        #endregion

        #region Constructor

        public PanelSketch(Context context)
            : base(context)
        {
            // Both constructors go through InitControl, so every field below is set up the same
            // way whichever constructor the layout system calls.
            InitControl(context, null);
        }

        public PanelSketch(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            InitControl(context, attrs);
        }

        #endregion
        #region variables

        public ImageButton btnCamera;
        public ImageButton btnClear;
        public ImageButton btnUndo;
        public ImageButton btnArrow;
        public ImageButton btnPen;
        public ImageButton btnText;
        /// <summary>
        /// Can be hidden through ShowPointNameButton, which sets it to Gone.
        /// </summary>
        public ImageButton btnPointName;

        /// <summary>
        /// CurrentSketch and ClearPreview read this view's Drawable back and cast it to
        /// BitmapDrawable, so only bitmaps should be set on it.
        /// </summary>
        private ImageViewExtended m_PreviewPhoto;
        private PanelBrush pnlBrush;
        /// <summary>
        /// The scaled photo currently shown, or null when there is none. CurrentSketch uses null to
        /// decide between the composite and the sketch-on-white output.
        /// </summary>
        private Bitmap m_Photo;
        /// <summary>
        /// Full-size camera file. CameraClick sets it and ClearClick clears the reference.
        /// SaveSketch copies the file to "&lt;point&gt;_01HR.jpg" and deletes it, and Dispose
        /// deletes it if it still exists.
        /// </summary>
        public Java.IO.File PhotoHR;
        private LinearLayout Toolbar;
        /// <summary>
        /// Looked up only in landscape and null otherwise. SetToolbarBackground repeats the
        /// orientation test before touching it.
        /// </summary>
        private LinearLayout ToolbarLeft;
        /// <summary>
        /// Holds the preview and the PanelBrush layer. Its padding is 8 while a photo is shown and
        /// 0 otherwise, and its size drives the photo scaling in SetPhoto().
        /// </summary>
        private RelativeLayout pnlDraw;
        /// <summary>
        /// Makes a second Dispose call skip the cleanup and go straight to base.Dispose.
        /// </summary>
        private bool m_Disposed;

        /// <summary>
        /// Set to true here and changed to false only when ShowPointNameButton hides the button.
        /// </summary>
        public bool m_bShowPointNameButton;


        #endregion


        #region Init

        /// <summary>
        /// Inflating must come first, because every FindViewById below looks inside the inflated
        /// PanelSketch layout. The brush is created in code and added to pnlDraw so that it sits
        /// above the preview inside the same container.
        /// </summary>
        void InitControl(Context context, IAttributeSet atts)
        {
            m_Disposed = false;
            // Carga el layout XML asociado a esta clase.
            LayoutInflater.From(context).Inflate(Resource.Layout.PanelSketch, this, true);

            btnCamera = FindViewById<ImageButton>(Resource.Id.btnCamera);
            btnClear = FindViewById<ImageButton>(Resource.Id.btnClear);
            // btnUndo is bound to the btnClearSketch view. Its click clears only the drawing layer
            // and keeps the photo, unlike btnClear.
            btnUndo = FindViewById<ImageButton>(Resource.Id.btnClearSketch);
            btnArrow = FindViewById<ImageButton>(Resource.Id.btnArrow);
            btnPen = FindViewById<ImageButton>(Resource.Id.btnPen);
            btnText = FindViewById<ImageButton>(Resource.Id.btnText);
            btnPointName = FindViewById<ImageButton>(Resource.Id.btnPointName);
            m_PreviewPhoto = FindViewById<ImageViewExtended>(Resource.Id.imgPhoto);
            Toolbar = FindViewById<LinearLayout>(Resource.Id.toolbar);
            m_bShowPointNameButton = true;

            // The toolbarLeft view is looked up only in landscape, which leaves ToolbarLeft null
            // in portrait.
            if (MIRITIA.Core.Utils.IsLandscape(context))
                ToolbarLeft = FindViewById<LinearLayout>(Resource.Id.toolbarLeft);

            pnlDraw = FindViewById<RelativeLayout>(Resource.Id.pnlDraw);
            // The layer stays invisible until ActivePanelBrush shows it, and ClearSketchClick or
            // SetPhoto() hides it again.
            pnlBrush = new PanelBrush(context);
            pnlDraw.AddView(pnlBrush);
            pnlBrush.Visibility = ViewStates.Invisible;

            btnClear.SetImageResource(Resource.Drawable.ic_delete);
            btnUndo.SetImageResource(Resource.Drawable.ic_undo);
            btnCamera.SetImageResource(Resource.Drawable.ic_camera_w);
            btnArrow.SetImageResource(Resource.Drawable.ic_arrow_up);
            btnPen.SetImageResource(Resource.Drawable.ic_edit);
            btnText.SetImageResource(Resource.Drawable.ic_cadText);
            btnPointName.SetImageResource(Resource.Drawable.ic_keynum);
            

            // Every toolbar action is wired here. The handlers below share pnlBrush and
            // btnPen.Selected as their common state.
            btnClear.Click += ClearClick;
            btnUndo.Click += ClearSketchClick;
            btnCamera.Click += CameraClick;
            btnArrow.Click += ArrowClick;
            btnPen.Click += PenClick;
            btnText.Click += TextClick;
            btnPointName.Click += PointNameClick;

            // Invisible keeps the button's space in the toolbar, so the other buttons do not shift
            // on devices without a camera.
            if (!MIRITIA.Core.Utils.HasCamera(context))
                btnCamera.Visibility = ViewStates.Invisible;

            btnPen.Selected = false;
            // Arrow and Text are combined flags and form the default mode. Every action except
            // entering pen mode restores this value, and PenClick tests for exactly Pen, so this
            // combination never counts as pen mode.
            pnlBrush.Modality = PanelBrush.DrawingMod.Arrow | PanelBrush.DrawingMod.Text;

            // When false, SaveSketch writes the footer image only if a footer file for the point
            // already existed.
            CreateSketchWithFooter = false;
        }

		/// <summary>
		/// Setter only. Assigning true has no effect, so a hidden button cannot be brought back
		/// through this property.
		/// </summary>
		public bool ShowPointNameButton{
			set{
				if (!value) {
					btnPointName.Visibility = ViewStates.Gone;
					m_bShowPointNameButton = false;
				}
			}
		}

		/// <summary>
		/// Draws the assigned text on the layer at a position chosen by PanelBrush, using the
		/// host's labels. It also leaves pen mode and allows drawing.
		/// </summary>
		public string SetTextName
		{
			set { 
				if (OnGetCoordsName != null)
				{
					// Blank or whitespace-only text does not make the layer visible, but it still
					// reaches DrawText below.
					if (value.Trim() != "")
						ActivePanelBrush ();

					string sX, sY, sZ;
					sX = ""; sY = ""; sZ = "";
					if (OnGetCoordsName != null)
						pnlBrush.Modality = PanelBrush.DrawingMod.Arrow | PanelBrush.DrawingMod.Text;

					btnPen.Selected = false;
					pnlBrush.AllowDraw = true;
					// The labels are requested again on every assignment, so host-side changes
					// apply to the next text drawn.
					OnGetCoordsName(out sX, out sY, out sZ);
					pnlBrush.DrawText(value, sX, sY, sZ);
				}
			}
		}
            

        #endregion
        /// <summary>
        /// Exposes the layer so the host can read its state, such as IsModified, which SaveSketch
        /// also relies on.
        /// </summary>
        public PanelBrush PanelBrush
        {
            get { return pnlBrush; }
        }

        /// <summary>
        /// When true, every modified save writes a "&lt;point&gt;_01INFO.jpg" copy of the photo
        /// with a footer. When a point is renamed without changes, the footer copy is made only if
        /// this is true or one already existed.
        /// </summary>
        public Boolean CreateSketchWithFooter { get; set; }

        /// <summary>
        /// The bitmaps and the brush are released only when disposing is true. Deleting the camera
        /// file and dropping the references also happen on the finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Any exception during teardown, including one from base.Dispose, is caught and
            // discarded.
            try
            {
                if (!m_Disposed)
                {
                    if (disposing)
                    {
                        if (m_Photo != null && !m_Photo.IsRecycled)
                        {
                            m_Photo.Recycle();
                        }

                        if (pnlBrush != null)
                        {
                            pnlBrush.Dispose();
                        }
                        ClearPreview();
                    }

                    m_Photo = null;

                    // After SaveSketch has moved the photo, PhotoHR still points at the deleted
                    // temporary path; this Exists check makes that case a no-op.
                    if (PhotoHR != null)
                    {
                        if (System.IO.File.Exists(PhotoHR.Path))
                            System.IO.File.Delete(PhotoHR.Path);
                    }

                    pnlBrush = null;

                    m_Disposed = true;
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {

            }
        }
        #region Events

        /// <summary>
        /// Empties only the drawing layer and hides it. The photo, PhotoHR and the padding stay as
        /// they are.
        /// </summary>
        void ClearSketchClick(object sender, EventArgs e)
        {
            pnlBrush.Clear();
            // Raised after Clear and before the mode reset, so a handler sees an empty layer that
            // is still visible.
            if (OnUndoButtonClick != null)
                OnUndoButtonClick(sender, e);
            btnPen.Selected = false;
            pnlBrush.Visibility = ViewStates.Invisible;
            pnlBrush.Modality = PanelBrush.DrawingMod.Arrow | PanelBrush.DrawingMod.Text;
        }

        /// <summary>
        /// Drops the photo as well as the drawing. It resets padding, mode and the preview, and
        /// collapses the brush to 0×0 until the next ResizePanel.
        /// </summary>
        void ClearClick(object sender, EventArgs e)
        {
            pnlBrush.Modality = PanelBrush.DrawingMod.Arrow | PanelBrush.DrawingMod.Text;
            btnPen.Selected = false;
            pnlDraw.SetPadding(0, 0, 0, 0);
            m_Photo = null;
            // Only the reference is dropped here; the file itself is not deleted. After this,
            // Dispose and SaveSketch no longer see it.
            PhotoHR = null;
            m_PreviewPhoto.SetImageBitmap(null);
            pnlBrush.Clear();
            // With a 0×0 size the layer has no area, so CurrentSketch can only return a photo or
            // null until a new photo resizes it.
            pnlBrush.Resize(0, 0);
            if (OnClearButtonClick != null)
            {
                OnClearButtonClick(sender, e);
            }
        }

        /// <summary>
        /// Each press points PhotoHR at the same "photo.jpg" in the data path, so a new capture
        /// reuses the path of any unsaved earlier one.
        /// </summary>
        void CameraClick(object sender, EventArgs e)
        {
            PhotoHR = new Java.IO.File(Core.Utils.GetDataPath(Context), "photo.jpg");
            if (OnCameraButtonClick != null)
            {
                OnCameraButtonClick(sender, e);
            }
        }

        /// <summary>
        /// Every drawing action calls this first. It makes the layer visible and, when a photo
        /// exists, puts it back on the preview and resizes the layer to the preview.
        /// </summary>
        private void ActivePanelBrush()
        {
            pnlBrush.Visibility = ViewStates.Visible;

            if (m_Photo != null)
            {
                m_PreviewPhoto.SetImageBitmap(m_Photo);
                ResizePanel();
            }
        }

        /// <summary>
        /// Adds an arrow in the default mode. AllowDraw is set to true here, while pen mode sets it
        /// to false.
        /// </summary>
        void ArrowClick(object sender, EventArgs e)
        {
            ActivePanelBrush();
            pnlBrush.Modality = PanelBrush.DrawingMod.Arrow | PanelBrush.DrawingMod.Text;
            pnlBrush.AllowDraw = true;
            btnPen.Selected = false;
            pnlBrush.DrawArrow();
            
        }

        /// <summary>
        /// Toggles pen mode, and only when OnGetCoordsName is subscribed. From the default
        /// Arrow|Text value the equality test fails, so the first press enters pen mode and the
        /// second press leaves it.
        /// </summary>
        void PenClick(object sender, EventArgs e)
        {
            if (OnGetCoordsName != null)
            {
                ActivePanelBrush();

                // Leaving pen mode restores the default mode, adds an arrow and calls DrawText
                // with null text and the current labels.
                if (pnlBrush.Modality == PanelBrush.DrawingMod.Pen)
                {
                    string sX, sY, sZ;
                    sX = ""; sY = ""; sZ = "";
                    pnlBrush.Modality = PanelBrush.DrawingMod.Arrow | PanelBrush.DrawingMod.Text;
                    btnPen.Selected = false;
                    pnlBrush.AllowDraw = false;
                    pnlBrush.DrawArrow();
                    OnGetCoordsName(out sX, out sY, out sZ);
                    pnlBrush.DrawText(null, sX, sY, sZ);
                }
                else
                {
                    // Entering pen mode deselects all arrows and invalidates the layer so the
                    // selection marks disappear on the next draw.
                    pnlBrush.Modality = PanelBrush.DrawingMod.Pen;
                    btnPen.Selected = true;
                    pnlBrush.AllowDraw = false;
                    pnlBrush.UnselectListArrow();
                    pnlBrush.Invalidate();
                }

            }
        }

        /// <summary>
        /// The host is expected to show a keyboard. This handler changes no state itself.
        /// </summary>
        void TextClick(object sender, EventArgs e)
        {
            if (OnGetTextKeyboard != null)
                OnGetTextKeyboard();
        }

        /// <summary>
        /// Needs both host events. Empty point text sets AllowDraw to false, but the mode is reset
        /// either way.
        /// </summary>
        void PointNameClick(object sender, EventArgs e)
        {
            if (OnGetPointData != null && OnGetCoordsName != null)
            {
                ActivePanelBrush();
                string sX, sY, sZ;
                sX = ""; sY = ""; sZ = "";
                string sPointInfo = OnGetPointData();
                // Null or empty info only disables drawing at this step; CleanStringForDrawText
                // below still receives it.
                if (String.IsNullOrEmpty(sPointInfo))
                {
                    pnlBrush.AllowDraw = false;
                }
                else
                {
                    pnlBrush.AllowDraw = true;
                }
                pnlBrush.Modality = PanelBrush.DrawingMod.Arrow | PanelBrush.DrawingMod.Text;
                btnPen.Selected = false;

                OnGetCoordsName(out sX, out sY, out sZ);

                // The text is drawn only when there were at least five lines, and then only the
                // first five.
                if (CleanStringForDrawText(sPointInfo, out sPointInfo))
                {
                    pnlBrush.DrawText(sPointInfo, sX, sY, sZ);
                }

            }
        }

        /// <summary>
        /// Keeps the first five lines joined by "\n" with no trailing newline. For example,
        /// "A\nB\nC\nD\nE\nF" gives "A\nB\nC\nD\nE" and true, while "A\nB\nC\nD" gives "" and
        /// false.
        /// </summary>
        public bool CleanStringForDrawText(string sData, out string sDataToWrite)
        {
            sDataToWrite = "";
            bool bWriteData = false;

            List<string> lStringToClean = sData.Split('\n').ToList();

            // Count > 4 means at least five lines. The loop below reads indexes 0 to 4, so it
            // never goes out of range.
            if (lStringToClean.Count > 4)
            {
                for (int i = 0; i < 5; i++)
                {
                    sDataToWrite += lStringToClean[i];
                    if (i < 4) sDataToWrite += "\n";
                }
                bWriteData = true;
            }

            return bWriteData;
        }

        #endregion

        /// <summary>
        /// Sizes the layer to the preview's measured size, so strokes are stored in the same area
        /// that the photo occupies.
        /// </summary>
        private void ResizePanel()
        {
            m_PreviewPhoto.Measure(m_PreviewPhoto.Width, m_PreviewPhoto.Height);

            int iPhotoHeight = m_PreviewPhoto.MeasuredHeight;
            int iPhotoWidth = m_PreviewPhoto.MeasuredWidth;


            Rect rBounds = m_PreviewPhoto.Drawable.Bounds;
            if (rBounds.Height() > 0)
            {
                int iOriginalWidth = rBounds.Width();
            }

            // A preview measured at 0×0, for example before layout, gives the layer no drawable
            // area.
            pnlBrush.Resize(iPhotoWidth, iPhotoHeight);
        }

        /// <summary>
        /// Recycles the preview's bitmap when it is a BitmapDrawable and leaves other drawable
        /// types alone. It is called only from Dispose.
        /// </summary>
        private void ClearPreview()
        {
            if (m_PreviewPhoto != null)
            {
                Drawable drawable = (Drawable)m_PreviewPhoto.Drawable;
                if (drawable != null)
                {
                    if (drawable is BitmapDrawable)
                    {
                        ((BitmapDrawable)drawable).Bitmap.Recycle();
                    }
                }
            }
        }

        /// <summary>
        /// Loads the camera file at PhotoHR. If the file is missing or cannot be decoded, it falls
        /// back to ClearClick, which also raises OnClearButtonClick.
        /// </summary>
        public void SetPhoto()
        {
            int iWidth = 0, iHeight = 0;
            if ((PhotoHR != null) && System.IO.File.Exists(PhotoHR.Path))
            {
                // Uses pnlDraw's current layout size, so the numbers mean something only after the
                // view has been laid out.
                GetSketchDimension(out iWidth, out iHeight);
                m_Photo = LoadAndResizeBitmap(PhotoHR.Path, iWidth, iHeight);

                // A null result from LoadAndResizeBitmap is handled the same way as a missing
                // file.
                if (m_Photo == null)
                {
                    pnlDraw.SetPadding(0, 0, 0, 0);
                    ClearClick(btnClear, EventArgs.Empty);
                }
                else
                {
                    // New Picture Added - Clear the View
                    pnlBrush.Visibility = ViewStates.Invisible;
                    // A new photo discards any earlier drawing. The layer stays hidden until the
                    // next tool action calls ActivePanelBrush.
                    pnlBrush.Clear();
                    pnlDraw.SetPadding(8, 8, 8, 8);
                    m_PreviewPhoto.SetImageBitmap(m_Photo);
                    ResizePanel();
                }
            }
            else
            {
                pnlDraw.SetPadding(0, 0, 0, 0);
                ClearClick(btnClear, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shows the given bitmap as is, without scaling, and keeps the current drawing. The bitmap
        /// becomes m_Photo, so Dispose recycles it.
        /// </summary>
        public void SetPhoto(Bitmap photo)
        {
            if (photo == null)
            {
                pnlDraw.SetPadding(0, 0, 0, 0);
                ClearClick(btnClear, EventArgs.Empty);
            }
            else
            {
                pnlDraw.SetPadding(8, 8, 8, 8);
                m_Photo = photo;
                m_PreviewPhoto.SetImageBitmap(m_Photo);
                ResizePanel();
            }
        }

        /// <summary>
        /// Decodes the file and applies the EXIF rotation and a uniform scale derived from
        /// min(width, height). On OutOfMemoryError it collects garbage and returns null.
        /// </summary>
        private Bitmap LoadAndResizeBitmap(string fileName, int width, int height)
        {
            Matrix matrix = null;
            bool rotated = false;
            try
            {
                ExifInterface exif = new ExifInterface(fileName);
                string orientString = exif.GetAttributeInt(ExifInterface.TagOrientation, ExifInterface.OrientationNormal).ToString();
                int orientation = orientString != null ? int.Parse(orientString) : ExifInterface.OrientationNormal;

            

                matrix = new Matrix();

                // Only 90° and 270° set rotated, because those swap width and height; 180° keeps
                // the aspect. Other orientation values leave the matrix without a rotation.
                if (orientation == ExifInterface.OrientationRotate90)
                {
                    rotated = true;
                    matrix.PostRotate(90);
                }
                else if (orientation == ExifInterface.OrientationRotate180)
                {
                    rotated = false;
                    matrix.PostRotate(180);
                }
                else if (orientation == ExifInterface.OrientationRotate270)
                {
                    rotated = true;
                    matrix.PostRotate(270);
                }

                int sampleSize = 0;
                Bitmap bitmap = null;

                // Tries sample sizes 1 to 5 in turn. An exception in one attempt, including a null
                // decode that fails on bitmap.Height, moves to the next size, and the loop stops
                // at the first attempt that gets through the transform.
                while (sampleSize < 5)
                {
                    sampleSize++;
                    try
                    {
                        BitmapFactory.Options options = new BitmapFactory.Options { InPurgeable = true, InJustDecodeBounds = false, InSampleSize = sampleSize };
                        // Load the bitmap
                        bitmap = BitmapFactory.DecodeFile(fileName, options);

                        float destination = 0;

                        // The destination is the shorter side of the target area. For a 1000×600
                        // pnlDraw it is 600.
                        if (width > height)
                            destination = height;
                        else
                            destination = width;

                        float scaleHeight = 0;
                        float scaleWidht = 0;
                        float scale = 0;

                        // For rotated photos the longer side becomes the destination, so a
                        // 4000×3000 photo gets scale 600/4000 = 0.15 and turns into 450×600 after
                        // the rotation.
                        if (rotated)
                        {
                            scaleHeight = destination / bitmap.Height;
                            scaleWidht = destination / bitmap.Width;

                            if (scaleHeight >= scaleWidht) scale = scaleWidht;
                            else scale = scaleHeight;

                        }
                        else
                        {
                            // Both non-rotated branches end up with destination/Height. A
                            // 4000×3000 photo gets 600/3000 = 0.2 and becomes 800×600, and a
                            // 3000×4000 photo gets 600/4000 = 0.15 and becomes 450×600.
                            if (bitmap.Width > bitmap.Height)
                            {
                                scaleHeight = destination / bitmap.Width;
                                scaleWidht = destination / bitmap.Height;

                                if (scaleHeight >= scaleWidht) scale = scaleHeight;
                                else scale = scaleWidht;
                            }
                            else
                            {
                                scaleHeight = destination / bitmap.Height;
                                scaleWidht = destination / bitmap.Width;

                                if (scaleHeight >= scaleWidht) scale = scaleWidht;
                                else scale = scaleHeight;
                            }
                        }

                        matrix.PostScale(scale, scale);
                        bitmap = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
                        break;
                    }
                    catch { }
                }

                // If all five attempts fail, this returns whatever was last assigned to bitmap,
                // which is null when every decode failed.
                return bitmap;
            }
            catch (Java.Lang.OutOfMemoryError)
            {
                GC.Collect();
                return null;
            }

        }

        /// <summary>
        /// The landscape test matches the one in InitControl, so ToolbarLeft is used only when it
        /// was looked up.
        /// </summary>
        public void SetToolbarBackground(Color color)
        {
            Toolbar.SetBackgroundColor(color);
            if (MIRITIA.Core.Utils.IsLandscape(base.Context))
            {
                ToolbarLeft.SetBackgroundColor(color);
            }
        }

        /// <summary>
        /// If an image is selected, we return the complete image with the sketch,
        /// and if it is not selected, we return the sketch, with a white background.
        /// If there is no image or sketch, null is returned.
        /// </summary>
        /// <returns></returns>
        public Bitmap CurrentSketch()
        {
            try
            {
                // The first branch composites photo and drawing and needs a non-empty layer with a
                // Sketch bitmap. The second draws the sketch on white, and the third returns only
                // the photo.
                if (m_Photo != null && !pnlBrush.IsEmpty && pnlBrush.Sketch != null)
                {
                    Bitmap fullImage = null;
                    int iBmpWidth = 0, iBmpHeight = 0;

                    BitmapDrawable drawable = (BitmapDrawable)m_PreviewPhoto.Drawable;
                    Bitmap bmImage = drawable.Bitmap;

                    // The canvas takes the size of whichever bitmap is wider, and its height comes
                    // from the same bitmap rather than from the taller one.
                    if (bmImage.Width > pnlBrush.Sketch.Width)
                    {
                        iBmpWidth = bmImage.Width;
                        iBmpHeight = bmImage.Height;
                    }
                    else
                    {
                        iBmpWidth = pnlBrush.Sketch.Width;
                        iBmpHeight = pnlBrush.Sketch.Height;
                    }

                    fullImage = Bitmap.CreateBitmap(iBmpWidth, iBmpHeight, Bitmap.Config.Argb8888);
                    Canvas fullImagecanvas = new Canvas(fullImage);

                    // Centers the photo on the canvas. For a 800×600 photo and a 1000×700 sketch,
                    // the canvas is 1000×700 and the photo goes at (100, 50), while the sketch is
                    // always drawn at (0, 0).
                    float left = Math.Abs((bmImage.Width - iBmpWidth)) / 2;
                    float top = Math.Abs((bmImage.Height - iBmpHeight)) / 2;

                    if (!bmImage.IsRecycled)
                    {
                        fullImagecanvas.DrawBitmap(bmImage, left, top, null);
                    }

                    if (!pnlBrush.Sketch.IsRecycled)
                    {
                        fullImagecanvas.DrawBitmap(pnlBrush.Sketch, 0, 0, null);
                    }

                    fullImagecanvas.Dispose();

                    return fullImage;
                }
                else if (!pnlBrush.IsEmpty && pnlBrush.Sketch != null)
                {
                    Bitmap fullSketch = Bitmap.CreateBitmap(pnlBrush.Sketch.Width, pnlBrush.Sketch.Height, Bitmap.Config.Argb8888);
                    Canvas fullSketchCanvas = new Canvas(fullSketch);
                    fullSketchCanvas.DrawColor(Color.White);
                    if (!pnlBrush.Sketch.IsRecycled)
                    {
                        fullSketchCanvas.DrawBitmap(pnlBrush.Sketch, 0, 0, null);
                    }

                    fullSketchCanvas.Dispose();
                    return fullSketch;
                }
                else if (m_Photo != null)
                {
                    // Returns the preview's own bitmap object rather than a new one.
                    BitmapDrawable drawable = (BitmapDrawable)m_PreviewPhoto.Drawable;
                    return drawable.Bitmap;
                }
                else
                {
                    return null;
                }
            }
            catch (Java.Lang.OutOfMemoryError)
            {
                GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Returns pnlDraw's current laid-out Width and Height, not the measured values, so the
        /// result is 0×0 before the first layout.
        /// </summary>
        public void GetSketchDimension(out int width, out int height)
        {
            pnlDraw.Measure(pnlDraw.Width, pnlDraw.Height);
            width = pnlDraw.Width;
            height = pnlDraw.Height;
        }

        /// <summary>
        /// Se carga el bitmap del croquis.
        /// </summary>  
        public void LoadSketch(string sDocName, string sPointName)
        {     
            // '/' is replaced so that the point name can be used as a file name; SaveSketch does
            // the same, so both find the same file.
            sPointName = sPointName.Replace('/', '_'); //FS no permite caracteres extraños incluido "/" para nombrar carpetas

            // For example, document "/x/Site.dat" and point "A/2" give "/x/Site_Img/A_2_01.jpg".
            string sPathImage = IO.Path.Combine(IO.Path.GetDirectoryName(sDocName), IO.Path.GetFileNameWithoutExtension(sDocName) + IMG_PATHSUFFIX);
            string sFileName = IO.Path.Combine(sPathImage, sPointName + "_01.jpg");

            if (System.IO.File.Exists(sFileName))
            {
                int sampleSize = 0;

                // Decodes with sample sizes 1 to 5 and keeps the first result smaller than 2048 in
                // both dimensions. If none qualifies, nothing is shown.
                while (sampleSize < 5)
                {
                    sampleSize++;
                    try
                    {
                        BitmapFactory.Options options = new BitmapFactory.Options { InPurgeable = true, InJustDecodeBounds = false, InSampleSize = sampleSize };
                        // Load the bitmap
                        Bitmap image = BitmapFactory.DecodeFile(sFileName, options);

                        // The saved file is the flattened composite, so the earlier drawing comes
                        // back as part of the photo and not as editable layer content.
                        if (image.Width < 2048 && image.Height < 2048)
                        {
                            SetPhoto(image);
                            // Loading counts as unmodified, so a later SaveSketch without new
                            // drawing does not rewrite the file.
                            pnlBrush.m_IsModified = false;
                            break;
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Se guarda el bitmap del croquis en la siguiente ruta _Img/(sPointName)_01.jpg
        /// </summary>
        public void SaveSketch(string sDocName, string sPrevPointName, string sPointName)
        {
            // Records whether an INFO footer file existed for either name, so that a new footer is
            // written in its place.
            bool bDeleteTextData = false;
            bool bIsModified = pnlBrush.IsModified;

            sPrevPointName = sPrevPointName.Replace('/', '_');
            sPointName = sPointName.Replace('/', '_');

            //Clear canvas in imageview whit the whit background the bitmap
            m_PreviewPhoto.SetImageBitmap(m_Photo);
            // Putting m_Photo back on the preview and resizing the layer keeps CurrentSketch's
            // composite aligned with the displayed photo.
            ResizePanel();

            // Only a modified layer rewrites files. An unmodified save just renames the point's
            // files when the name changed, and otherwise writes nothing.
            if(bIsModified)
            {
                string sPathImage = IO.Path.Combine(
                    IO.Path.GetDirectoryName(sDocName),
                    IO.Path.GetFileNameWithoutExtension(sDocName) + IMG_PATHSUFFIX);
                //Remove previous image and move its HR photo
                if (sPrevPointName.Length > 0 && sPrevPointName != sPointName)
                {
                    // Under the old name, the composite and INFO files are deleted. The
                    // "_01HR.jpg" photo is moved to the new name, replacing any file already
                    // there.
                    string sFileNamePrevSketch = IO.Path.Combine(sPathImage, sPrevPointName + "_01.jpg");
                    string sFileNamePrevSketchHR = IO.Path.Combine(sPathImage, sPrevPointName + "_01HR.jpg");
                    string sFileNamePrevSketchWithFooter = IO.Path.Combine(sPathImage, sPrevPointName + "_01INFO.jpg");
                    if (System.IO.File.Exists(sFileNamePrevSketch))
                        System.IO.File.Delete(sFileNamePrevSketch);
                    
                    if (System.IO.File.Exists(sFileNamePrevSketchWithFooter))
                    {
                        // A footer existed, so one is regenerated for the new name after the
                        // sketch is written.
                        bDeleteTextData = true;
                        System.IO.File.Delete(sFileNamePrevSketchWithFooter);
                    }

                    if (System.IO.File.Exists(sFileNamePrevSketchHR))
                    {
                        string sFileNameNewSketchHR = IO.Path.Combine(sPathImage, sPointName + "_01HR.jpg");
                        if (System.IO.File.Exists(sFileNameNewSketchHR))
                            System.IO.File.Delete(sFileNameNewSketchHR);

                        System.IO.File.Copy(sFileNamePrevSketchHR, sFileNameNewSketchHR);
                        System.IO.File.Delete(sFileNamePrevSketchHR);
                    }
                }

                string sFileNameSketch = IO.Path.Combine(sPathImage, sPointName + "_01.jpg");
                string sFileNameSketchHR = IO.Path.Combine(sPathImage, sPointName + "_01HR.jpg");
                string sFileNameSketchWithFooter = IO.Path.Combine(sPathImage, sPointName + "_01INFO.jpg");

                // Created on the first save for a document, before any file is written into it.
                if (!System.IO.Directory.Exists(sPathImage))
                    System.IO.Directory.CreateDirectory(sPathImage);

                // The old composite is deleted before writing because FileMode.OpenOrCreate does
                // not truncate. A shorter JPEG written over a longer one would otherwise keep
                // stale trailing bytes.
                if (System.IO.File.Exists(sFileNameSketch))
                    System.IO.File.Delete(sFileNameSketch);
                    
                if (System.IO.File.Exists(sFileNameSketchWithFooter))
                {
                    bDeleteTextData = true;
                    System.IO.File.Delete(sFileNameSketchWithFooter);
                }

                if (bIsModified)
                {
                    // Arrows and texts are burned into the layer's permanent bitmap before
                    // flattening, so they appear in CurrentSketch.
                    pnlBrush.UnselectListArrow();
                    pnlBrush.DrawArrowsAndTextsOnPermanentCanvas();
                    Bitmap bmSketch = this.CurrentSketch();

                    if (bmSketch != null)
                    {
                        try
                        {
                            // Quality 100 JPEG. The target was deleted above, so OpenOrCreate
                            // always starts from an empty file.
                            using (System.IO.FileStream outSketch = new System.IO.FileStream(sFileNameSketch, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
                            {
                                bmSketch.Compress(Bitmap.CompressFormat.Jpeg, 100, outSketch);
                            }

                            // The footer step gets "_01HR.jpg" as its fallback source with
                            // deletion enabled. PhotoHR has not been moved yet, so a new camera
                            // file still takes precedence.
                            if(CreateSketchWithFooter || bDeleteTextData)
                                CreateImageWithFooter(sFileNameSketchWithFooter, sFileNameSketchHR, true);

                        }
                        catch
                        {
                            // The sketch was not written, so the camera photo is left in place
                            // instead of being moved and deleted below.
                            return;
                        }
                        finally
                        {

                            if (bmSketch != null)
                                bmSketch.Dispose();
                        }
                    }
                    else
                    {
                        // With nothing to save, an existing full-size photo for this point is
                        // removed as well.
                        if (System.IO.File.Exists(sFileNameSketchHR))
                        {
                            System.IO.File.Delete(sFileNameSketchHR);
                        }
                    }

                    // Moves the new camera file into "_01HR.jpg", replacing any existing one.
                    // PhotoHR keeps pointing at the deleted temporary path.
                    if (PhotoHR != null)
                    {
                        if (System.IO.File.Exists(PhotoHR.Path))
                        {
                            try
                            {
                                // A failed copy or delete is caught, and in that case m_Photo
                                // stays set.
                                System.IO.File.Copy(PhotoHR.Path, sFileNameSketchHR, true);
                                System.IO.File.Delete(PhotoHR.Path);
                                m_Photo = null;
                            }
                            catch { }

                        }
                    }
                }
            }
            else if (sPrevPointName.Length > 0 && sPrevPointName != sPointName)
            {
                // Rename without changes: existing files for the new name are removed, the footer
                // is regenerated if needed, and then each old file is copied to its new name and
                // deleted.
                string sPathImage = IO.Path.Combine(
                        IO.Path.GetDirectoryName(sDocName),
                        IO.Path.GetFileNameWithoutExtension(sDocName) + IMG_PATHSUFFIX);

                string sFileNamePrevSketch = IO.Path.Combine(sPathImage, sPrevPointName + "_01.jpg");
                string sFileNamePrevSketchHR = IO.Path.Combine(sPathImage, sPrevPointName + "_01HR.jpg");
                string sFileNamePrevSketchWithFooter = IO.Path.Combine(sPathImage, sPrevPointName + "_01INFO.jpg");

                string sFileNameSketch = IO.Path.Combine(sPathImage, sPointName + "_01.jpg");
                string sFileNameSketchHR = IO.Path.Combine(sPathImage, sPointName + "_01HR.jpg");
                string sFileNameSketchWithFooter = IO.Path.Combine(sPathImage, sPointName + "_01INFO.jpg");


                // Deleted first because File.Copy below does not overwrite and would throw if the
                // target existed.
                if (System.IO.File.Exists(sFileNameSketch))
                    System.IO.File.Delete(sFileNameSketch);

                if (System.IO.File.Exists(sFileNameSketchHR))
                    System.IO.File.Delete(sFileNameSketchHR);

                if (System.IO.File.Exists(sFileNameSketchWithFooter))
                    System.IO.File.Delete(sFileNameSketchWithFooter);

                // An old footer means a new one is built under the new name even when
                // CreateSketchWithFooter is false.
                if (System.IO.File.Exists(sFileNamePrevSketchWithFooter))
                    bDeleteTextData = true;

                // Runs before the old files are moved, because its fallback source is the old
                // "_01HR.jpg". Deletion is off, so that file is still there for the copy below.
                if (CreateSketchWithFooter || bDeleteTextData)
                    CreateImageWithFooter(sFileNameSketchWithFooter, sFileNamePrevSketchHR, false);

                // Copy and delete are done as separate steps, so the old file disappears only
                // after its copy exists.
                if (System.IO.File.Exists(sFileNamePrevSketch))
                    System.IO.File.Copy(sFileNamePrevSketch, sFileNameSketch);


                if (System.IO.File.Exists(sFileNamePrevSketchHR))
                    System.IO.File.Copy(sFileNamePrevSketchHR, sFileNameSketchHR);

                if (System.IO.File.Exists(sFileNamePrevSketch))
                    System.IO.File.Delete(sFileNamePrevSketch);

                if (System.IO.File.Exists(sFileNamePrevSketchHR))
                    System.IO.File.Delete(sFileNamePrevSketchHR);

                if (System.IO.File.Exists(sFileNamePrevSketchWithFooter))
                    System.IO.File.Delete(sFileNamePrevSketchWithFooter);

            }
        }


        /// <summary>
        /// Writes the full-size photo with a white footer band holding point data. Any exception is
        /// caught and discarded, in which case no footer file is written.
        /// </summary>
        private void CreateImageWithFooter(string sFileNameFooter, string sFileNameCamera, bool bDeleteOldPhoto)
        {
            try
            {
                string sFileNamePhoto = "";

                // The source is the new camera file when PhotoHR is set. Otherwise the fallback
                // file is used, but only when the layer is not clear.
                if (PhotoHR == null)
                {
                    if (!pnlBrush.IsClear)
                        sFileNamePhoto = sFileNameCamera;
                }
                else
                    sFileNamePhoto = PhotoHR.Path;

                // With no source, the fallback file is deleted when bDeleteOldPhoto is true.
                if (sFileNamePhoto.Length > 0)
                {
                    BitmapFactory.Options options = new BitmapFactory.Options { InPurgeable = true, InJustDecodeBounds = false, InSampleSize = 0 };
                    Bitmap bmPhotoHR = BitmapFactory.DecodeFile(sFileNamePhoto, options);
                    Matrix matrix = new Matrix();

                    ExifInterface exif = new ExifInterface(sFileNamePhoto);
                    // The orientation is read as the raw tag string; a missing tag gives null and
                    // leaves the photo unrotated.
                    string orientation = exif.GetAttribute(ExifInterface.TagOrientation);

                    // EXIF orientations "6", "3" and "8" get a 90°, 180° and 270° rotation; every
                    // other value, including a missing tag (null), is kept as is.
                    switch (orientation)
                    {
                        case "1":
                            break;
                        // Tag "6" is rotated 90° here. Tags "3" and "8" are handled in the default
                        // branch with 180° and 270°.
                        case "6":
                            matrix.PreRotate(90);
                            bmPhotoHR = Bitmap.CreateBitmap(bmPhotoHR, 0, 0, bmPhotoHR.Width, bmPhotoHR.Height, matrix, false);
                            matrix.Dispose();
                            matrix = null;
                            break;
                        default:
                            if (orientation == "3" || orientation == "8")
                            {
                                matrix.PreRotate(orientation == "3" ? 180 : 270);
                                bmPhotoHR = Bitmap.CreateBitmap(bmPhotoHR, 0, 0, bmPhotoHR.Width, bmPhotoHR.Height, matrix, false);
                            }
                            matrix.Dispose();
                            matrix = null;
                            break;
                    }

                    // The fallback file is deleted only when PhotoHR supplied the picture. When
                    // the fallback file itself was the source it is kept, because SaveSketch moves
                    // or copies it afterwards.
                    if (System.IO.File.Exists(sFileNameCamera) && PhotoHR != null)
                    {
                        if (bDeleteOldPhoto)
                            System.IO.File.Delete(sFileNameCamera);
                    }

                    if (bmPhotoHR != null)
                    {
                        Bitmap bmSketch = Bitmap.CreateBitmap(bmPhotoHR);
                        // Both host events are required. Without them, the photo is decoded and
                        // rotated but no footer file is written.
                        if (bmSketch != null && OnGetPointData != null && OnGetCoordsName != null)
                        {
                            // The footer band is 15% of the photo height, computed in integers. A
                            // 4000×3000 photo gets a 450 px band and a 4000×3450 output.
                            int iFooterHeight = bmSketch.Height * 15 / 100;
                            Bitmap bmFooter = Bitmap.CreateBitmap(bmSketch.Width, bmSketch.Height + iFooterHeight, Bitmap.Config.Argb8888);
                            Canvas Footercanvas = new Canvas(bmFooter);

                            Paint paint = new Paint(PaintFlags.AntiAlias);
                            paint.StrokeWidth = 4;
                            paint.Dither = true;
                            paint.StrokeJoin = Paint.Join.Round;
                            paint.StrokeCap = Paint.Cap.Round;
                            paint.SetStyle(Paint.Style.Fill);
                            // Text size is 16% of the band. Integer math gives 450*16/100 = 72 for
                            // the example.
                            paint.TextSize = (float)(iFooterHeight * 16 / 100);

                            paint.Color = Color.White;
                            Footercanvas.DrawBitmap(bmSketch, 0, 0, null);
                            Footercanvas.DrawRect(0, bmSketch.Height, bmSketch.Width, bmSketch.Height + iFooterHeight, paint);

                            paint.Color = Color.Black;
                            int padding;
                            // Padding is 6% of the band, 27 px in the example. This makes the row
                            // step 72 + 27 = 99 and the left margin 54.
                            padding = iFooterHeight * 6 / 100;

                            // Baselines run from the bottom of the photo plus padding. In the
                            // example the four rows sit at y = 3126, 3225, 3324 and 3423, inside a
                            // band that ends at 3450.
                            float iXPos = padding * 2;
                            float iFactorY = padding + bmSketch.Height;
                            float TextSize = paint.TextSize + padding;
                            float iFactorX = 0.0f;
                            string sFooter = "";   // Punto
                            string sTextPunto = "";
                            string sTextNorte = "";
                            string sTextCota = "";

                            // The three labels name the X, Y and Z rows in that order.
                            OnGetCoordsName(out sTextPunto, out sTextNorte, out sTextCota);
                            string scoordX, scoordY, scoordZ, scoordLat, scoordLon, scoordH, scoordData;
                            // Row 1 has the point name on the left and the date/time value
                            // right-aligned to the right margin.
                            CreateStringFromOnGetPointData(OnGetPointData(), out sFooter, out scoordX, out scoordY, out scoordZ, out scoordLat, out scoordLon, out scoordH, out scoordData);
                            Footercanvas.DrawText(sFooter, iXPos, iFactorY + TextSize, paint);

                            // CalcPosX turns the right margin into a start x, so the text ends
                            // exactly at the canvas width minus 2×padding.
                            Footercanvas.DrawText(scoordData, CalcPosX(Footercanvas.Width - (padding * 2), scoordData, paint), iFactorY + TextSize, paint);

                            Rect bounds = new Rect();

                            paint.GetTextBounds(scoordX, 0, scoordX.Length, bounds);
                            float fXWidth = bounds.Width();

                            paint.GetTextBounds(scoordY, 0, scoordY.Length, bounds);
                            float fYWidth = bounds.Width();

                            paint.GetTextBounds(scoordZ, 0, scoordZ.Length, bounds);
                            float fZWidth = bounds.Width();

                            List<float> iWidths = new List<float>();
                            iWidths.Add(fXWidth);
                            iWidths.Add(fYWidth);
                            iWidths.Add(fZWidth);

                            // X, Y and Z are right-aligned together by offsetting each one by the
                            // widest width minus its own, so their right edges line up.
                            float iFactorBig = iWidths.Max();

                            float iWidthLat = 0, iWidthLon = 0, iWidthH = 0;
                            float iWidth = 0;

                            // When latitude is present, the right column is sized to the widest of
                            // the latitude value, the longitude value and the height.
                            if (scoordLat.Length > 0)
                            {
                                paint.GetTextBounds(scoordLat.Substring(2), 0, scoordLat.Length - 2, bounds);
                                iWidthLat = bounds.Width();

                                paint.GetTextBounds(scoordLon.Substring(2), 0, scoordLon.Length - 2, bounds);
                                iWidthLon = bounds.Width();

                                paint.GetTextBounds(scoordH, 0, scoordH.Length, bounds);
                                iWidthH = bounds.Width();

                                List<float> iWidthsH = new List<float>();
                                iWidthsH.Add(iWidthLat);
                                iWidthsH.Add(iWidthLon);
                                iWidthsH.Add(iWidthH);

                                iWidth = iWidthsH.Max();
                            }

                            paint.SetTypeface(Typeface.Create(Typeface.Default, TypefaceStyle.Bold));
                            Footercanvas.DrawText(sTextPunto + ": ", iXPos, iFactorY + TextSize * 2, paint);

                            paint.SetTypeface(Typeface.Create(Typeface.Default, TypefaceStyle.Normal));
                            // The values start 4×padding to the right of the label margin plus the
                            // alignment offset. The label drawn at iXPos can reach past that start
                            // if it is long.
                            Footercanvas.DrawText(scoordX, iXPos + (padding * 4) + (iFactorBig - fXWidth), iFactorY + TextSize * 2, paint);

                            // The left edge of the right column is placed so that the widest
                            // right-hand value just fits before the right margin.
                            iFactorX = Footercanvas.Width - (padding * 2) - iWidth;
                            if (scoordLat.Length > 0)
                            {
                                paint.SetTypeface(Typeface.Create(Typeface.Default, TypefaceStyle.Bold));
                                // The first character of the latitude string is drawn as a bold
                                // prefix, and the value is drawn from the third character on.
                                Footercanvas.DrawText(scoordLat[0] + " ", iFactorX - (padding * 4), iFactorY + TextSize * 2, paint);

                                paint.SetTypeface(Typeface.Create(Typeface.Default, TypefaceStyle.Normal));
                            }

                            // The right-hand values are right-aligned one by one at the margin,
                            // not at iFactorX.
                            if (scoordLat.Length > 0)
                                Footercanvas.DrawText(scoordLat.Substring(2), CalcPosX(Footercanvas.Width - (padding * 2), scoordLat.Substring(2), paint), iFactorY + TextSize * 2, paint);

                            paint.SetTypeface(Typeface.Create(Typeface.Default, TypefaceStyle.Bold));
                            Footercanvas.DrawText(sTextNorte + ": ", iXPos, iFactorY + TextSize * 3, paint);

                            paint.SetTypeface(Typeface.Create(Typeface.Default, TypefaceStyle.Normal));
                            Footercanvas.DrawText(scoordY, iXPos + (padding * 4) + (iFactorBig - fYWidth), iFactorY + TextSize * 3, paint);

                            if (scoordLon.Length > 0)
                            {
                                paint.SetTypeface(Typeface.Create(Typeface.Default, TypefaceStyle.Bold));
                                Footercanvas.DrawText(scoordLon[0] + " ", iFactorX - (padding * 4), iFactorY + TextSize * 3, paint);

                                paint.SetTypeface(Typeface.Create(Typeface.Default, TypefaceStyle.Normal));
                            }

                            if (scoordLon.Length > 0)
                                Footercanvas.DrawText(scoordLon.Substring(2), CalcPosX(Footercanvas.Width - (padding * 2), scoordLon.Substring(2), paint), iFactorY + TextSize * 3, paint);


                            // The fourth row gets its label and value only when the Z field is
                            // non-empty. The "H" entry depends on latitude, not on Z.
                            if (scoordZ.Length > 0)
                            {
                                paint.SetTypeface(Typeface.Create(Typeface.Default, TypefaceStyle.Bold));
                                Footercanvas.DrawText(sTextCota + ": ", iXPos, iFactorY + TextSize * 4, paint);

                                paint.SetTypeface(Typeface.Create(Typeface.Default, TypefaceStyle.Normal));
                            }

                            if (scoordZ.Length > 0)
                                Footercanvas.DrawText(scoordZ, iXPos + (padding * 4) + (iFactorBig - fZWidth), iFactorY + TextSize * 4, paint);

                            // The "H" prefix and the height value are gated on latitude being
                            // present, not on the height string itself.
                            if (scoordLat.Length > 0)
                            {
                                paint.SetTypeface(Typeface.Create(Typeface.Default, TypefaceStyle.Bold));
                                Footercanvas.DrawText("H: ", iFactorX - (padding * 4), iFactorY + TextSize * 4, paint);

                                paint.SetTypeface(Typeface.Create(Typeface.Default, TypefaceStyle.Normal));
                            }

                            if (scoordLat.Length > 0)
                                Footercanvas.DrawText(scoordH, CalcPosX(Footercanvas.Width - (padding * 2), scoordH, paint), iFactorY + TextSize * 4, paint);
                            
                            // Written with OpenOrCreate. SaveSketch deletes any existing footer
                            // file for this name before calling this method.
                            if (bmFooter != null)
                            {
                                try
                                {
                                    // A write failure is caught here, and in that case bmFooter is
                                    // not disposed.
                                    using (System.IO.FileStream outFooter = new System.IO.FileStream(sFileNameFooter, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
                                    {
                                        bmFooter.Compress(Bitmap.CompressFormat.Jpeg, 100, outFooter);
                                    }
                                    bmFooter.Dispose();
                                }
                                catch 
                                { 
                                }
                            }
                        }
                    }
                }
                else
                {
                    // No photo source was found, so only the optional deletion of the fallback
                    // file happens.
                    if (System.IO.File.Exists(sFileNameCamera) )
                    { 
                        if (bDeleteOldPhoto)
                            System.IO.File.Delete(sFileNameCamera);
                    }
                }
            }
            catch (Exception ex){}
        }

        /// <summary>
        /// Returns the x at which sText must start so that it ends at iX. For example, iX 3946 and
        /// a text 200 px wide give 3746.
        /// </summary>
        private float CalcPosX(float iX, string sText, Paint paint)
        {
            Rect textBounds = new Rect();
            paint.GetTextBounds(sText, 0, sText.Length, textBounds);
            return iX - textBounds.Width();
        }

        /// <summary>
        /// Splits the host's point text by line. It needs at least nine lines; with fewer, every
        /// output stays "" and the footer shows labels with empty values.
        /// </summary>
        private void CreateStringFromOnGetPointData(string sPointInfo, out string sPointName, out string sCoordX, out string sCoordY, out string sCoordZ, out string sLat, out string sLon, out string sHeight, out string sDateTime)
        {
            sPointName = "";
            sCoordX = "";
            sCoordY = "";
            sCoordZ = "";
            sLat = "";
            sLon = "";
            sHeight = "";
            sDateTime = "";
            List<string> lsPointInfo = sPointInfo.Split('\n').ToList();
            if (lsPointInfo.Count > 8)
            {
                sPointName = lsPointInfo[0];
                sCoordX = lsPointInfo[2];
                sCoordY = lsPointInfo[3];
                sCoordZ = (String.IsNullOrEmpty(lsPointInfo[4]) ? "" : lsPointInfo[4]);
                sDateTime = lsPointInfo[5];
                sLat = lsPointInfo[6];
                sLon = lsPointInfo[7];
                sHeight = lsPointInfo[8];
            }
        }


        

    }
}
