using SwfDotNet.IO;
using SwfDotNet.IO.ByteCode;
using SwfDotNet.IO.Utils;

namespace SwfDotNet.IO.ByteCode.Actions {
	//
	//	Pops two values from the stack and compares them using the < (less than) operator as defined in mathematics, 
	//		with any defined type conversions. This is an older version of the Less2 tag.
	//	Pushes true if A < B, otherwise pushes false.
	//
	public class ActionLess : BaseAction {
			
		public ActionLess() : base(ActionCode.Less) {			
		}
			
		/// <summary>
		/// Pops A and B and pushes one true or false result. Stack tracking that uses these counts
		/// sees a net drop of one.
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
			return "less than";
		}
	}
}
