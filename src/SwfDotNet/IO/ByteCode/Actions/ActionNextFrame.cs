namespace SwfDotNet.IO.ByteCode.Actions {
	/// <summary>
	///  ActionNextFrame goes to the next frame of a timeline.
	/// </summary>
	public class ActionNextFrame: BaseAction {
    /// <summary>
    /// Creates an ActionNextFrame
    /// </summary>
    public ActionNextFrame(): base(ActionCode.NextFrame) {
    }

    /// <summary>
    /// The name of the action
    /// </summary>
    /// <returns>next</returns>
    public override string ToString() {
      // Display name for the action; no stack counts are overridden, so the base class values
      // apply.
      return("next");
    }
	}
}
