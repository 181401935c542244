/*
 * Describes the set-property bytecode action: it takes three values off the stack, pushes nothing
 * back, and prints as "setProperty".
 */
namespace SwfDotNet.IO.ByteCode.Actions
{
	/// <summary>
	/// Summary description for ActionSetProperty.
	/// </summary>
	public class ActionSetProperty : BaseAction 
	{
		#region Constructors
		public ActionSetProperty() : base(ActionCode.SetProperty)
		{

		}
		#endregion
		#region Properties
		public override int PopCount
		{
			get
			{
				 return 3;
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
			return ("setProperty");
		}
		#endregion
	}
}
