using SwfDotNet.IO;
using SwfDotNet.IO.ByteCode;
using SwfDotNet.IO.Utils;

namespace SwfDotNet.IO.ByteCode.Actions {
	//
	//	Pops two values from the stack, performs a bitwise OR, and pushes the result onto the stack.
	//
	public class ActionOr : BaseAction {
			
		public ActionOr() : base(ActionCode.Or) {			
		}

		/// <summary>
		/// Two operands are popped and one result is pushed, so stack depth drops by one.
		/// </summary>
		public override int PopCount
		{
			get {
				return 2;
			}
		}

		public override int PushCount
		{
			get {
				return 1;
			}
		}
		public override string ToString() {
			return "or";
		}
	}
}
