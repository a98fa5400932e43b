/*
 * Singleton that owns a shared WPF ResourceDictionary and converts between GDI bitmap handles and
 * WPF bitmaps. CreateBitmapSource wraps an HBITMAP as a frozen BitmapSource. CreateDHBITMAP goes
 * the other way: it normalises a BitmapImage to premultiplied BGRA and asks System.Drawing for a
 * new GDI bitmap. Cleanup is empty, so disposal leaves the dictionary as it is.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Drawing;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace VelleVan
{
  ////////////////////////////////////////////////////////////////////////////////
  // stores a lot of stuff and makes it available ...
  public sealed class SiCAPIResourceManager : System.IDisposable
  {
    protected bool m_bInited;
    protected ResourceDictionary m_dictRes;

    // singleton idiom
    private static readonly SiCAPIResourceManager instance = new SiCAPIResourceManager();

    ////////////////////////////////////////////////////////////////////////////
    // singleton idiom
    public static SiCAPIResourceManager Instance
    {
      get { return instance; }
    }

    ////////////////////////////////////////////////////////////////////////////
    private SiCAPIResourceManager()
    {
      m_bInited = false;
      m_dictRes = new ResourceDictionary();
    }
    
    ////////////////////////////////////////////////////////////////////////////
    private void Dtor()
    {
      Cleanup();
    }

    ////////////////////////////////////////////////////////////////////////////
    private void Cleanup()
    {
    }

    ////////////////////////////////////////////////////////////////////////////
    public bool IsInited()
    {
      return m_bInited;
    }
    
    ////////////////////////////////////////////////////////////////////////////
    // -> BitmapSource
    // hBmpPtr is the operating system handle to the bitmap.
    public BitmapSource CreateBitmapSource(IntPtr hBmpPtr)
    {
      BitmapSource bitmapSource;
      Int32Rect emptyRect = Int32Rect.Empty;

      // A zero palette, Int32Rect.Empty for the whole bitmap and default size options copy the
      // full image; hBmpPtr is not released here.
      bitmapSource = Imaging.CreateBitmapSourceFromHBitmap(hBmpPtr, IntPtr.Zero, emptyRect, BitmapSizeOptions.FromEmptyOptions());
      // Freezing makes the result immutable and usable from any thread; if it cannot be frozen in
      // place, a frozen copy is returned instead.
      if ((bitmapSource != null) && (!bitmapSource.IsFrozen))
      {
        if (bitmapSource.CanFreeze)
        {
          bitmapSource.Freeze();
        }
        else
        {
          bitmapSource = (BitmapSource)bitmapSource.GetCurrentValueAsFrozen();
        }
      }

      return bitmapSource;
    }
    
    ////////////////////////////////////////////////////////////////////////////
    public ResourceDictionary GetResourceDictionary()
    {
      return m_dictRes;
    }

    ////////////////////////////////////////////////////////////////////////////
    unsafe protected HBITMAP__* CreateDHBITMAP(BitmapImage img)
    {
      if (img == null) return null;

      HBITMAP__* p;
      try
      {
        BitmapSource source = img;

        PixelFormat pixelFormat = PixelFormats.Pbgra32;
        // Pbgra32 stores bytes in the same order as GDI+ Format32bppPArgb, so after this step the
        // buffer can be shared without reordering.
        bool need2Convert = source.Format != pixelFormat;
        FormatConvertedBitmap converter = null;
        if (need2Convert)
        {

          // Format conversion is necessary ...
          converter = new System.Windows.Media.Imaging.FormatConvertedBitmap();
          converter.BeginInit();
          converter.Source = source;
          converter.DestinationFormat = pixelFormat;
          converter.EndInit();

          // Copying into a WriteableBitmap gives access to a back buffer pointer and its stride.
          source = new System.Windows.Media.Imaging.WriteableBitmap(converter);
        }
        else
        {
          source = new System.Windows.Media.Imaging.WriteableBitmap(source);
        }


        // get updated source infos ...
        int width = source.PixelWidth;
        int height = source.PixelHeight;
        // At 32 bits per pixel the stride is at least the width times 4, e.g. 400 bytes for a
        // 100-pixel row.
        int stride = ((System.Windows.Media.Imaging.WriteableBitmap)source).BackBufferStride;
        IntPtr pBuffer = ((System.Windows.Media.Imaging.WriteableBitmap)source).BackBuffer;


        // The Bitmap only wraps pBuffer, so the WriteableBitmap must stay alive until GetHbitmap
        // has copied the pixels.
        Bitmap bitmap = new Bitmap(width,
                    height,
                    stride,
                    System.Drawing.Imaging.PixelFormat.Format32bppPArgb,
                    pBuffer);

        HBITMAP__* hbitmap = null;
        System.Drawing.Color color = System.Drawing.Color.Transparent;

        // GetHbitmap creates a new GDI object with Color.Transparent as background; nothing here
        // deletes it, so the caller owns the handle.
        IntPtr newPtr = bitmap.GetHbitmap(color);
        hbitmap = (HBITMAP__*)newPtr.ToPointer();

        p = hbitmap == null ? null : hbitmap;
      }
      finally
      {
      }

      return p;
    }

    ////////////////////////////////////////////////////////////////////////////
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected void Dispose(bool disposing)
    {
      if (disposing)
      {
        Cleanup();
      }
      else
      {
        Cleanup();
      }
    }

    ////////////////////////////////////////////////////////////////////////////
    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }

  }

}
