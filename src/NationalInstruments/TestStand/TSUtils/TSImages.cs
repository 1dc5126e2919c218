using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using Win32Interop;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.Controls;

namespace NationalInstruments.TestStand.TSUtils
{
	//*****************************************************************************
	// TSImages
	//
	// Description
	//	Access to several common Windows resources that can be shared across TestStand Utils apps.
	//*****************************************************************************
	public static class TSImages
	{
		/// <summary>
		/// Created lazily by Initialize and set back to null by ReleaseImageList, so both are null
		/// before the first Initialize and after a release.
		/// </summary>
		private static System.Windows.Forms.ImageList mImageList;
		private static System.Windows.Forms.ImageList mLargeImageList;

		/// <summary>
		/// A 16x16 image list containing TestStand UI elements.
		/// </summary>
		public static System.Windows.Forms.ImageList ImageList => mImageList;

		/// <summary>
		/// The 32x32 counterpart of ImageList, keyed by the same engine image names.
		/// </summary>
		public static System.Windows.Forms.ImageList LargeImageList => mLargeImageList;

		/// <summary>
		/// Fills a 16x16 and a 32x32 .NET ImageList with the icons of the Engine's image lists,
		///		keyed by the engine's image names. Lists that already exist are left as they are.
		/// </summary>
		/// <param name="engine"></param>
		public static void Initialize(Engine engine)
		{
			if (mImageList == null)
			{
				mImageList = new System.Windows.Forms.ImageList();
				mImageList.ColorDepth = ColorDepth.Depth32Bit;
				mImageList.ImageSize = new System.Drawing.Size(16, 16);

				int count = engine.NumImages;
				for (int i = 0; i < count; i++)
				{
					// ImageList_GetIcon returns a new icon handle that the caller owns. It is
					// cloned into a managed Icon below and then destroyed, so no handle is held
					// per image.
					IntPtr hIcon = WindowsFunction.ImageList_GetIcon(MiscUtil.VariantObj2IntPtr(engine.SmallImageListEx), i, 0);
					// The clone is required because an Icon made by FromHandle does not own its
					// handle and would become unusable once DestroyIcon runs.
					mImageList.Images.Add(engine.GetImageName(i), System.Drawing.Icon.FromHandle(hIcon).Clone() as System.Drawing.Icon);
					WindowsFunction.DestroyIcon(new HandleRef(null, hIcon));
				}
			}

			// Checked separately from the small list, so each list is filled at most once and a
			// released list is rebuilt on the next call.
			if (mLargeImageList == null)
			{
				mLargeImageList = new System.Windows.Forms.ImageList();
				mLargeImageList.ColorDepth = ColorDepth.Depth32Bit;
				mLargeImageList.ImageSize = new System.Drawing.Size(32, 32);

				int count = engine.NumImages;
				for (int i = 0; i < count; i++)
				{
					IntPtr hIcon = WindowsFunction.ImageList_GetIcon(MiscUtil.VariantObj2IntPtr(engine.LargeImageListEx), i, 0);
					mLargeImageList.Images.Add(engine.GetImageName(i), System.Drawing.Icon.FromHandle(hIcon).Clone() as System.Drawing.Icon);
					WindowsFunction.DestroyIcon(new HandleRef(null, hIcon));
				}
			}
		}

		/// <summary>
		/// Release the memory held by the ImageList class static members.
		/// </summary>
		public static void ReleaseImageList()
		{
			if (mImageList != null)
			{
				mImageList.Dispose();
				mImageList = null;
			}

			if (mLargeImageList != null)
			{
				mLargeImageList.Dispose();
				mLargeImageList = null;
			}
		}

		/// <summary>
		/// The caller owns the returned Icon. The source image is not disposed.
		/// </summary>
		public static Icon ImageToIcon(Image image)
		{
			using (Bitmap bmp = new Bitmap(image))
			{
				// GetHicon creates an unmanaged handle that GDI+ never frees, so it is cloned into
				// a managed Icon and destroyed before returning.
				var hIcon = bmp.GetHicon();
				var icon = (System.Drawing.Icon)Icon.FromHandle(hIcon).Clone();
				WindowsFunction.DestroyIcon(new HandleRef(bmp, hIcon));
				return icon;
			}
		}

		/// <summary>
		/// Converts a metafile handle to a .NET Icon. The metafile handle is deleted.
		///		 Be sure to Dispose the returned Icon when you're done with it.
		/// </summary>
		/// <param name="hMetaFile"></param>
		/// <returns></returns>
		public static Icon MetafileToIcon(IntPtr hMetaFile)
		{
			// Passing true deletes the metafile handle when the Metafile is disposed, so the
			// caller must not use or delete hMetaFile afterwards.
			using (var bitmap = new Metafile(hMetaFile, true))
			{
				return ImageToIcon(bitmap);
			}
		}

		/// <summary>
		/// Converts a metafile handle to a .NET Bitmap. The metafile handle is deleted.
		///		 Be sure to Dispose the returned Bitmap when you're done with it.
		/// </summary>
		/// <param name="hMetaFile"></param>
		/// <returns></returns>
		public static Bitmap MetafileToBitmap(IntPtr hMetaFile)
		{
			using (Metafile metafile = new Metafile(hMetaFile, true))
			{
				// The bitmap is drawn from the metafile before it is disposed, so the result stays
				// valid after the handle is deleted.
				return new Bitmap(metafile);
			}
		}

		/// <summary>
		/// Returns the TestStand icon from the small image list, or null if it is not available.
		/// </summary>
		/// <param name="engine"></param>
		/// <returns></returns>
		public static System.Drawing.Icon GetTestStandIcon(Engine engine)
		{
			// Loads the image lists first if needed, so this works before any other Initialize
			// call.
			Initialize(engine);

			System.Drawing.Icon smallIcon = null;

			// A missing TestStand image makes the lookup return null, and ImageToIcon then throws.
			// That exception is swallowed, which turns it into a null result.
			try
			{
				smallIcon = TSImages.ImageToIcon(TSImages.ImageList.Images[MiscUtil.IconStrings.TestStand]);
			}
			catch (Exception)
			{
			}

			return smallIcon;
		}
	}
}
