/*
 * Keeps a georeferenced raster image as a CAD record. The image path is held in Label, with a
 * drawing-space origin and a pixel size that scales pixels to drawing units. Load and Save move
 * the path, origin, pixel size and relative-path flag through a RecordFile, storing the path
 * relative to the record file's folder and rebuilding a full one on load. Regen opens the image
 * lazily through a BitmapRegionDecoder only while the record is selected, draws it with a
 * rectangular outline, and releases the decoder once the record is deselected. RegenGoogleMap
 * decodes a downsampled copy and places it as a ground overlay at the origin converted to latitude
 * and longitude.
 */
using System;
using System.Collections.Generic;
using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.GMaps;
using System.IO;
using System.Threading;
using XPAD;
using Android.Graphics;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;



namespace Surveying
{
	public class RasterOverlay : CadRecord
	{
		/// <summary>
		/// Display and pattern pairs, one pair for each extension in lower and upper case.
		/// </summary>
		public const string ImageFileFilter = "*.jpg|*.jpg|*.bmp|*.bmp|*.png|*.png|*.JPG|*.JPG|*.BMP|*.BMP|*.PNG|*.PNG";

		/// <summary>
		/// Top-left corner of the image in drawing coordinates, since Regen grows X and shrinks Y
		/// from here.
		/// </summary>
		public XYPoint Origin;

		/// <summary>
		/// Drawing units per image pixel; for example, 2000 pixels at 0.5 span 1000 units.
		/// </summary>
		public double PixelSize;

		public bool IsPathRelative;

		/// <summary>
		/// Drawing needs both this flag and a non-null regionDecoder.
		/// </summary>
		private bool isLoaded;

		/// <summary>
		/// Full-resolution size in pixels, filled by TryReadImageInfo inside LoadImage.
		/// </summary>
		private int imageWidth;

		private int imageHeight;

		/// <summary>
		/// Open only while the record is selected; Regen disposes of it when the record is
		/// deselected.
		/// </summary>
		private BitmapRegionDecoder regionDecoder;

		public RasterOverlay(CommandLineInvoker document, string name) : base(document, name, (XPAD.Document.SubDocumentType)ResourceIds.GetInt(301145))
		{
			this.IsPathRelative = ResourceIds.GetInt(301149) != 0;
			this.Origin = default(XYPoint);
			this.PixelSize = ResourceIds.GetDouble(301153);
			this.isLoaded = ResourceIds.GetInt(301161) != 0;
			this.regionDecoder = null;
		}

        public override void ClearAll()
		{
			base.ClearAll();
			this.Label = "";
		}

		public override void Load(RecordFile db, long iPos, ushort iVersion)
		{
			// The values read after the base record match, in order, the last five values that
			// Save writes.
			base.Load(db, iPos, iVersion);
			string path = db.ReadString();
			this.Origin.X = db.ReadDouble();
			this.Origin.Y = db.ReadDouble();
			this.PixelSize = db.ReadDouble();
			this.IsPathRelative = db.ReadBool();
            // Turns the stored relative path back into one under the record file's folder;
            // Path.Combine returns Label unchanged when it is already rooted.
            this.Label = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(db.FilePath), this.Label);
		}

		public override void Save(RecordFile db)
		{
			bool lockTaken = false;
			object syncRoot = null;
			try
			{
				// Taking db.SyncRoot serialises writers, and lockTaken makes sure the finally
				// block releases only a lock that was actually acquired.
				Monitor.Enter(syncRoot = db.SyncRoot, ref lockTaken);
				bool canWrite = (byte)ResourceIds.GetInt(300829) != 0;
				// A matching Offset causes a new record to be appended, and writing goes ahead
				// only if the returned offset passes the check; otherwise the existing record must
				// be opened for editing first.
				if (this.Offset == ResourceIds.GetInt(300833))
				{
					this.Offset = db.AppendRecord((short)ResourceIds.GetInt(300837), (ushort)ResourceIds.GetInt(300841), (uint)ResourceIds.GetInt(300845));
					canWrite = (this.Offset > ResourceIds.GetInt(300849));
				}
				else
				{
					canWrite = db.TryBeginEdit(this.Offset);
				}
				if (canWrite)
				{
					// Example: a record file at /data/job/a.db and an image at
					// /data/job/img/map.png store "img/map.png".
					string path = System.IO.Path.GetRelativePath(System.IO.Path.GetDirectoryName(db.FilePath), this.Label);
					db.Write(this.RecordId);
					db.Write((short)(int)this.SubType);
					db.WriteString(path);
					db.Write(this.IsSelected);
					db.WriteString(path);
					db.Write(this.Origin.X);
					db.Write(this.Origin.Y);
					db.Write(this.PixelSize);
					db.Write(this.IsPathRelative);
					db.CommitRecord();
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(syncRoot);
				}
			}
		}

