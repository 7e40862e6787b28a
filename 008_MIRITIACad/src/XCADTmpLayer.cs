/*
 * Draws transient marks on a transparent SurfaceView overlay: GPS heading and antenna glyphs,
 * profile and section cursors, object snap icons, zoom rectangles, and highlighted lines, arcs and
 * circles. Most drawing follows one locking scheme built on m_lockCanvas. A caller may open a
 * whole-surface lock with LockCanvas, issue several draws and post them together with
 * UnlockCanvas. When no such lock is open, each method locks only a small dirty rect around its
 * mark, clears it to transparent, draws and posts at once. Pixel sizes, drawing-to-screen
 * conversion, pens and view rectangles come from m_cad, and Hide methods other than
 * HideOsnapSymbol swallow any exception.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;

using MIRITIA;
using MIRITIA.Core;

namespace MIRITIA.Cad
{
  /// <summary>
  /// The surface callbacks are empty, so a missing surface shows up only as a null canvas from the
  /// holder, which each drawing method checks before painting.
  /// </summary>
  public class XCADTmpLayer : SurfaceView, ISurfaceHolderCallback
  {
    /// <summary>
    /// Supplies DpToPixel sizes, Drawing2Screen, SetPen, m_penDrawing and the view rectangles; set
    /// once by the constructor.
    /// </summary>
    private  XCAD m_cad;

    /// <summary>
    /// Cached from Holder in the constructor; every lock and post goes through it.
    /// </summary>
    private ISurfaceHolder holder;

    private Paint m_paintClear;
    private Paint m_paintFillBlack;
    /// <summary>
    /// Same color as m_paintZoomBorder but with alpha 150, so the zoom area stays see-through under
    /// its opaque 2-pixel border.
    /// </summary>
    private Paint m_paintZoomArea;
    private Paint m_paintZoomBorder;
    private Paint m_paintFillBlue;
    private Paint m_paintFillRed;
    private Paint m_paintFillWhite;
    private Paint m_paintSelected;
    private Paint m_paintLineBlue;
    private Paint m_paintLineRed;
    /// <summary>
    /// Translucent fill for the scan circle; its alpha is set separately in the constructor.
    /// </summary>
    private Paint m_paintFillScanZone;

    /// <summary>
    /// Decoded once, drawn bottom-centred on a point by DrawCurrentTopoPoint and
    /// DrawCurrentSectionPosition, and released in Dispose.
    /// </summary>
    private Bitmap m_bmpCurrentPoint;

    /// <summary>
    /// Screen position of the last osnap icon, stored by DrawOsnapSymbol; -1 in either coordinate
    /// means there is nothing for HideOsnapSymbol to erase.
    /// </summary>
    private int m_iXOsnap=-1;
    private int m_iYOsnap=-1;

    /// <summary>
    /// Non-null only between a successful LockCanvas and UnlockCanvas. While it is set, draw
    /// methods paint into it without clearing their own rect and leave the post to whoever opened
    /// it.
    /// </summary>
    private Canvas m_lockCanvas;

    private bool m_bDisposed;

    /// <summary>
    /// Builds every paint up front so that drawing calls allocate only rects and paths. m_cad must
    /// already be non-null here because the dashed paint calls DpToPixel.
    /// </summary>
    public XCADTmpLayer( Context context, XCAD cad) : base(context ) 
    {
      m_bDisposed=false;

      m_cad=cad;

      holder = Holder;
 
      m_paintClear=new Paint();
      m_paintClear.SetStyle(Paint.Style.Fill);
      m_paintClear.Color=Color.Transparent;

      m_paintFillBlack =new Paint();
      m_paintFillBlack.SetStyle(Paint.Style.Fill);
      m_paintFillBlack.Color=Color.Black;
      
      m_paintZoomBorder =new Paint();
      m_paintZoomBorder.SetStyle(Paint.Style.Stroke);
      m_paintZoomBorder.Color=Color.Argb(255,244,121,32);
      m_paintZoomBorder.StrokeWidth=2;
      
      m_paintZoomArea =new Paint();
      m_paintZoomArea.SetStyle(Paint.Style.Fill);
      m_paintZoomArea.Color=Color.Argb(150,244,121,32);
      
      m_paintFillBlue=new Paint();
      m_paintFillBlue.SetStyle(Paint.Style.Fill);
      m_paintFillBlue.Color=Color.Argb(220,0,0,192);
      m_paintFillBlue.AntiAlias=true;
      m_paintFillBlue.SetShadowLayer(2, 2, 2, Color.Gray);
      
      m_paintFillRed=new Paint();
      m_paintFillRed.SetStyle(Paint.Style.Fill);
      m_paintFillRed.Color=Color.Argb(220,255,0,0);
      m_paintFillRed.AntiAlias=true;
      m_paintFillRed.SetShadowLayer(2, 2, 2, Color.Gray);
    
      m_paintSelected=new Paint();
      m_paintSelected.SetStyle(Paint.Style.Stroke);
      m_paintSelected.Color=Color.Rgb(0,0,192);
      m_paintSelected.AntiAlias=true;
      m_paintSelected.StrokeWidth=4;
      m_paintSelected.SetShadowLayer(2, 2, 2, Color.Gray);
      // Dashes of DpToPixel(10) pixels on and DpToPixel(10) pixels off, starting at phase 0.
      m_paintSelected.SetPathEffect(new DashPathEffect(new float [] { m_cad.DpToPixel(10), m_cad.DpToPixel(10) }, 0));

      m_paintFillWhite=new Paint();
      m_paintFillWhite.SetStyle(Paint.Style.Fill);
      m_paintFillWhite.Color=Color.Argb(220,255,255,255);

      m_paintLineBlue=new Paint();
      m_paintLineBlue.SetStyle(Paint.Style.Stroke);
      m_paintLineBlue.Color=Color.Argb(255,0,0,192);
      m_paintLineBlue.AntiAlias=true;
      m_paintLineBlue.SetShadowLayer(2, 2, 2, Color.Gray);
      m_paintLineBlue.StrokeWidth=4;

      m_paintLineRed=new Paint();
      m_paintLineRed.SetStyle(Paint.Style.Stroke);
      m_paintLineRed.Color=Color.Argb(255,255,0,0);
      m_paintLineRed.AntiAlias=true;
      m_paintLineRed.SetShadowLayer(2, 2, 2, Color.Gray);
      m_paintLineRed.StrokeWidth=4;

      m_paintFillScanZone=new Paint();
      m_paintFillScanZone.SetStyle(Paint.Style.Fill);
      m_paintFillScanZone.AntiAlias=true;
      m_paintFillScanZone.Color=Color.Blue;
      // Setting Alpha after Color replaces the opaque alpha of Color.Blue with 100.
      m_paintFillScanZone.Alpha=100;

      m_bmpCurrentPoint=BitmapFactory.DecodeResource(Resources,FendaVel.Resource.Drawable.ic_currentpoint );

      m_lockCanvas=null;
    }

    /// <summary>
    /// Native paints and the bitmap are released only when disposing is true, but the fields are
    /// nulled in both cases, and the guard makes repeat calls skip straight to base.Dispose. Draw
    /// methods that reach a nulled paint after this would throw NullReferenceException.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if(!m_bDisposed)
          {
            if(disposing)
              {
                m_paintClear.Dispose();
                m_paintFillBlack.Dispose();
                m_paintZoomArea.Dispose();
                m_paintZoomBorder.Dispose();
                m_paintFillBlue.Dispose();
                m_paintFillRed.Dispose();
                m_paintFillWhite.Dispose();
                m_paintSelected.Dispose();
                m_paintLineBlue.Dispose();
                m_paintLineRed.Dispose();
                m_paintFillScanZone.Dispose();

                m_bmpCurrentPoint.Dispose();
              }
            m_paintClear=null;
            m_paintFillBlack=null;
            m_paintZoomArea=null;
            m_paintZoomBorder=null;
            m_paintFillBlue=null;
            m_paintFillRed=null;
            m_paintFillWhite=null;
            m_paintSelected=null;
            m_paintLineBlue=null;
            m_paintLineRed=null;
            m_paintFillScanZone=null;

            m_bmpCurrentPoint=null;

            m_bDisposed=true;
          }
        
        base.Dispose(disposing);
    }

    /// <summary>
    /// Surface lifecycle callbacks do nothing; size or format changes are not tracked here.
    /// </summary>
    public void SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] Format format, int width, int height)
    {
    }

    public void SurfaceCreated(ISurfaceHolder holder)
    {
    }

    public void SurfaceDestroyed(ISurfaceHolder holder)
    {
    }

    /// <summary>
    /// Adds nothing to the base; content reaches the surface through holder locks, not the View
    /// draw pass.
    /// </summary>
    protected override void OnDraw(Canvas canvas)
    {
      base.OnDraw(canvas);
    }

    /// <summary>
    /// LockCanvas already clears when it opens the lock, so the explicit clear matters inside an
    /// open batch: it erases everything drawn so far and leaves the post to the batch owner.
    /// </summary>
    public void Clear()
    {
      bool bOpen=LockCanvas();
      if(m_lockCanvas!=null)
        {
          m_lockCanvas.DrawColor(Color.Transparent,PorterDuff.Mode.Clear);
          if(bOpen)
            {
              UnlockCanvas();
            }  
        }
    }

    /// <summary>
    /// Locks the whole surface and clears it to transparent. It returns true only when this call
    /// opened the lock, and false both when the surface gives no canvas and when a lock is already
    /// held. Callers unlock only on true, so nested calls can share an outer batch without posting
    /// it early.
    /// </summary>
    public bool LockCanvas()
    {
      if(m_lockCanvas==null)
        {
          m_lockCanvas = holder.LockCanvas();
          if(m_lockCanvas!=null)
           {
              m_lockCanvas.DrawColor(Color.Transparent,PorterDuff.Mode.Clear);
              return true;
           }
          else
           {
              return false;
           }
        }
      else
        {
          return false;
        }
    }   

    /// <summary>
    /// Same contract as LockCanvas(), but the holder locks only rect, so the clear covers just the
    /// canvas handed back for that area.
    /// </summary>
    public bool LockCanvas(Rect rect)
    {
      if(m_lockCanvas==null)
        {
          m_lockCanvas = holder.LockCanvas(rect);
          if(m_lockCanvas!=null)
           {
              m_lockCanvas.DrawColor(Color.Transparent,PorterDuff.Mode.Clear);
              return true;
           }
          else
           {
              return false;
           }
        }
      else
        {
          return false;
        }
    }     

    /// <summary>
    /// Posts the held canvas and forgets it; with no lock open it does nothing.
    /// </summary>
    public void UnlockCanvas()
    {
      if(m_lockCanvas!=null)
        {
          holder.UnlockCanvasAndPost(m_lockCanvas);
          m_lockCanvas=null;
        } 
    }
    /// <summary>
    /// When this call opens the lock, the whole layer has just been cleared, so bClear matters only
    /// inside an outer batch, where true erases earlier marks before the rectangle is drawn.
    /// </summary>
    public void DrawFillRectangle(float iX1, float iY1, float iX2, float iY2, bool bClear)
    {
      bool bOpen=LockCanvas();
      if(m_lockCanvas!=null)
        {
          if(bClear)
            {
              m_lockCanvas.DrawColor(Color.Transparent,PorterDuff.Mode.Clear);
            }
          m_lockCanvas.DrawRect (iX1, iY1, iX2, iY2, m_paintZoomArea);
          m_lockCanvas.DrawRect (iX1, iY1, iX2, iY2, m_paintZoomBorder);
          if(bOpen)
            {
              UnlockCanvas();
            } 
        }
    }
    /// <summary>
    /// Draws a heading triangle with a white centre dot at (iX,iY). The dirty square has half-side
    /// DpToPixel(40), the same length as the triangle's tip distance, so HideGPSCurrentPosition can
    /// clear the mark with an equal square.
    /// </summary>
    public void DrawGPSCurrentPosition(int iX, int iY, double dDir, bool bGPSGoodQuality)
    {
      int iSize=m_cad.DpToPixel(40);

      Rect rect=new Rect(iX-iSize, iY-iSize, iX+iSize, iY+iSize );
      Canvas canvas;
      // Reuse an open batch canvas; otherwise lock only the square around the mark.
      if(m_lockCanvas==null)
        {
          canvas=holder.LockCanvas(rect);
        }
      else
        {
          canvas=m_lockCanvas;
        }

      if(canvas!=null)
        {
          // Only a freshly locked rect is cleared, so marks drawn earlier in a batch survive.
          if(m_lockCanvas==null)
            {
              canvas.DrawColor(Color.Transparent,PorterDuff.Mode.Clear);  // cancella il canvas con canale alfa trasparente, se usato nel onDraw
            }

          // dDir is in radians, clockwise from screen up. dU works out to cos(dDir) and dV to
          // sin(dDir), so the tip is at (iX+R·sin dDir, iY−R·cos dDir). For dDir=0 the base
          // corners are (iX−16dp, iY+12dp) and (iX+16dp, iY+12dp) and the tip is (iX, iY−40dp),
          // pointing up; dDir=π/2 points it right.
          double dAng=Math.PI/2-dDir;
          double dHalfBaseAperture=m_cad.DpToPixel(16);
          double dAltitude=m_cad.DpToPixel(12);
          double dRadius=m_cad.DpToPixel(40);
          double dU=Math.Sin(dAng);
          double dV=Math.Cos(dAng);

          float [] points=new float [6];
          points[0]=(float)(iX-dAltitude*dV-dHalfBaseAperture*dU);
          points[1]=(float)(iY+dAltitude*dU-dHalfBaseAperture*dV);
          points[2]=(float)(iX-dAltitude*dV+dHalfBaseAperture*dU);
          points[3]=(float)(iY+dAltitude*dU+dHalfBaseAperture*dV);
          points[4]=(float)(iX+dRadius*dV);
          points[5]=(float)(iY-dRadius*dU);

			    Path path = new Path();
          path.MoveTo(points[0], points[1]);
          path.LineTo(points[2], points[3]);
          path.LineTo(points[4], points[5]);
          path.Close();

          // Blue fill for good quality and red otherwise, both with a grey shadow.
          if(bGPSGoodQuality)
            {
              canvas.DrawPath(path, m_paintFillBlue);
            }
          else
            {
              canvas.DrawPath(path, m_paintFillRed);
            }

          path.Reset();

  			  canvas.DrawCircle(iX, iY, m_cad.DpToPixel(4), m_paintFillWhite);

          // Post only a canvas this method locked; a batch canvas is posted by its owner.
          if(m_lockCanvas==null)
            {
              holder.UnlockCanvasAndPost(canvas);
            }
        }
    } 
    /// <summary>
    /// Draws a closed ten-vertex outline standing on (iX,iY) with a white dot at its foot, filled
    /// blue or red by quality, inside a dirty square of half-side DpToPixel(60).
    /// </summary>
    public void DrawAntennaCurrentPosition(int iX, int iY, double dDir, bool bGPSGoodQuality)
    {
      int iSize=m_cad.DpToPixel(60);

      Rect rect=new Rect(iX-iSize, iY-iSize, iX+iSize, iY+iSize );

      Canvas canvas;
      if(m_lockCanvas==null)
        {
          canvas=holder.LockCanvas(rect);
        }
      else
        {
          canvas=m_lockCanvas;
        }
      if(canvas!=null)
        {
          if(m_lockCanvas==null)
            {
              canvas.DrawColor(Color.Transparent,PorterDuff.Mode.Clear);  // cancella il canvas con canale alfa trasparente, se usato nel onDraw
            }

          double dW=m_cad.DpToPixel(10);
          double dH=m_cad.DpToPixel(26);

          // Two legs sit DpToPixel(2) either side of iX and rise to iY−dH. The outline then steps
          // out by about dW, rises another DpToPixel(8) and narrows toward a top edge at
          // iY−dH−DpToPixel(16).
          int [] points=new int[20];

          points[0]=iX+m_cad.DpToPixel(2);
          points[1]=iY;

          points[2]=iX+m_cad.DpToPixel(2); 
          points[3]=(int)Math.Round(iY-dH);

          points[4]=(int)Math.Round(iX+dW);
          points[5]=(int)Math.Round(iY-dH);

          points[6]=(int)Math.Round(iX+dW);
          points[7]=(int)Math.Round(iY-dH-m_cad.DpToPixel(8));

          points[8]=(int)Math.Round(iX+dW/m_cad.DpToPixel(4));
          points[9]=(int)Math.Round(iY-dH-m_cad.DpToPixel(16));


          points[10]=(int)Math.Round(iX-m_cad.DpToPixel(2)-dW/m_cad.DpToPixel(4));
          points[11]=(int)Math.Round(iY-dH-m_cad.DpToPixel(16));

          points[12]=(int)Math.Round(iX-m_cad.DpToPixel(2)-dW);
          points[13]=(int)Math.Round(iY-dH-m_cad.DpToPixel(8));

          points[14]=(int)Math.Round(iX-m_cad.DpToPixel(2)-dW);
          points[15]=(int)Math.Round(iY-dH);

          points[16]=iX-m_cad.DpToPixel(2);
          points[17]=(int)Math.Round(iY-dH);
          
          points[18]=iX-m_cad.DpToPixel(2);
          points[19]=iY;

			    Path path = new Path();
          path.MoveTo(points[0], points[1]);
          path.LineTo(points[2], points[3]);
          path.LineTo(points[4], points[5]);
          path.LineTo(points[6], points[7]);
          path.LineTo(points[8], points[9]);
          path.LineTo(points[10], points[11]);
          path.LineTo(points[12], points[13]);
          path.LineTo(points[14], points[15]);
          path.LineTo(points[16], points[17]);
          path.LineTo(points[18], points[19]);
          path.Close();

          if(bGPSGoodQuality)
            {
              canvas.DrawPath(path, m_paintFillBlue);
            }
          else
            {
              canvas.DrawPath(path, m_paintFillRed);
            }

          path.Reset();

  			  canvas.DrawCircle(iX, iY, m_cad.DpToPixel(4), m_paintFillWhite);

          if(m_lockCanvas==null)
            {
              holder.UnlockCanvasAndPost(canvas);
            }
        }
    }  
    /// <summary>
    /// Draws a crosshair and circle of radius DpToPixel(24) in the blue or red line paint; iSize is
    /// reused for that radius after the 40dp dirty square has been built.
    /// </summary>
    public void DrawGPSCurrentPositionCircle(int iX, int iY, bool bGPSGoodQuality)
    {
      int iSize=m_cad.DpToPixel(40);

      Rect rect=new Rect(iX-iSize, iY-iSize, iX+iSize, iY+iSize );
      Canvas canvas;
      if(m_lockCanvas==null)
        {
          canvas=holder.LockCanvas(rect);
        }
      else
        {
          canvas=m_lockCanvas;
        }

      if(canvas!=null)
        {
          if(m_lockCanvas==null)
            {
              canvas.DrawColor(Color.Transparent,PorterDuff.Mode.Clear);  // cancella il canvas con canale alfa trasparente, se usato nel onDraw
            }

          iSize=m_cad.DpToPixel(24);

          Paint paint;
          if(bGPSGoodQuality)
           {
             paint=m_paintLineBlue;
            }
          else
           {
             paint=m_paintLineRed;
           }
          canvas.DrawLine(iX-iSize,iY,iX+iSize,iY,paint);
          canvas.DrawLine(iX,iY+iSize,iX,iY-iSize,paint);
          canvas.DrawCircle(iX, iY, iSize, paint);

          if(m_lockCanvas==null)
            {
              holder.UnlockCanvasAndPost(canvas);
            }
        }
    } 
    /// <summary>
    /// Draws one diameter along the heading, from (iX+r·sin dDir, iY−r·cos dDir) to the opposite
    /// side, plus outer and inner circles. The inner radius uses integer division, so r=48 gives
    /// 12.
    /// </summary>
    public void DrawGPSCurrentPositionCircleAndDirection(int iX, int iY, double dDir, bool bGPSGoodQuality)
    {
      int iSize=m_cad.DpToPixel(40);

      Rect rect=new Rect(iX-iSize, iY-iSize, iX+iSize, iY+iSize );
      Canvas canvas;
      if(m_lockCanvas==null)
        {
          canvas=holder.LockCanvas(rect);
        }
      else
        {
          canvas=m_lockCanvas;
        }

      if(canvas!=null)
        {
          if(m_lockCanvas==null)
            {
              canvas.DrawColor(Color.Transparent,PorterDuff.Mode.Clear);  // cancella il canvas con canale alfa trasparente, se usato nel onDraw
            }

          iSize=m_cad.DpToPixel(24);

          double dAng=Math.PI/2-dDir;
          double dU=Math.Sin(dAng);
          double dV=Math.Cos(dAng);

          Paint paint;
          if(bGPSGoodQuality)
           {
             paint=m_paintLineBlue;
            }
          else
           {
             paint=m_paintLineRed;
           }
          canvas.DrawLine((float)(iX+iSize*dV),(float)(iY-iSize*dU), (float)(iX-iSize*dV),(float)(iY+iSize*dU), paint);
          canvas.DrawCircle(iX, iY, iSize, paint);
          canvas.DrawCircle(iX, iY, iSize/4, paint);

          if(m_lockCanvas==null)
            {
              holder.UnlockCanvasAndPost(canvas);
            }
        }
    }    
    /// <summary>
    /// The dirty square grows to iRadius+DpToPixel(16) when that exceeds DpToPixel(40). With
    /// DpToPixel(40)=80 and DpToPixel(16)=32, iRadius=100 gives a half-side of 132, while
    /// iRadius=30 keeps 80.
    /// </summary>
    public void DrawGPSCurrentPositionAndScanZone(int iX, int iY, double dDir, bool bGPSGoodQuality, int iRadius)
    {
      int iSize=m_cad.DpToPixel(40);
      int iD=m_cad.DpToPixel(16);
      if(iRadius+iD>iSize)
        {
          iSize=iRadius+iD;
        }
      
      Rect rect=new Rect(iX-iSize, iY-iSize, iX+iSize, iY+iSize );
      Canvas canvas;
      if(m_lockCanvas==null)
        {
          canvas=holder.LockCanvas(rect);
        }
      else
        {
          canvas=m_lockCanvas;
        }

      if(canvas!=null)
        {
          if(m_lockCanvas==null)
            {
              canvas.DrawColor(Color.Transparent,PorterDuff.Mode.Clear);  // cancella il canvas con canale alfa trasparente, se usato nel onDraw
            }

          // The scan zone is painted first so that the triangle and dot land on top of it.
          canvas.DrawCircle(iX,iY, iRadius, m_paintFillScanZone);
          canvas.DrawCircle(iX,iY, iRadius, m_paintLineBlue);

          double dAng=Math.PI/2-dDir;
          double dHalfBaseAperture=m_cad.DpToPixel(16);
          double dAltitude=m_cad.DpToPixel(12);
          double dRadius=m_cad.DpToPixel(40);
          double dU=Math.Sin(dAng);
          double dV=Math.Cos(dAng);

          float [] points=new float [6];
          points[0]=(float)(iX-dAltitude*dV-dHalfBaseAperture*dU);
          points[1]=(float)(iY+dAltitude*dU-dHalfBaseAperture*dV);
          points[2]=(float)(iX-dAltitude*dV+dHalfBaseAperture*dU);
          points[3]=(float)(iY+dAltitude*dU+dHalfBaseAperture*dV);
          points[4]=(float)(iX+dRadius*dV);
          points[5]=(float)(iY-dRadius*dU);

			    Path path = new Path();
          path.MoveTo(points[0], points[1]);
          path.LineTo(points[2], points[3]);
          path.LineTo(points[4], points[5]);
          path.Close();

          if(bGPSGoodQuality)
            {
              canvas.DrawPath(path, m_paintFillBlue);
            }
          else
            {
              canvas.DrawPath(path, m_paintFillRed);
            }

          path.Reset();

  			  canvas.DrawCircle(iX, iY, m_cad.DpToPixel(4), m_paintFillWhite);

          if(m_lockCanvas==null)
            {
              holder.UnlockCanvasAndPost(canvas);
            }
        }
    }
    /// <summary>
    /// The line runs from (iX1,iY1) to (iX2,iY2). The dirty rect takes iX1 and iY1 as its left and
    /// top edges and widens the x span by DpToPixel(4) on each side.
    /// </summary>
    public void DrawCurrentProfilePosition(int iX1, int iY1, int iX2, int iY2, bool bGPSGoodQuality)
    {
      int iD=m_cad.DpToPixel(4);

      Rect rect=new Rect(iX1-iD, iY1, iX2+iD, iY2 );
      Canvas canvas;
      if(m_lockCanvas==null)
        {
          canvas=holder.LockCanvas(rect);
        }
      else
        {
          canvas=m_lockCanvas;
        }

      if(canvas!=null)
        {
          if(m_lockCanvas==null)
            {
              canvas.DrawColor(Color.Transparent,PorterDuff.Mode.Clear);  // cancella il canvas con canale alfa trasparente, se usato nel onDraw
            }

          // The pen comes from m_cad: SetPen gets 4 for good quality and 0 otherwise, and
          // m_cad.m_penDrawing then draws the line.
          if(bGPSGoodQuality)
            {
              m_cad.SetPen(4,2);
            }
          else
            {
              m_cad.SetPen(0,2);
            }
          canvas.DrawLine(iX1, iY1, iX2, iY2,m_cad.m_penDrawing);

          if(m_lockCanvas==null)
            {
              holder.UnlockCanvasAndPost(canvas);
            }
        }
    }
    /// <summary>
    /// Draws a line from the top edge at (iX1,0) down to (iX2,iY2), with the marker bitmap
    /// bottom-centred on (iX1,iY1). The dirty rect runs from DpToPixel(40) above the surface top
    /// down to iY2, and iY1 only places the bitmap.
    /// </summary>
    public void DrawCurrentSectionPosition(int iX1, int iY1, int iX2, int iY2, bool bGPSGoodQuality)
    {
      int iSize=m_cad.DpToPixel(40);
      
      Rect rect=new Rect(iX1-iSize, -iSize, iX1+iSize, iY2 );
      Canvas canvas;
      if(m_lockCanvas==null)
        {
          canvas=holder.LockCanvas(rect);
        }
      else
        {
          canvas=m_lockCanvas;
        }

      if(canvas!=null)
        {
          if(m_lockCanvas==null)
            {
              canvas.DrawColor(Color.Transparent,PorterDuff.Mode.Clear);  // cancella il canvas con canale alfa trasparente, se usato nel onDraw
            }

          if(bGPSGoodQuality)
            {
              m_cad.SetPen(4,2);
            }
          else
            {
              m_cad.SetPen(0,2);
            }
          canvas.DrawLine(iX1, 0, iX2, iY2,m_cad.m_penDrawing);

          // Puts the bitmap's bottom centre on the point; for example, a 32×48 bitmap at (100,200)
          // is drawn from (84,152).
          int iX=iX1-m_bmpCurrentPoint.Width/2;
          int iY=iY1-m_bmpCurrentPoint.Height;
          canvas.DrawBitmap (m_bmpCurrentPoint, iX, iY, m_paintFillBlack);

          if(m_lockCanvas==null)
            {
              holder.UnlockCanvasAndPost(canvas);
            }
        }
    }

    /// <summary>
    /// Erases the DpToPixel(40) square around (iX,iY). Inside a batch the rect is not applied to
    /// the shared canvas, so the clear wipes the whole batch canvas.
    /// </summary>
    public void HideGPSCurrentPosition(int iX, int iY)
    {
      // Any exception during locking or clearing is swallowed, so hiding never throws to the
      // caller.
      try
        { 
          int iSize=m_cad.DpToPixel(40);

          Rect rect=new Rect(iX-iSize, iY-iSize, iX+iSize, iY+iSize );
          Canvas canvas;
          if(m_lockCanvas==null)
            {
              canvas=holder.LockCanvas(rect);
            }
          else
            {
              canvas=m_lockCanvas;
            }

          if(canvas!=null)
            {
              canvas.DrawColor(Color.Transparent,PorterDuff.Mode.Clear);  // cancella il canvas con canale alfa trasparente, se usato nel onDraw

              if(m_lockCanvas==null)
                {
                  holder.UnlockCanvasAndPost(canvas);
                }
            }
        }
      catch
        {
        }
    }
    /// <summary>
    /// The square grows to iRadius+DpToPixel(8) when that exceeds DpToPixel(40). With 80 and 16
    /// pixels, iRadius=100 clears a half-side of 116.
    /// </summary>
    public void HideGPSAndScanZone(int iX, int iY, int iRadius)
    {
      try
        { 
          int iSize=m_cad.DpToPixel(40);
          int iD=m_cad.DpToPixel(8);
          if(iRadius+iD>iSize)
            {
              iSize=iRadius+iD;
            }

          Rect rect=new Rect(iX-iSize, iY-iSize, iX+iSize, iY+iSize );
          Canvas canvas;
          if(m_lockCanvas==null)
            {
              canvas=holder.LockCanvas(rect);
            }
          else
            {
              canvas=m_lockCanvas;
            }

          if(canvas!=null)
            {
              canvas.DrawColor(Color.Transparent,PorterDuff.Mode.Clear);  // cancella il canvas con canale alfa trasparente, se usato nel onDraw

              if(m_lockCanvas==null)
                {
                  holder.UnlockCanvasAndPost(canvas);
                }
            }
        }
      catch
        {
        }
    }
    /// <summary>
    /// Clears a strip DpToPixel(8) either side of iX between iY1 and iY2.
    /// </summary>
    public void HideProfileCurrentPosition(int iX, int iY1, int iY2)
    {
      try
         {
          int iSize=m_cad.DpToPixel(8);
          Rect rect=new Rect(iX-iSize, iY1, iX+iSize, iY2 );
          Canvas canvas;
          if(m_lockCanvas==null)
            {
              canvas=holder.LockCanvas(rect);
            }
          else
            {
              canvas=m_lockCanvas;
            }
          if(canvas!=null)
            {
              canvas.DrawColor(Color.Transparent,PorterDuff.Mode.Clear);  // cancella il canvas con canale alfa trasparente, se usato nel onDraw

              if(m_lockCanvas==null)
                {
                  holder.UnlockCanvasAndPost(canvas);
                }       
            }
         }
      catch
        {
        }
    }
    /// <summary>
    /// Clears DpToPixel(40) either side of iX, from iY1 to iY2.
    /// </summary>
    public  void HideSectionCurrentPosition(int iX, int iY1, int iY2)
    {
      try
         {
          int iSize=m_cad.DpToPixel(40);
          Rect rect=new Rect(iX-iSize, iY1, iX+iSize, iY2 );
          Canvas canvas;
          if(m_lockCanvas==null)
            {
              canvas=holder.LockCanvas(rect);
            }
          else
            {
              canvas=m_lockCanvas;
            }
          if(canvas!=null)
            {
              canvas.DrawColor(Color.Transparent,PorterDuff.Mode.Clear);  // cancella il canvas con canale alfa trasparente, se usato nel onDraw

              if(m_lockCanvas==null)
                {
                  holder.UnlockCanvasAndPost(canvas);
                }       
            }
         }
      catch
        {
        }
    }
    /// <summary>
    /// Erases the DpToPixel(40) square around the last osnap position and forgets it, so a second
    /// call does nothing. It locks the holder directly without consulting m_lockCanvas, and it
    /// resets the position even when the lock yields no canvas.
    /// </summary>
    public void HideOsnapSymbol()
     {
       if(m_iXOsnap>=0 && m_iYOsnap>=0)
         {
          int iD=m_cad.DpToPixel(40);

          Rect rect=new Rect(m_iXOsnap-iD, m_iYOsnap-iD, m_iXOsnap+iD, m_iYOsnap+iD );

          Canvas canvas=holder.LockCanvas(rect);
          if(canvas!=null)
            {
              canvas.DrawColor(Color.Transparent,PorterDuff.Mode.Clear);  // cancella il canvas con canale alfa trasparente, se usato nel onDraw

              holder.UnlockCanvasAndPost(canvas);
            }
          m_iXOsnap=-1;
          m_iYOsnap=-1;
         }
     }
    /// <summary>
    /// Converts the snap point to screen coordinates, stores them for HideOsnapSymbol and draws the
    /// icon for the snap kind centred there. A kind with no case leaves bmpOsnap null, so nothing
    /// is drawn but the position is still stored. Each call decodes a new bitmap.
    /// </summary>
    public void DrawOsnapSymbol(OsnapType snap, double dX, double dY, double dZ, int iSnapSize, bool bAutoZoom)
    {    
      m_cad.Drawing2Screen(dX, dY, dZ, out m_iXOsnap,out m_iYOsnap );

      Bitmap bmpOsnap=null;
      switch(snap)
        {
        case OsnapType.otExtreme: bmpOsnap=BitmapFactory.DecodeResource(Resources,FendaVel.Resource.Drawable.ic_osnapExtreme );          break;
        case OsnapType.otMedium: bmpOsnap=BitmapFactory.DecodeResource(Resources,FendaVel.Resource.Drawable.ic_osnapMedium );            break;
        case OsnapType.otPerpendicular: bmpOsnap=BitmapFactory.DecodeResource(Resources,FendaVel.Resource.Drawable.ic_osnapPerp );       break;
        case OsnapType.otIntersection: bmpOsnap=BitmapFactory.DecodeResource(Resources,FendaVel.Resource.Drawable.ic_osnapInter );       break;
        case OsnapType.otTangent: bmpOsnap=BitmapFactory.DecodeResource(Resources,FendaVel.Resource.Drawable.ic_osnapTang );              break;
        case OsnapType.otNode: bmpOsnap=BitmapFactory.DecodeResource(Resources,FendaVel.Resource.Drawable.ic_osnapNode );                break;
        case OsnapType.otCenter: bmpOsnap=BitmapFactory.DecodeResource(Resources,FendaVel.Resource.Drawable.ic_osnapCenter );            break; 
        }

      if(bmpOsnap!=null)
        {
          // A point within 2 pixels of, or beyond, any edge of m_cad.m_rectControl recentres the
          // view on (dX,dY) at the same size. For X1=0 and X2=100 the half-width is 50, so dX=180
          // gives a new range of 130 to 230. The screen position is then recomputed for the new
          // view.
          if(bAutoZoom)
            {
              if(m_iXOsnap-2<m_cad.m_rectControl.Left || m_iXOsnap+2>m_cad.m_rectControl.Right || m_iYOsnap-2<m_cad.m_rectControl.Top || m_iYOsnap+2>m_cad.m_rectControl.Bottom)
                {
                  double dW=(m_cad.m_rectCurrentView.X2-m_cad.m_rectCurrentView.X1)/2;
                  double dH=(m_cad.m_rectCurrentView.Y2-m_cad.m_rectCurrentView.Y1)/2;

                  m_cad.SetCurrentView(dX-dW, dY-dH, 0, dX+dW, dY+dH, 0, false, true);

                  m_cad.Drawing2Screen(dX,dY,dZ, out m_iXOsnap,out m_iYOsnap);
                }
            }
            
          Rect rect=new Rect( m_iXOsnap-bmpOsnap.Width/2, m_iYOsnap-bmpOsnap.Height/2, m_iXOsnap+bmpOsnap.Width/2, m_iYOsnap+bmpOsnap.Height/2);
          
          // Outside a batch the full-surface lock clears the whole layer, so the icon replaces
          // every other mark on it.
          bool bOpen=LockCanvas();
          if(m_lockCanvas!=null)
            {
              m_lockCanvas.DrawRect(rect, m_paintClear);
              m_lockCanvas.DrawBitmap (bmpOsnap, m_iXOsnap-bmpOsnap.Width/2, m_iYOsnap-bmpOsnap.Height/2, m_paintFillBlack);

              if(bOpen)
                {
                  UnlockCanvas();
                }  
            }
        }
    }
    /// <summary>
    /// Fills a black square of half-side DpToPixel(4) at (iX,iY) without clearing anything first.
    /// </summary>
    public void DrawMarkPoint(int iX, int iY)
    {    
      int iSize=m_cad.DpToPixel(4);

      Rect rect=new Rect( iX-iSize, iY-iSize, iX+iSize, iY+iSize );

      Canvas canvas;
      if(m_lockCanvas==null)
        {
          canvas=holder.LockCanvas(rect);
        }
      else
        {
          canvas=m_lockCanvas;
        }

      if(canvas!=null)
        {
          canvas.DrawRect (iX-iSize, iY-iSize, iX+iSize, iY+iSize, m_paintFillBlack );   

          if(m_lockCanvas==null)
            {
              holder.UnlockCanvasAndPost(canvas);
            }
        }
    }
    /// <summary>
    /// Draws a dashed line; the thresholds below are raw pixels of the length reported by
    /// Maths.Versore. Over 20 adds black end handles, and over 40 also adds an arrow at the
    /// midpoint along the dU, dV that Versore returns.
    /// </summary>
    public void DrawLineSelected(int iX1, int iY1, int iX2, int iY2)
    {    
      bool bOpen=LockCanvas();
      if(m_lockCanvas!=null)
        {   
          m_lockCanvas.DrawLine(iX1, iY1, iX2, iY2,m_paintSelected);

          double dU,dV,dW;
          double dVx,dLen;
          Maths.Versore(iX1,iY1,iX2,iY2,out dU,out dV,out dW,out dVx,out dLen);
          if(dLen>20)
            {
              int iD=m_cad.DpToPixel(4);
              m_lockCanvas.DrawRect(iX1-iD, iY1-iD, iX1+iD, iY1+iD, m_paintFillBlack );
              m_lockCanvas.DrawRect(iX2-iD, iY2-iD, iX2+iD, iY2+iD, m_paintFillBlack );
              if(dLen>40)
                {
                  // Integer midpoint truncates, so endpoints at x=1 and x=4 give 2.
                  int iXm=(iX1+iX2)/2;
                  int iYm=(iY1+iY2)/2;
                  DrawArrow(iXm,iYm,dU,dV);
                }
            }

          if(bOpen)
            {
              UnlockCanvas();
            } 
      }
    }
    /// <summary>
    /// Draws a dashed arc as a polyline around (iXc,iYc). For radii over 40 pixels it adds handles
    /// at the centre and both ends, plus an arrow at the middle angle.
    /// </summary>
    public void DrawArcSelected(int iXc, int iYc, int iR, double dStartAng, double dEndAng, bool bClockwise)
    {    
      bool bOpen=LockCanvas();
      if(m_lockCanvas!=null && iR!=0)
        {
          // A negative m_cad.m_dMapOrientation makes iR negative, which puts each computed point
          // on the opposite side of the centre (a half-turn). It also fails the iR>40 test, so no
          // handles are drawn.
          iR=iR*Math.Sign(m_cad.m_dMapOrientation);

          double dSA=dStartAng;
          double dEA=dEndAng;

          // Makes the sweep run the requested way. Clockwise needs dEA below dSA, so 0.5 to 1.0
          // becomes 0.5 to about −5.28, a sweep of about 5.78 radians.
          if(bClockwise==true && dEA>dSA)
            {
              dEA-=2*Math.PI;
            }
          if(bClockwise==false && dEA<dSA)
            {
              dEA+=2*Math.PI;
            }

          // One hundredth of the length from Maths.CalcArcLength, divided by iR to become an angle
          // step and negated for clockwise sweeps.
          double dLen=Maths.CalcArcLength(dSA, dEA, (double)iR, bClockwise);
          double pas=dLen/100;
          double dAngStep=pas/iR;
          if(bClockwise)
          {
            dAngStep=-dAngStep;
          }

          // Maths.CorrectArcAngles may adjust both angles by reference; the walk and the handle
          // positions use the adjusted values.
          Maths.CorrectArcAngles(bClockwise, ref dSA, ref dEA);

          double dAng=dSA;

          // Sine is subtracted because screen y grows downward, so angles turn counter-clockwise
          // on screen.
          int iXS=(int)(iXc+Math.Cos(dAng)*iR);
          int iYS=(int)(iYc-Math.Sin(dAng)*iR);

          bool bExit=false;

          Path path = new Path();
          path.MoveTo(iXS,iYS);
          // When the next step would reach or pass dEA, the angle snaps to dEA and the loop ends,
          // so the last vertex lies exactly on the end angle.
          do
            {
              if((bClockwise && dAng+dAngStep<=dEA) || (!bClockwise && dAng+dAngStep>=dEA) )
                {
                  dAng=dEA;
                  bExit=true;
                }
              else
                {
                  dAng+=dAngStep;
                }
              iXS=(int)(iXc+Math.Cos(dAng)*iR);
              iYS=(int)(iYc-Math.Sin(dAng)*iR);
              path.LineTo(iXS,iYS);
            }
          while(!bExit);
          
          m_lockCanvas.DrawPath(path, m_paintSelected);

          if(iR>40)
            {
              int iD=m_cad.DpToPixel(4);
              m_lockCanvas.DrawRect(iXc-iD, iYc-iD, iXc+iD, iYc+iD, m_paintFillBlack );
              XYZPoint ptC=new XYZPoint((double)iXc,(double)iYc,0,false);
              XYZPoint ptS=new XYZPoint();
              ptS.X=ptC.X+iR*Math.Cos(dSA);
              ptS.Y=ptC.Y-iR*Math.Sin(dSA);
              XYZPoint ptE=new XYZPoint();
              ptE.X=ptC.X+iR*Math.Cos(dEA);
              ptE.Y=ptC.Y-iR*Math.Sin(dEA);
              m_lockCanvas.DrawRect((float)(ptS.X-iD), (float)(ptS.Y-iD), (float)(ptS.X+iD), (float)(ptS.Y+iD), m_paintFillBlack );
              m_lockCanvas.DrawRect((float)(ptE.X-iD), (float)(ptE.Y-iD), (float)(ptE.X+iD), (float)(ptE.Y+iD), m_paintFillBlack );

              XYZPoint ptMid=new XYZPoint();
              // The arrow sits at the mean of the two angles. Its direction is the dVx, dVy output
              // of Versore for the centre-to-midpoint ray, negated, and flipped again when the arc
              // is clockwise.
              ptMid.X=ptC.X+iR*Math.Cos((dSA+dEA)/2);
              ptMid.Y=ptC.Y-iR*Math.Sin((dSA+dEA)/2);
              double dUx,dUy,dVx,dVy,dLen2;
              Maths.Versore(iXc,iYc,ptMid.X, ptMid.Y, out dUx, out dUy, out dVx, out dVy, out dLen2);
              int iSign=1;
              if(bClockwise==true)
                {
                  iSign=-1;
                }
              DrawArrow((int)ptMid.X, (int)ptMid.Y, -dVx*iSign, -dVy*iSign);
            }

          if(bOpen)
            {
              UnlockCanvas();
            }         
        }
      else if(bOpen)
        {
          UnlockCanvas();
        }
    }
    /// <summary>
    /// Draws a dashed circle. For radii over 40 pixels it adds black handles at the centre and at
    /// the four points where the horizontal and vertical through the centre meet the circle.
    /// </summary>
    public void DrawCircleSelected(int iXc, int iYc, int iR)
    {    
      bool bOpen=LockCanvas();
      if(m_lockCanvas!=null)
        {   
          m_lockCanvas.DrawCircle(iXc,iYc, iR, m_paintSelected);

          if(iR>40)
            {
              int iD=m_cad.DpToPixel(4);
              int iX;
              int iY;
              iX=iXc;
              iY=iYc;
              m_lockCanvas.DrawRect(iX-iD, iY-iD, iX+iD, iY+iD, m_paintFillBlack );
              iX=iXc+iR;
              m_lockCanvas.DrawRect(iX-iD, iY-iD, iX+iD, iY+iD, m_paintFillBlack );
              iX=iXc-iR;
              m_lockCanvas.DrawRect(iX-iD, iY-iD, iX+iD, iY+iD, m_paintFillBlack );
              iX=iXc;
              iY=iYc+iR;
              m_lockCanvas.DrawRect(iX-iD, iY-iD, iX+iD, iY+iD, m_paintFillBlack );
              iY=iYc-iR;
              m_lockCanvas.DrawRect(iX-iD, iY-iD, iX+iD, iY+iD, m_paintFillBlack );
            }

          if(bOpen)
            {
              UnlockCanvas();
            }         
        }
    }
    /// <summary>
    /// Fills and outlines path with the zoom paints; path stays the caller's and is not reset here.
    /// </summary>
    public void DrawFillArea(Path path)
    {
      bool bOpen=LockCanvas();
      if(m_lockCanvas!=null)
        {
          m_lockCanvas.DrawPath (path, m_paintZoomArea);
          m_lockCanvas.DrawPath (path, m_paintZoomBorder);
          if(bOpen)
            {
              UnlockCanvas();
            } 
        }
    }
    /// <summary>
    /// Fills a triangle at (iX,iY) whose tip points along (dU,dV) in screen axes with y down, and
    /// only when a canvas is already open. With s=DpToPixel(10) and (1,0), the corners are (iX−s,
    /// iY−s) and (iX−s, iY+s) and the tip is (iX+s, iY); (0,1) puts the tip at (iX, iY+s).
    /// </summary>
    private void DrawArrow(int iX, int iY, double dU, double dV)
    {
      if(m_lockCanvas!=null)
        {
          float fSize=m_cad.DpToPixel(10);

          dV=-dV;
          Path path = new Path();
          path.MoveTo((float)(iX-fSize*dU-fSize*dV), (float)(iY+fSize*dV-fSize*dU));
          path.LineTo((float)(iX-fSize*dU+fSize*dV), (float)(iY+fSize*dV+fSize*dU));
          path.LineTo((float)(iX+fSize*dU         ), (float)(iY-fSize*dV         ));

          m_lockCanvas.DrawPath(path, m_paintFillBlue);
          path.Reset(); 
       }
    }

    /// <summary>
    /// Draws the marker bitmap bottom-centred on (iX,iY) inside a DpToPixel(40) dirty square; iX
    /// and iY are shifted in place to the bitmap's top-left corner.
    /// </summary>
    public void DrawCurrentTopoPoint(int iX, int iY)
    {
      int iSize=m_cad.DpToPixel(40);

      Rect rect=new Rect(iX-iSize, iY-iSize, iX+iSize, iY+iSize );
      Canvas canvas;
      if(m_lockCanvas==null)
        {
          canvas=holder.LockCanvas(rect);
        }
      else
        {
          canvas=m_lockCanvas;
        }

      if(canvas!=null)
        {
          if(m_lockCanvas==null)
            {
              canvas.DrawColor(Color.Transparent,PorterDuff.Mode.Clear);  // cancella il canvas con canale alfa trasparente, se usato nel onDraw
            }

          iX=iX-m_bmpCurrentPoint.Width/2;
          iY=iY-m_bmpCurrentPoint.Height;
          canvas.DrawBitmap (m_bmpCurrentPoint, iX, iY, m_paintFillBlack);

          if(m_lockCanvas==null)
            {
              holder.UnlockCanvasAndPost(canvas);
            }
        }
    }
    /// <summary>
    /// Clears the same DpToPixel(40) square that DrawCurrentTopoPoint locks and swallows any
    /// exception; inside a batch it clears the whole batch canvas.
    /// </summary>
    public void HideCurrentTopoPoint(int iX, int iY)
    {
      try
        { 
          int iSize=m_cad.DpToPixel(40);

          Rect rect=new Rect(iX-iSize, iY-iSize, iX+iSize, iY+iSize );
          Canvas canvas;
          if(m_lockCanvas==null)
            {
              canvas=holder.LockCanvas(rect);
            }
          else
            {
              canvas=m_lockCanvas;
            }

          if(canvas!=null)
            {
              canvas.DrawColor(Color.Transparent,PorterDuff.Mode.Clear);  // cancella il canvas con canale alfa trasparente, se usato nel onDraw

              if(m_lockCanvas==null)
                {
                  holder.UnlockCanvasAndPost(canvas);
                }
            }
        }
      catch
        {
        }
    }
  }
}
