namespace SwfDotNet.IO.ByteCode.Actions {
	/// <summary>
    /// ActionBitRShift shifts bits to the right.
	/// </summary>
	public class ActionBitRShift: BaseAction {
    /// <summary>
    /// Creates an ActionBitRShift
    /// </summary>
    public ActionBitRShift() : base(ActionCode.BitRShift) {
    }

    /// <summary>
    /// The number of items to pop off the stack: 2 - either decimal or binary
    /// represenation of the bit structure
    /// </summary>
    public override int PopCount {
      // Net stack effect is minus one: two items popped, one result pushed.
      get {
        return (2);
      }
    }

    /// <summary>
    /// The number of items pushed onto the stack: 1 - the decimal or binary
    /// representation of the bit structure
    /// </summary>
    public override int PushCount {
      get {
        return (1);
      }
    }

    /// <summary>
    /// The name the action will display if written to the string.
    /// </summary>
    /// <returns>bit shift r</returns>
    public override string ToString() {
      // Display name, not the class name.
      return("bit shift r");
    }
	}
}