		/// <summary>
		/// Retries the decode with a growing sample size until one succeeds or the limit is
		/// reached, then scales the decoded size back up by that factor.
		/// </summary>
		public static bool TryReadImageInfo(string path, out int dpi, out int width, out int height)
		{
			dpi = ResourceIds.GetInt(300853);
			width = ResourceIds.GetInt(300857);
			height = ResourceIds.GetInt(300861);
			bool result = ResourceIds.GetInt(300865) != 0;
			try
			{
				int sampleSize = ResourceIds.GetInt(300869);
                
                while (sampleSize < ResourceIds.GetInt(300893))
				{
					sampleSize += ResourceIds.GetInt(300873);
					try
					{
						BitmapFactory.Options factoryOptions = new BitmapFactory.Options();
						factoryOptions.InPurgeable = ResourceIds.GetInt(300877) != 0;
						factoryOptions.InJustDecodeBounds = ResourceIds.GetInt(300881) != 0;
						factoryOptions.InSampleSize = sampleSize;
                        Bitmap bitmap = BitmapFactory.DecodeFile(path, factoryOptions);
						try
						{
							if (bitmap != null)
							{
								dpi = bitmap.Density * sampleSize;
								// Example: a 500×400 decode at sample size 4 reports 2000×1600.
								width = bitmap.Width * sampleSize;
								height = bitmap.Height * sampleSize;
								result = ResourceIds.GetInt(300885) != 0;
								break;
							}
						}
						finally
						{
							if (bitmap != null)
							{
								((IDisposable)bitmap).Dispose();
							}
						}
					}
					catch
					{
						// A failed decode marks the result and lets the loop try the next, larger
						// sample size.
						result = ResourceIds.GetInt(300889) != 0;
					}
				}
                // For a matching upper-cased extension, the DPI is replaced by a value from the
                // PNG metadata when that array is long enough.
                if (System.IO.Path.GetExtension(path).ToUpper() == StringTable.GetString2(40693))
				{
					Hjg.Pngcs.PngReader pngReader = Hjg.Pngcs.FileHelper.CreatePngReader(path);
					pngReader.ShouldCloseStream = ResourceIds.GetInt(300897) != 0;
					Hjg.Pngcs.Chunks.PngMetadata metadata = pngReader.GetMetadata();
					pngReader.End();
					double[] dpiValues = metadata.GetDpi();
					if (dpiValues.Length > ResourceIds.GetInt(300901))
					{
						dpi = (int)Math.Round(dpiValues[ResourceIds.GetInt(300905)]);
					}
				}
			}
			catch
			{
				// On any failure, including in the PNG reader, the out values keep whatever was
				// last assigned.
				result = ResourceIds.GetInt(300909) != 0;
			}
			return result;
		}

		private void LoadImage()
		{
			if (File.Exists(this.Label))
			{
				try
				{
					int dpi;
					// imageWidth and imageHeight must be set here because Regen uses them to size
					// both the raster and its outline.
					TryReadImageInfo(this.Label, out dpi, out imageWidth, out imageHeight);
					StreamReader reader = new StreamReader(this.Label);
					regionDecoder = BitmapRegionDecoder.NewInstance(reader.BaseStream, ResourceIds.GetInt(300913) != 0);
					reader.Close();
					// If anything above throws, isLoaded and regionDecoder stay unchanged, so the
					// next Regen tries to load again.
					isLoaded = ResourceIds.GetInt(300917) != 0;
				}
				catch
				{
				}
			}
		}

		public override void Regen(XCAD cad, List<CadEntity> lstDisplayList)
		{
			if (this.IsSelected)
			{
				// Loading is attempted only once per selection; a decoder that is already open is
				// reused.
				if (regionDecoder == null && !isLoaded)
				{
					if (System.IO.File.Exists(this.Label))
					{
						this.LoadImage();
					}
					else
					{
						this.IsSelected = ResourceIds.GetInt(300921) != 0;
					}
				}
				if (isLoaded && regionDecoder != null)
				{
					cad.DrawRaster(regionDecoder, Origin, imageWidth, imageHeight, PixelSize);
					// Example: origin (100, 500) with a 200×100 image at 0.5 gives farX 200 and
					// farY 450.
					double farX = Origin.X + imageWidth * PixelSize;
					double farY = Origin.Y - imageHeight * PixelSize;
					int out_x, out_y;
					cad.Drawing2Screen(Origin.X, Origin.Y, ResourceIds.GetDouble(300925), out out_x, out out_y);
					int out_x2, out_y2;
					cad.Drawing2Screen(farX, farY, ResourceIds.GetDouble(300933), out out_x2, out out_y2);
					// The four lines trace the image edges in the order top, right, bottom, left.
					cad.DrawLine(Origin.X, Origin.Y, ResourceIds.GetDouble(300941), farX, Origin.Y, ResourceIds.GetDouble(300949), (short)ResourceIds.GetInt(300957), (short)ResourceIds.GetInt(300961), (short)ResourceIds.GetInt(300965), ResourceIds.GetSingle(300969), (DrawingMode)ResourceIds.GetInt(300973));
					cad.DrawLine(farX, Origin.Y, ResourceIds.GetDouble(300977), farX, farY, ResourceIds.GetDouble(300985), (short)ResourceIds.GetInt(300993), (short)ResourceIds.GetInt(300997), (short)ResourceIds.GetInt(301001), ResourceIds.GetSingle(301005), (DrawingMode)ResourceIds.GetInt(301009));
					cad.DrawLine(farX, farY, ResourceIds.GetDouble(301013), Origin.X, farY, ResourceIds.GetDouble(301021), (short)ResourceIds.GetInt(301029), (short)ResourceIds.GetInt(301033), (short)ResourceIds.GetInt(301037), ResourceIds.GetSingle(301041), (DrawingMode)ResourceIds.GetInt(301045));
					cad.DrawLine(Origin.X, farY, ResourceIds.GetDouble(301049), Origin.X, Origin.Y, ResourceIds.GetDouble(301057), (short)ResourceIds.GetInt(301065), (short)ResourceIds.GetInt(301069), (short)ResourceIds.GetInt(301073), ResourceIds.GetSingle(301077), (DrawingMode)ResourceIds.GetInt(301081));
					return;
				}
			}
			else if (regionDecoder != null)
			{
				// Releasing the decoder and resetting isLoaded means the next selection reloads
				// the image from disk.
				regionDecoder.Dispose();
				regionDecoder = null;
				isLoaded = ResourceIds.GetInt(301161) != 0;
			}
		}

