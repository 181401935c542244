// Stand-in for DirectShowLib, the DirectShow media library of Windows, which isn't here: a filter
// graph that accepts an existing file and refuses a missing one with the HRESULT for "file not
// found", reads the video size from an AVI file's header (320x240 otherwise), and keeps the
// running, paused or stopped state. Nothing is decoded or shown.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace DirectShowLib
{
	[Flags]
	public enum WindowStyle
	{
		Child = 0x40000000,
		ClipSiblings = 0x04000000,
		ClipChildren = 0x02000000,
	}

	[Flags]
	public enum AMSeekingSeekingFlags
	{
		NoPositioning = 0,
		AbsolutePositioning = 1,
	}

	public enum OABool
	{
		False = 0,
		True = -1,
	}

	public enum FilterState
	{
		Stopped,
		Paused,
		Running,
	}

	public class DsLong
	{
		public DsLong(long value)
		{
		}
	}

	public static class DsError
	{
		public static void ThrowExceptionForHR(int hr)
		{
			if (hr < 0)
			{
				Marshal.ThrowExceptionForHR(hr);
			}
		}
	}

	public interface IGraphBuilder
	{
		int RenderFile(string file, string playList);
	}

	public interface IMediaControl
	{
		int Run();
		int Pause();
		int Stop();
		int GetState(int msTimeout, out FilterState state);
	}

	public interface IMediaEventEx
	{
	}

	public interface IMediaSeeking
	{
		int SetPositions(DsLong current, AMSeekingSeekingFlags currentFlags, DsLong stop, AMSeekingSeekingFlags stopFlags);
	}

	public interface IMediaPosition
	{
	}

	public interface IVideoWindow
	{
		int put_Owner(IntPtr owner);
		int put_Visible(OABool visible);
		int put_WindowStyle(WindowStyle style);
		int SetWindowPosition(int left, int top, int width, int height);
	}

	public interface IBasicVideo
	{
		int GetVideoSize(out int width, out int height);
	}

	public interface IBasicAudio
	{
	}

	public class FilterGraph : IGraphBuilder, IMediaControl, IMediaEventEx, IMediaSeeking, IMediaPosition, IVideoWindow, IBasicVideo, IBasicAudio
	{
		private const int E_FILE_NOT_FOUND = unchecked((int)0x80070002);
		private int width = 320;
		private int height = 240;
		private FilterState state = FilterState.Stopped;

		public int RenderFile(string file, string playList)
		{
			if (!File.Exists(file))
			{
				return E_FILE_NOT_FOUND;
			}
			// the main AVI header: RIFF....AVI LIST....hdrl avih.... with width and height at 64
			byte[] header = new byte[72];
			using (FileStream stream = File.OpenRead(file))
			{
				if (stream.Read(header, 0, header.Length) == header.Length
					&& Tag(header, 0) == "RIFF" && Tag(header, 8) == "AVI " && Tag(header, 24) == "avih")
				{
					width = BitConverter.ToInt32(header, 64);
					height = BitConverter.ToInt32(header, 68);
				}
			}
			return 0;
		}

		private static string Tag(byte[] data, int offset)
		{
			return System.Text.Encoding.ASCII.GetString(data, offset, 4);
		}

		public int Run()
		{
			state = FilterState.Running;
			return 0;
		}

		public int Pause()
		{
			state = FilterState.Paused;
			return 0;
		}

		public int Stop()
		{
			state = FilterState.Stopped;
			return 0;
		}

		public int GetState(int msTimeout, out FilterState state)
		{
			state = this.state;
			return 0;
		}

		public int SetPositions(DsLong current, AMSeekingSeekingFlags currentFlags, DsLong stop, AMSeekingSeekingFlags stopFlags)
		{
			return 0;
		}

		public int put_Owner(IntPtr owner)
		{
			return 0;
		}

		public int put_Visible(OABool visible)
		{
			return 0;
		}

		public int put_WindowStyle(WindowStyle style)
		{
			return 0;
		}

		public int SetWindowPosition(int left, int top, int width, int height)
		{
			return 0;
		}

		public int GetVideoSize(out int width, out int height)
		{
			width = this.width;
			height = this.height;
			return 0;
		}
	}
}
