/*
 * Places the activity's shared sketch view inside this page and loads the stored sketch for the
 * current measurement's point, but only the first time. It also keeps the sketch's current image
 * in a bundle under "PHOTO". OnCreateView attaches Activity.Sketch and the camera handler and then
 * calls FillData. OnDestroyView detaches both, and OnPause stores the image. The camera button
 * starts an image capture that writes to the sketch's PhotoHR file, and the result goes back to
 * the activity.
 */
using System;

using Android.OS;
using Android.Net;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Runtime;
using Android.Provider;

using Android.Support.V4.App;

using MIRITIA.Core;
using static MIRITIA.Core.Common;




using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;

using MIRITIA.Components;
using MIRITIA.Components.UI;



namespace XPAD.Survey
{
  public class FieldBookMeas_SketchPageFragment : Android.Support.V4.App.Fragment
  {

    #region Private Fields

    /// <summary>
    /// Only the two-argument constructor sets this to true. FillData clears it on the first call,
    /// so the sketch is loaded from the document once per fragment instance.
    /// </summary>
    private bool cameraPhotoLoaded = false;

    internal new FieldBookMeasActivity Activity;

    /// <summary>
    /// The two-argument constructor creates this bundle. SaveState and FillData use it without a
    /// null check.
    /// </summary>
    private Bundle savedState;

    #endregion

    #region View Fields

    public View view;

    #endregion

    #region Initialization

    public FieldBookMeas_SketchPageFragment() { }

    public FieldBookMeas_SketchPageFragment(FieldBookMeasActivity activity)
    {

      this.Activity = activity;

      cameraPhotoLoaded = true;

      savedState = new Bundle();

    }

    #endregion

    #region Creation / Deletion

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {

      view = inflater.Inflate(Resource.Layout.FrgCameraSketch, container, false);

      ((LinearLayout)view).AddView(Activity.Sketch);

      // The handler is added on every view creation and removed again in OnDestroyView.
      Activity.Sketch.OnCameraButtonClick += cameraframe_OnCameraButtonClick;

      Activity.Sketch.SetToolbarBackground(Resources.GetColor(Resource.Color.cordovablue));

      // OnCreateView always passes true, so on later view creations FillData calls SetPhoto() with
      // no argument instead of restoring the bitmap from the bundle.
      FillData(true);

      return view;

    }

    public override void OnDestroyView()
    {

      // The sketch must leave this layout here because an Android view can have only one parent,
      // and the next OnCreateView adds it again.
      Activity.Sketch.OnCameraButtonClick -= cameraframe_OnCameraButtonClick;

      ((LinearLayout)view).RemoveView(Activity.Sketch);

      base.OnDestroyView();

    }

    public override void OnPause()
    {
      base.OnPause();

      // Stores the image as it is when the page leaves the foreground.
      SaveState();
    }

    #endregion

    #region State

    private void SaveState()
    {

      savedState.PutParcelable("PHOTO", Activity.Sketch.CurrentSketch());

    }

    public void FillData(bool loadCameraPhoto)
    {

      if (cameraPhotoLoaded)
      {

        cameraPhotoLoaded = false;

        // Only these four measure types are handled here. For any other type nothing is loaded,
        // but SaveState still stores the sketch's current image.
        if (Activity.CurrentMeasure is FieldbookMeasureGPS)
        {
          LoadPhotoOrSketch(((FieldbookMeasureGPS)Activity.CurrentMeasure).PointName);
        }
        else if (Activity.CurrentMeasure is FieldbookMeasureTPS)
        {
          LoadPhotoOrSketch(((FieldbookMeasureTPS)Activity.CurrentMeasure).PointName);
        }
        else if (Activity.CurrentMeasure is FieldbookMeasureGPSDistDist)
        {
          LoadPhotoOrSketch(((FieldbookMeasureGPSDistDist)Activity.CurrentMeasure).PointName);
        }
        else if (Activity.CurrentMeasure is FieldbookMeasureGPSAlignOffset)
        {
          LoadPhotoOrSketch(((FieldbookMeasureGPSAlignOffset)Activity.CurrentMeasure).PointName);
        }

        // Saving right after loading puts a "PHOTO" entry in the bundle before any later restore
        // reads it.
        SaveState();

      }
      else
      {

        if (loadCameraPhoto)
        {

          loadCameraPhoto = false;

          Activity.Sketch.SetPhoto();

        }
        else
        {

          // Bundle.GetParcelable returns null when the key is absent, but the first FillData call
          // has already stored "PHOTO".
          Android.Graphics.Bitmap photo = (Android.Graphics.Bitmap)savedState.GetParcelable("PHOTO");

          Activity.Sketch.SetPhoto(photo);

        }
      }
    }
    #endregion

    #region Private Methods

    private void LoadPhotoOrSketch(string name)
    {
      // The sketch is found by the document's file path together with the point name.
      Activity.Sketch.LoadSketch(Activity.Document.FilePath, name);
    }

    #endregion

    #region Events

    private void cameraframe_OnCameraButtonClick(object sender, EventArgs e)
    {
      Intent i = new Intent(MediaStore.ActionImageCapture);

      // With ExtraOutput set, the camera app writes the full image to the PhotoHR file. The
      // activity receives the result under SketchRequestCode.
      i.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(Activity.Sketch.PhotoHR));

      Activity.StartActivityForResult(i, (int)Activity.SketchRequestCode);
    }

    #endregion

  }

}
