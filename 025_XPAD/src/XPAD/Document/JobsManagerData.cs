using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using MIRITIA.Core;

#if DROID
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support;
using Android.Views.InputMethods;
using Java.Lang;

using Ionic.Zip;

using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Cloud;
using MIRITIA.Core;
using MIRITIA.Chart;
using MIRITIA.Components;
using MIRITIA.Cad;
using MIRITIA.Monitor;
using MIRITIA.Report;
#endif

namespace XPAD.Document
{
	public class JobData : Java.Lang.Object
	{
		#region Variables

		public GPSPosition PositionGPS;
		public DateTime CreationDate;
		FileDataType _Type;
		FileInfo _Info;
		string _Message1;
		string _Message2;
		#endregion

		#region Initialization

		public JobData()
		{
			_Info = null;
			_Type = FileDataType.File;
		}

        public JobData(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
            _Info = null;
            _Type = FileDataType.File;
        }

        public JobData(FileDataType t, FileInfo fi, GPSPosition pos, DateTime dtCreation)
		{
			_Type = t;
			_Info = fi;
			PositionGPS = pos;
			CreationDate = dtCreation;
		}

		public JobData(FileDataType t, string sMessage1, string sMessage2)
		{
			_Type = t;
			_Message1 = sMessage1;
			_Message2 = sMessage2;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Type du job
		/// </summary>
		public FileDataType Type
		{
			get { return _Type; }
			set { _Type = value; }
		}

		/// <summary>
		/// obtient l'information du fichier
		/// </summary>
		public FileInfo Info
		{
			get { return _Info; }
			set { _Info = value; }
		}
		/// <summary>
		/// Libellé du 1er message
		/// </summary>
		public string Message1
		{
			get { return _Message1; }
			set { _Message1 = value; }
		}
		/// <summary>
		/// Libellé du 2e message
		/// </summary>
		public string Message2
		{
			get { return _Message2; }
			set { _Message2 = value; }
		}
		#endregion
	}
	public class TFileSortClass : IComparer<FileInfo>
	{
		/// <summary>
		/// Methode appelée lors du tri dans l'onglet Job
		/// utilisée dans ConvertAllToJobData
		/// </summary>
		#region IComparer Members

		public int Compare(FileInfo fi1, FileInfo fi2)
		{
			FileInfo f1 = fi1;
			FileInfo f2 = fi2;
			if (f1.LastWriteTime < f2.LastWriteTime)
			{
				return 1;
			}
			else if (f1.LastWriteTime > f2.LastWriteTime)
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}
		#endregion
	}
	/// <summary>
	/// Fragment pour afficher une galerie pour les Jobs XPad
	/// </summary>
	public class JobsManagerGalleryFragment : Android.Support.V4.App.Fragment, ViewTreeObserver.IOnGlobalLayoutListener
	{
		#region Variables
		/// <summary>
		/// Variable de protection
		/// </summary>
		public View view;
		internal JobsManager jobsManager;
		internal JobsGalleryAdapter galleryAdapter;
		Coverflow gallery;
		#endregion

		#region Initialization

		/// <summary>
		/// Initialisation de la classe
		/// </summary>
		public JobsManagerGalleryFragment()
		{ }

