using System.IO;

namespace SwfDotNet.IO.ByteCode.Actions
{
	/// <summary>
    /// UnknownAction represents an action which SWF.NET does not understand.
	/// </summary>
	public class UnknownAction: BaseAction {

    /// <summary>
    /// Holds the action's bytes as given; Compile writes them back unchanged, so the output matches
    /// the input byte for byte.
    /// </summary>
    private byte[] bytecode;

    /// <summary>
    /// Creates a new UnknownAction
    /// </summary>
    /// <param name="code">The action code: 0x00 to 0xFF</param>
    /// <param name="bytes">All the bytes in the action</param>
    public UnknownAction(byte code,  byte[] bytes): base((ActionCode) code) {
      // NOTE: We do not inherit correctly becuase we don't know
      // what the code is.
      this.bytecode = bytes;
    }

    /// <summary>
    /// The number of bytes in the action
    /// </summary>
    public override int ByteCount {
      // The length of the stored array, so it counts every byte that Compile writes.
      get {
        return (this.bytecode.Length);
      }
    }

    /// <summary>
    /// Compiles the ActionScript
    /// </summary>
    public override void Compile(System.IO.BinaryWriter w) {
      w.Write(this.bytecode);
    }

    /// <summary>
    /// The name displayed when the action is written to the string.
    /// </summary>
    /// <returns>The name of the action</returns>
    public override string ToString() {
      return("UnkownAction");
    }

  }
}
