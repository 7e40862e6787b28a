/*
 * Displays a job photo in an image view and falls back to a text message when there is no usable
 * image. OnCreateView inflates the layout, finds both views and fills the text from the owning
 * job's language table. SetPhoto decodes a file at reduced resolution and switches which of the
 * two views is visible.
 */
using System;
using System.IO;

using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Android.Content;

using Android.Graphics;

using MIRITIA.Core;
using MIRITIA.Monitor;
using R = XPAD.Resource;

namespace XPAD.Document
{
  public class NewJobPhotoFragment : Android.Support.V4.App.Fragment
  {
    public View view;
    internal NewJob Job;

    private ImageView _imageView;
    private TextView _textView;
    
    public NewJobPhotoFragment()
      : base()
    {
    }
    /// <summary>
    /// Job must be set before OnCreateView runs, because the view text is read from Job._aLangTab;
    /// the parameterless constructor leaves it null.
    /// </summary>
    public NewJobPhotoFragment(NewJob activity)
      : this()
    {
      Job = activity;
    }
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      this.view = inflater.Inflate(R.Layout.NewJobPhoto, container, false);
      _imageView = view.FindViewById<ImageView>(R.Id.NewJobPhotoImg);
      _textView = view.FindViewById<TextView>(R.Id.NewJobPhotoTxt); 
      // Two entries of the job's text table, separated by Common.CR, form the message shown until
      // a photo is set.
      _textView.Text = Job._aLangTab[13] + Common.CR + Job._aLangTab[32];
      return view;
    }
    
    /// <summary>
    /// Needs OnCreateView to have run first, since it uses the views found there. A missing file, a
    /// null decode result or a failure while showing the bitmap each hide the image and show text
    /// entry 21 instead.
    /// </summary>
    public void SetPhoto(string fileName)
    {
      if (File.Exists(fileName))
      {
        Android.Graphics.BitmapFactory.Options options = new Android.Graphics.BitmapFactory.Options();
        // A sample size of 2 keeps every second pixel in each direction, so a 4000×3000 file
        // decodes to 2000×1500 and needs about a quarter of the memory.
        options.InSampleSize = 2;
        try
        {
          using (Bitmap bitmap = Android.Graphics.BitmapFactory.DecodeFile(fileName, options))
          {
            if (bitmap != null)
            {
              try
              {
                _imageView.SetImageBitmap(bitmap);
                _imageView.Visibility = ViewStates.Visible;
                _textView.Visibility = ViewStates.Gone;
              }
              catch { _imageView.Visibility = ViewStates.Gone; _textView.Visibility = ViewStates.Visible; _textView.Text = Job._aLangTab[21]; System.GC.Collect(); }
            }
            else
            { _imageView.Visibility = ViewStates.Gone; _textView.Visibility = ViewStates.Visible; _textView.Text = Job._aLangTab[21];  }
          }
        }
        catch
        {
          // If decoding throws, the views keep their previous state and only a garbage collection
          // is requested.
          System.GC.Collect();
        }
      }
      else
      { _imageView.Visibility = ViewStates.Gone; _textView.Visibility = ViewStates.Visible; _textView.Text = Job._aLangTab[21]; }
    }
  }
}
