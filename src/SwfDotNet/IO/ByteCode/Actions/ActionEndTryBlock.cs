using System.IO;

namespace SwfDotNet.IO.ByteCode.Actions {
  /// <summary>
  /// ActionEndTryBlock signifies the end of a try, catch, or finally
  /// block of code.
  /// </summary>
  public class ActionEndTryBlock : BaseAction {
    /// <summary>
    /// Creates an ActionEndTryBlock
    /// </summary>
    public ActionEndTryBlock()
      : base(ActionCode.EndTry) {
    }

    /// <summary>
    /// The name displayed when the action is written to the string.
    /// </summary>
    /// <returns>end try/catch/finally</returns>
    public override string ToString() {
      return ("end try/catch/finally");
    }

    /// <summary>
    /// Zero because the action carries no data; Compile writes nothing, and the two must agree.
    /// </summary>
    public override int ByteCount {
      get {
        return 0;
      }
    }

    /// <summary>
    /// Left empty on purpose; writing any byte here would no longer match the zero ByteCount above.
    /// </summary>
    public override void Compile(System.IO.BinaryWriter w) {
      // The EndTryBlock action does not have any data to be written.
    }
  }
}