		/// <summary>
		/// Initialisation de la classe
		/// </summary>
		/// <param name="jm"></param>
		public JobsManagerGalleryFragment(JobsManager jm)
		{
			jobsManager = jm;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Créer la vue du fragment
		/// </summary>
		/// <param name="inflater"></param>
		/// <param name="container"></param>
		/// <param name="savedInstanceState"></param>
		/// <returns></returns>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			if (jobsManager == null)
				jobsManager = Activity as JobsManager;
			view = inflater.Inflate(Resource.Layout.JobsList, container, false);
			try
			{
				gallery = view.FindViewById<Coverflow>(Resource.Id.jobs_apps);
				if (galleryAdapter == null)
				{
					galleryAdapter = new JobsGalleryAdapter(jobsManager, gallery, jobsManager.JobsList);
					gallery.ViewTreeObserver.AddOnGlobalLayoutListener(this);
				}
				else
				{
					galleryAdapter.NotifyDataSetChanged();
				}
				gallery.EnableRotate = (GMaps.IsAnyGMapsLibrary);
				gallery.Adapter = galleryAdapter;
				gallery.ItemClick += (s, e) =>
				 {
					 try
					 {
						 gallery.Enabled = false;
						 JobData ji = (JobData)galleryAdapter.GetItem(galleryAdapter.GetPosition(e.Position));
						 Intent result = new Intent()
							 .PutExtra(XPADIntentConsts.ExtraJobFile, ji.Info.FullName)
							 .PutExtra(XPADIntentConsts.ExtraJobBallonLaunch, true)
							 .PutExtra(XPADIntentConsts.ExtraJobLatitude, "")
							 .PutExtra(XPADIntentConsts.ExtraJobLongitude, "")
							 .PutExtra(XPADIntentConsts.ExtraJobElevation, "")
							 .PutExtra(XPADIntentConsts.ExtraJobSpeed, "")
							 .PutExtra(XPADIntentConsts.ExtraJobAngle, GPSPosition.AngleNotUsed)
							 .PutExtra(XPADIntentConsts.ExtraJobAccuracy, GPSPosition.AccuracyNotUsed);
						 jobsManager.SetResult(Result.Ok, result);
						 jobsManager.Finish();
					 }
					 catch
					 {
					 }
				 };
				if (galleryAdapter.IsCircular)
				{
					// Ceci est important, car cela autorise une succession infinie de 0,1,...n,0,...,n
					gallery.SetSelection(Int16.MaxValue / 2 - 1 - Int16.MaxValue / 2 % jobsManager.JobsList.Count);
				}
				else
				{
					gallery.SetSelection(0);
				}
			}
			catch 
            {
			}
			return view;
		}

		/// <summary>
		/// Evénement appelé lorsque la vue a terminé son layout
		/// </summary>
		public void OnGlobalLayout()
		{
			if (galleryAdapter != null)
			{
				galleryAdapter.Width = view.Width;
				galleryAdapter.Height = view.Height;
				view.ViewTreeObserver.RemoveGlobalOnLayoutListener(this);
				galleryAdapter.NotifyDataSetChanged();
			}
		}
		/// <summary>
		/// Evénement appelé lors de la destruction du fragment
		/// </summary>
		public override void OnDestroy()
		{
			view.ViewTreeObserver.RemoveGlobalOnLayoutListener(this);
			base.OnDestroy();
		}

		/// <summary>
		/// Mettre à jour le contenu et la présentation de la galerie
		/// </summary>
		public void Update()
		{
			if (galleryAdapter != null)
			{
				galleryAdapter.IsCircular = ((jobsManager.JobsList.Count >= 5));
				galleryAdapter.NotifyDataSetChanged();
				if (galleryAdapter.IsCircular)
				{
					gallery.SetSelection(Int16.MaxValue / 2 - Int16.MaxValue / 2 % jobsManager.JobsList.Count);
				}
				else
				{
					gallery.SetSelection(0);
				}
			}
		}
		#endregion
	}
	/// <summary>
	/// Adaptateur pour remplir la galerie de job
	/// </summary>
	public class JobsGalleryAdapter : CoverflowAdapter
	{
		#region Variables

		List<JobData> _jobsList;
		public int Width;
		public int Height;
		#endregion

		#region Initialization

