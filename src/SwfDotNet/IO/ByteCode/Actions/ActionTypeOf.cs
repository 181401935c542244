/*
 * Describes the typeof action: one value popped and one pushed, so stack depth stays the same; its
 * text form is "typeof".
 */
namespace SwfDotNet.IO.ByteCode.Actions
{
	/// <summary>
	/// Summary description for ActionTypeOf.
	/// </summary>
	public class ActionTypeOf : BaseAction 
	{
		#region Constructors
		public ActionTypeOf() : base(ActionCode.TypeOf)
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
				return 1;
			}
		}
		#endregion


		#region Methods
		public override string ToString()
		{
			return ("typeof");
		}
		#endregion

	}
}
