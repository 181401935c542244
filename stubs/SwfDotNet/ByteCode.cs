// Stand-in for the SwfDotNet action base that the action classes of the fragment in
// src/SwfDotNet build on: the action codes and the ACTIONRECORD writing. Written
// from the SWF file format, with the codes the fragment uses.
namespace SwfDotNet.IO.ByteCode.Actions
{
	public enum ActionCode : byte
	{
		NextFrame = 0x04,
		ToggleQuality = 0x08,
		Less = 0x0F,
		// the logical or
		Or = 0x11,
		StringExtract = 0x15,
		ToInteger = 0x18,
		SetTarget2 = 0x20,
		StringAdd = 0x21,
		SetProperty = 0x23,
		MBStringLength = 0x31,
		DefineLocal = 0x3C,
		TypeOf = 0x44,
		Enumerate = 0x46,
		Enumerate2 = 0x55,
		BitRShift = 0x64,
		Greater = 0x67,
		Extends = 0x69,
		// no record of its own: it marks the end of a try block
		EndTry = 0xFF
	}

	/// <summary>
	/// An action: its code, the stack values it takes and leaves, and its ACTIONRECORD, the
	/// code byte alone below 0x80, else followed by the length of its data.
	/// </summary>
	public abstract class BaseAction
	{
		private ActionCode code;

		protected BaseAction(ActionCode code)
		{
			this.code = code;
		}

		public ActionCode Code
		{
			get { return code; }
		}

		public virtual int PopCount
		{
			get { return 0; }
		}

		public virtual int PushCount
		{
			get { return 0; }
		}

		public virtual int ByteCount
		{
			get { return (byte)code < 0x80 ? 1 : 3; }
		}

		public virtual void Compile(System.IO.BinaryWriter w)
		{
			w.Write((byte)code);
			if ((byte)code >= 0x80)
			{
				w.Write((ushort)0);
			}
		}
	}
}