		/// <summary>
		/// Initialisation de la classe
		/// </summary>
		/// <param name="c">Context de l'application</param>
		/// <param name="gallery">gallerie</param>
		/// <param name="objects">liste des jobs</param>
		public JobsGalleryAdapter(Android.App.Activity c, Coverflow gallery, List<JobData> objects)
			: base(c, gallery, objects)
		{
			_jobsList = objects;
			Width = Context.Resources.DisplayMetrics.WidthPixels;
			Height = Context.Resources.DisplayMetrics.HeightPixels;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Méthode pour obtenir la vue
		/// </summary>
		/// <param name="position">index</param>
		/// <param name="convertView">vue</param>
		/// <param name="parent">parent contenant la vue</param>
		/// <returns>Vue</returns>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			ViewHolder holder = null;
			if (convertView == null)
			{
				convertView = Context.LayoutInflater.Inflate(Resource.Layout.JobsItem, null);
				holder = new ViewHolder();
				holder.ImgPreview = convertView.FindViewById<ImageView>(Resource.Id.ji_image);
				holder.lbTitle = convertView.FindViewById<TextView>(Resource.Id.ji_title);
				holder.lbSize = convertView.FindViewById<TextView>(Resource.Id.ji_size);
				holder.lbDateTime = convertView.FindViewById<TextView>(Resource.Id.ji_datetime);
				convertView.Tag = holder;
			}
			else
			{
				holder = (ViewHolder)convertView.Tag;
			}

			if (Width > 0 && Height > 0)
			{
				// Ceci évite que le curseur du VueJobsList soit exactement face à la face d'affichage.
				position = this.GetPosition(position);

				#region Affichage de l'image de Job selon le type
				if (position >= 0 && position < _jobsList.Count)
				{
					Rect rect = new Rect();
					int Width_p = Width;
					int Height_p = Height;
					int iMin = System.Math.Min(Width_p, Height_p);

					int px = Context.Resources.GetDimensionPixelSize(Resource.Dimension.jobs_item_padding);
					if (Context.Resources.Configuration.Orientation == Android.Content.Res.Orientation.Portrait)
					{
						iMin = iMin - px * 2 - MIRITIA.Core.Graphics.DPToPixel(Context, 80);
					}
					else
					{
						iMin = iMin - (iMin / 3); 
					}
					if (_jobsList[position].Type == FileDataType.File)
					{
						SetImgPreview(_jobsList[position].Info.FullName, holder.ImgPreview);
					}

					holder.ImgPreview.LayoutParameters = new LinearLayout.LayoutParams(iMin, (int)(iMin * 0.8));
					BitmapDrawable bm = (BitmapDrawable)holder.ImgPreview.Drawable;
					bm.SetAntiAlias(true);

					if (_jobsList[position].Type == FileDataType.File)
					{
						holder.lbTitle.Text = System.IO.Path.GetFileNameWithoutExtension(_jobsList[position].Info.Name);
						holder.lbSize.Text = Common.FileLengthToString(_jobsList[position].Info.Length);
						holder.lbDateTime.Text = Common.DateToStringShort(_jobsList[position].Info.LastWriteTime)+ " " + Common.TimeToStringShort(_jobsList[position].Info.LastWriteTime);
						holder.lbSize.Visibility = ViewStates.Visible;
						holder.lbDateTime.Visibility = ViewStates.Visible;
					}
					else
					{
						holder.ImgPreview.SetImageResource(Resource.Drawable.xpad_text);
						holder.ImgPreview.SetScaleType(ImageView.ScaleType.CenterInside);
						holder.lbSize.Visibility = ViewStates.Gone;
						holder.lbDateTime.Visibility = ViewStates.Gone;
						holder.lbTitle.Text = _jobsList[position].Message1;
					}
				}
				#endregion
			}

			return convertView;
		}

		private void SetImgPreview(string sPath, Android.Widget.ImageView iv)
		{
			string sFilePreview = "";
			int sampleSize = 8;
			ImageView.ScaleType st = ImageView.ScaleType.CenterInside;
			if (System.IO.File.Exists(System.IO.Path.ChangeExtension(sPath, Common.ExtensionXIM)))
			{
				sampleSize = 2;
				sFilePreview = System.IO.Path.ChangeExtension(sPath, Common.ExtensionXIM);
				st = ImageView.ScaleType.FitXy;
			}
			else if (System.IO.File.Exists(System.IO.Path.ChangeExtension(sPath, Common.ExtensionPNG)))
			{
				sFilePreview = System.IO.Path.ChangeExtension(sPath, Common.ExtensionPNG);
			}

			if (sFilePreview.Length > 0)
			{
				BitmapFactory.Options options = new BitmapFactory.Options();
				options.InSampleSize = sampleSize;
				try
				{
					using (Bitmap bitmap = BitmapFactory.DecodeFile(sFilePreview, options))
					{
						if (bitmap != null)
						{
							try
							{
								iv.SetImageBitmap(bitmap);
								iv.SetScaleType(st);
							}
							catch
							{
								iv.SetImageResource(Resource.Drawable.xpad_icon);
								iv.SetScaleType(ImageView.ScaleType.CenterInside);
								System.GC.Collect();
							}
						}
						else
						{
							iv.SetImageResource(Resource.Drawable.xpad_icon);
							iv.SetScaleType(ImageView.ScaleType.CenterInside);
						}
					}
				}
				catch
				{
					iv.SetImageResource(Resource.Drawable.xpad_icon);
					iv.SetScaleType(ImageView.ScaleType.CenterInside);
					System.GC.Collect();
				}
			}
			else
			{
				iv.SetImageResource(Resource.Drawable.xpad_icon);
				iv.SetScaleType(ImageView.ScaleType.CenterInside);
			}
		}
		#endregion

		#region ViewHolder

		/// <summary>
		/// Contenu de la vue d'un élement
		/// </summary>
		public class ViewHolder : Java.Lang.Object
		{
			public ImageView ImgPreview;
			public TextView lbTitle;
			public TextView lbSize;
			public TextView lbDateTime;
		}
		#endregion
	}
}