		private LatLng ToLatLng(XYZPoint p)
		{
			double dLatitude_;
			double dLongitude_;
			double dAltitude_;
			// Returns null when GpsStore cannot convert the point, so callers receive a null
			// position.
			if (XPAD.MainActivity.AppActivity.Document.GpsStore.TryInverse(p.X, p.Y, p.Z, out dLatitude_, out dLongitude_, out dAltitude_))
			{
				return new LatLng(Maths.RadiansToDegrees(dLatitude_, ResourceIds.GetInt(301085) != 0), Maths.RadiansToDegrees(dLongitude_, ResourceIds.GetInt(301089) != 0));
			}
			return null;
		}

		public override void RegenGoogleMap(GoogleMap map, ref LatLngBounds.Builder bounds)
		{
			if (this.isLoaded)
			{
				if (regionDecoder != null)
				{
					LatLng origin = ToLatLng(new XYZPoint(Origin.X, Origin.Y, ResourceIds.GetDouble(301093), ResourceIds.GetInt(301101) != 0));
					BitmapDescriptor image = null;
					// Initial sample-size estimate from the longer side; the loop increments it
					// before its first decode.
					int sampleSize = (int)Math.Ceiling((double)(Math.Max(imageWidth, imageHeight) / ResourceIds.GetInt(301105)));
					int bitmapWidth = ResourceIds.GetInt(301109);
					int bitmapHeight = ResourceIds.GetInt(301113);
					    

                    while (image == null && sampleSize < ResourceIds.GetInt(301137))
					{
						try
						{
							sampleSize += ResourceIds.GetInt(301117);
							BitmapFactory.Options factoryOptions = new BitmapFactory.Options();
							factoryOptions.InPurgeable = ResourceIds.GetInt(301121) != 0;
							factoryOptions.InSampleSize = sampleSize;
                            Bitmap bitmap = BitmapFactory.DecodeFile(this.Label, factoryOptions);
							try
							{
								bitmapWidth = bitmap.Width;
								bitmapHeight = bitmap.Height;
								image = BitmapDescriptorFactory.FromBitmap(bitmap);
								// Decoded width times sampleSize restores the full pixel width;
								// for example, 500 px × 4 × 0.5 gives 1000, which Position takes
								// as the overlay width in metres.
								float overlayWidth = (float)(bitmapWidth * PixelSize * sampleSize);
								GroundOverlayOptions o = new GroundOverlayOptions().Position(origin, overlayWidth).Anchor(ResourceIds.GetSingle(301125), ResourceIds.GetSingle(301129)).InvokeImage(image)
									.InvokeTransparency(ResourceIds.GetSingle(301133));
								map.AddGroundOverlay(o);
								// Stops after the first overlay is added; a failed decode falls to
								// the empty catch and retries with a larger sample size.
								break;
							}
							finally
							{
								if (bitmap != null)
								{
									((IDisposable)bitmap).Dispose();
								}
							}
						}
						catch
						{
						}
					}
				}
			}
		}

		/// <summary>
		/// This record draws nothing in the 3D viewer or the OSM map.
		/// </summary>
		public override void RegenGL3DViewer(GL3DRenderer renderer, List<GLBasicEntity> lstEntities)
		{
		}

		public override void RegenOsmMap(OsmMapViewer map)
		{
		}

		public override bool RemoveItem(CadEntity data)
		{
			// The result comes from a resource flag, whatever entity is passed in.
			return ResourceIds.GetInt(301141) != 0;
		}

		public override void UpdateTopoEntities(RecordFile db, CommandLineInvoker doc)
		{
		}
	}
}    
