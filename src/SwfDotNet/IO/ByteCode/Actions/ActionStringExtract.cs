namespace SwfDotNet.IO.ByteCode.Actions {
	/// <summary>
	///  ActionStringExtract is used to create a substring from a string expression.
	/// </summary>
	public class ActionStringExtract: BaseAction {
    /// <summary>
    /// Creates an ActionStringExtract
    /// </summary>
    public ActionStringExtract(): base(ActionCode.StringExtract) {
    }

    /// <summary>
    /// The number of items the action will pop off the stack: 3 - string, index,
    /// and length
    /// </summary>
    public override int PopCount {
      // Net stack effect is minus two: three items popped (string, index and length), one
      // substring pushed.
      get{
        return(3);
      }
    }

    /// <summary>
    /// The number of items the action pushes on the stack: 1 - the resulting
    /// substring
    /// </summary>
    public override int PushCount {
      get {
        return(1);
      }
    }

    /// <summary>
    /// The name displayed when this action is written as a string.
    /// </summary>
    /// <returns>substring</returns>
    public override string ToString() {
      // Display name, which differs from the class name; search for this text when reading output.
      return("substring");
    }
	}
}
