namespace SwfDotNet.IO.ByteCode.Actions
{
	/// <summary>
    /// Adds two strings together.
	/// </summary>
    public class ActionStringAdd: BaseAction
	{
    /// <summary>
    /// Creates an ActionStringAdd action
    /// </summary>
    public ActionStringAdd(): base(ActionCode.StringAdd)
    {
    }

    /// <summary>
    /// The number of items to pop off the stack: 2 - both strings to add
    /// </summary>
    public override int PopCount
    {
      // Net stack effect is minus one: two strings popped, one combined string pushed.
      get
      {
        return (2);
      }
    }

    /// <summary>
    /// The number of items put on the stack: 1 - the combined string
    /// </summary>
    public override int PushCount
    {
      get
      {
        return (1);
      }
    }

    /// <summary>
    /// The name of the action displayed when written as a string
    /// </summary>
    /// <returns>string add</returns>
    public override string ToString()
    {
      // Display name, which differs from the class name StringAdd.
      return ("string add");
    }
	}
}
