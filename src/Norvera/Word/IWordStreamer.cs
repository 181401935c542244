using System.IO;

namespace Norvera.Word
{
    /// <summary>
    /// an interface to be implemented by all word renders
    /// </summary>
    internal interface IWordStreamer
    {
        /// <summary>
        /// Renders the object to the specified stream
        /// </summary>
        void RenderToStream(System.IO.Stream ms);
    }
}
