using SwfDotNet.IO;
using SwfDotNet.IO.ByteCode;
using SwfDotNet.IO.Utils;

namespace SwfDotNet.IO.ByteCode.Actions {
	//
	//	Pops two values from the stack, compares them with the > (greater than) operator
	//		and pushes the result onto the stack.
	//
	public class ActionGreater : BaseAction {
			
		public ActionGreater() : base(ActionCode.Greater) {			
		}
			
		/// <summary>
		/// Both operands are popped and one result is pushed, so net stack depth drops by one.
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
			return "greaterThan";
		}
	}
}
