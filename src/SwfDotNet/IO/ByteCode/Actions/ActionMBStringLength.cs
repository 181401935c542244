using SwfDotNet.IO;
using SwfDotNet.IO.ByteCode;
using SwfDotNet.IO.Utils;

namespace SwfDotNet.IO.ByteCode.Actions {
	// Pops a multibyte string off the stack and pushes its length onto the stack. 
	public class ActionMBStringLength : BaseAction {
			
		public ActionMBStringLength() : base(ActionCode.MBStringLength) {			
		}
		
		/// <summary>
		/// The string is popped and its length pushed, so stack depth is unchanged by this action.
		/// </summary>
		public override int PopCount
		{
			get {
				return 1;
			}
		}

		public override int PushCount
		{
			get {
				return 1;
			}
		}
		
		public override string ToString() {
			return "mbStrLen";
		}
	}
}
