/*
 * Describes one bytecode action: its action code, a stack effect of two values popped and none
 * pushed, and its printed name.
 */
namespace SwfDotNet.IO.ByteCode.Actions
{
	/// <summary>
	/// Summary description for ActionDefineLocal.
	/// </summary>
	public class ActionDefineLocal : BaseAction
	{

		#region Constructors
		public ActionDefineLocal() : base(ActionCode.DefineLocal)
		{

		}
		#endregion
		#region Properties
		public override int PopCount
		{
			get
			{
				 return 2;
			}
		}
		public override int PushCount
		{
			get
			{
				 return 0;
			}
		}
		#endregion
		#region Methods
		public override string ToString()
		{
			// With no arguments, string.Format returns this text unchanged.
			return string.Format("varEquals");
		}
		#endregion
    }
}
