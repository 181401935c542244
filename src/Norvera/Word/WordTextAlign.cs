namespace Norvera.Word
{
    /// <summary>
    /// Text alignment options.
    /// </summary>
    public enum WordTextAlign
    {
        /// <summary>
        /// Left is first, so it is value 0 and the default.
        /// </summary>
        Left,
        Center,
        Right,
        Justified
    }
}
