/*
 * Describes one bytecode action by its action code, its stack effect of one value popped and none
 * pushed, and the name "enumerate" it prints as.
 */
namespace SwfDotNet.IO.ByteCode.Actions
{
	/// <summary>
	/// Summary description for ActionEnumerate.
	/// </summary>
	public class ActionEnumerate : BaseAction
	{
		#region Constructors
		public ActionEnumerate() : base(ActionCode.Enumerate)
		{

		}
		#endregion
		#region Properties
		public override int PopCount
		{
			get
			{
				 return 1;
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
			return ("enumerate");
		}
		#endregion
	}
}
