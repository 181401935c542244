using SwfDotNet.IO;
using SwfDotNet.IO.ByteCode;
using SwfDotNet.IO.Utils;

namespace SwfDotNet.IO.ByteCode.Actions {
	// Pops an expression for a sprite ID from the stack and sets the target for <URL>getURL actions to that sprite ID.
	public class ActionSetTarget2 : BaseAction {

		public ActionSetTarget2() : base(ActionCode.SetTarget2) {			
		}
	
		/// <summary>
		/// Pops only the target expression and pushes nothing, so the net stack effect is minus
		/// one.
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
				return 0;
			}
		}
		public override string ToString() {
			return "setTargetExpr";
		}
	}
}
