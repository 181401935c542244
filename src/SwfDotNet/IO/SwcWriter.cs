using ICSharpCode.SharpZipLib.Zip;

namespace SwfDotNet.IO {
  /// <summary>
  /// The SwcWriter compiles an SWC archive from the components 
  /// provided by SWF.NET.
  /// </summary>
  /// <remarks>
  /// A SWC is a Flash player component which includes the precompiled 
  /// bytecode (SWF file) with a bundled manifest file which lists the 
  /// framerate and dimensions of the movie.
  /// </remarks>
  public class SwcWriter {
    /// <summary>
    /// Construtor
    /// </summary>
    public SwcWriter() {
    }
  }//class
} //namespace
