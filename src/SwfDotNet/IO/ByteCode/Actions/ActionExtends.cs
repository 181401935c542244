using SwfDotNet.IO;
using SwfDotNet.IO.ByteCode;
using SwfDotNet.IO.Utils;

namespace SwfDotNet.IO.ByteCode.Actions {
	//
	//	Pops the superclass and the subclass from the stack and sets up the inheritance between them.
	//
	public class ActionExtends : BaseAction {
			
		public ActionExtends() : base(ActionCode.Extends) {			
		}
			
		/// <summary>
		/// Superclass and subclass are both consumed and nothing is pushed, leaving the stack two
		/// shorter.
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
				return 0;
			}
		}
		
		public override string ToString() {
			return "extends";
		}
	}
}
