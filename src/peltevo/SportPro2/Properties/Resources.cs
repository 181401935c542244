/*
 * Exposes the pictures embedded with the program as typed Bitmap properties. Each property loads
 * its picture by name through one shared ResourceManager, which is created the first time any
 * property is read.
 */
using System.Drawing;
using System.Resources;

namespace peltevo.SportPro2.Properties
{
	/// <summary>
	/// The program's pictures, from Properties/Resources.resx.
	/// </summary>
	internal class Resources
	{
		private static ResourceManager oResourceManager;

		/// <summary>
		/// Created on first access and then kept for the rest of the run. The base name must equal
		/// the embedded resources' full name, or every lookup below fails.
		/// </summary>
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (oResourceManager == null)
				{
					oResourceManager = new ResourceManager("peltevo.SportPro2.Properties.Resources", typeof(Resources).Assembly);
				}
				return oResourceManager;
			}
		}

		internal static Bitmap Play
		{
			// Each getter looks its picture up by name on every read, using the current UI
			// culture. The string must match the resource entry's name exactly, and a name with no
			// entry gives null, which the cast passes through.
			get { return (Bitmap)ResourceManager.GetObject("Play"); }
		}

		internal static Bitmap Pause
		{
			get { return (Bitmap)ResourceManager.GetObject("Pause"); }
		}

		internal static Bitmap Stop
		{
			get { return (Bitmap)ResourceManager.GetObject("Stop"); }
		}

		internal static Bitmap movie
		{
			get { return (Bitmap)ResourceManager.GetObject("movie"); }
		}

		internal static Bitmap _01759
		{
			get { return (Bitmap)ResourceManager.GetObject("_01759"); }
		}

		internal static Bitmap _00734
		{
			get { return (Bitmap)ResourceManager.GetObject("_00734"); }
		}

		internal static Bitmap cut_clipboard_16
		{
			get { return (Bitmap)ResourceManager.GetObject("cut_clipboard_16"); }
		}

		internal static Bitmap copy_clipboard_16
		{
			get { return (Bitmap)ResourceManager.GetObject("copy_clipboard_16"); }
		}

		internal static Bitmap paste_clipboard_16
		{
			get { return (Bitmap)ResourceManager.GetObject("paste_clipboard_16"); }
		}

		internal static Bitmap plus
		{
			get { return (Bitmap)ResourceManager.GetObject("plus"); }
		}

		internal static Bitmap delete_x_16
		{
			get { return (Bitmap)ResourceManager.GetObject("delete_x_16"); }
		}

		internal static Bitmap arrow_up
		{
			get { return (Bitmap)ResourceManager.GetObject("arrow_up"); }
		}

		internal static Bitmap arrow_down
		{
			get { return (Bitmap)ResourceManager.GetObject("arrow_down"); }
		}

		internal static Bitmap layout1
		{
			get { return (Bitmap)ResourceManager.GetObject("layout1"); }
		}

		internal static Bitmap layout2
		{
			get { return (Bitmap)ResourceManager.GetObject("layout2"); }
		}

		internal static Bitmap layout3
		{
			get { return (Bitmap)ResourceManager.GetObject("layout3"); }
		}

		internal static Bitmap layout4
		{
			get { return (Bitmap)ResourceManager.GetObject("layout4"); }
		}

		internal static Bitmap layout5
		{
			get { return (Bitmap)ResourceManager.GetObject("layout5"); }
		}

		internal static Bitmap layout6
		{
			get { return (Bitmap)ResourceManager.GetObject("layout6"); }
		}
	}
}
