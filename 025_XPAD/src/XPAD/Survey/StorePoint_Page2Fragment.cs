/*
 * Page two hosts the activity's shared Sketch view. OnCreateView attaches the sketch and
 * subscribes to its camera button; OnDestroyView reverses both steps, so the same view can be
 * attached again next time. FillData takes the sketch from one of three sources: the document file
 * the first time, the newly captured photo after a camera request, or otherwise the bitmap saved
 * in the bundle at the last pause.
 */
using System;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace XPAD.Survey
{
	public class StorePoint_Page2Fragment : Android.Support.V4.App.Fragment
	{
		#region Members
		public View view;
		internal StorePoint Store;
		Bundle bundle;
		bool createControls;
		/// <summary>
		/// When true, the next FillData calls the parameterless SetPhoto instead of restoring from
		/// the bundle, and then resets the flag.
		/// </summary>
		internal bool photoRequested;
		#endregion

		#region Constructors
		public StorePoint_Page2Fragment()
		{
		}

		public StorePoint_Page2Fragment(StorePoint activity)
		{
			this.Store = activity;
			this.createControls = true;
			this.photoRequested = false;
			this.bundle = new Bundle();
		}
		#endregion

		#region	Framework events
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			this.view = inflater.Inflate(Resource.Layout.page_sp_2, container, false);
			((LinearLayout) view).AddView(this.Store.Sketch);
			this.Store.Sketch.OnCameraButtonClick += btnCamera_Click;
			this.Store.Sketch.SetToolbarBackground(Resources.GetColor(Resource.Color.azulclaro)); // Faz isto só para ficar mais bonito e igual ao ecran de levantar

			this.FillData();

			return view;
		}

		/// <summary>
		/// The sketch belongs to the activity, and a view can have only one parent, so it must be
		/// detached here before the next OnCreateView adds it again.
		/// </summary>
		public override void OnDestroyView()
		{
			this.Store.Sketch.OnCameraButtonClick -= btnCamera_Click;
			((LinearLayout) view).RemoveView(this.Store.Sketch);
			base.OnDestroyView();
		}

		public override void OnPause()
		{
			base.OnPause();
			SaveData();
		}

		private void SaveData()
		{
			// Prepara bundle
			this.bundle.PutParcelable("Photo", this.Store.Sketch.CurrentSketch());
		}

		public void FillData()
		{
			if (this.createControls)
			{
				this.createControls = false;
				// The sketch is loaded by the document's file path and the point name.
				this.Store.Sketch.LoadSketch(this.Store.CurrentDocument.FilePath, this.Store.PointNameValue);
				SaveData();
			}
			else if(this.photoRequested)
			{
				this.photoRequested = false;
				this.Store.Sketch.SetPhoto();
			}
			else
			{
				Bitmap memory = (Bitmap)bundle.GetParcelable("Photo");
				this.Store.Sketch.SetPhoto(memory);
			}
		}

		void btnCamera_Click(object sender, EventArgs e)
		{
			Intent cameraIntent = new Intent(("android.media.action.IMAGE_CAPTURE"));
			cameraIntent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(this.Store.Sketch.PhotoHR));
			// The capture starts on the activity, so the result arrives there under
			// ResultRequestCode, and the full-size image is written to Sketch.PhotoHR.
			this.Store.StartActivityForResult(cameraIntent, (int)this.Store.ResultRequestCode);
		}
		#endregion
    }
}
