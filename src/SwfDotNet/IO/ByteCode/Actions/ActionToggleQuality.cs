namespace SwfDotNet.IO.ByteCode.Actions {
  /// <summary>
  /// ActionToggleQuality is used to toggle the player between high quality and
  /// low quality representation of the movie.
  /// </summary>
  public class ActionToggleQuality : BaseAction {
    /// <summary>
    /// Creates an ActionToggleQuality
    /// </summary>
    public ActionToggleQuality() : base(ActionCode.ToggleQuality) {
    }

    /// <summary>
    /// The name of the action
    /// </summary>
    /// <returns>toggleQuality</returns>
    public override string ToString() {
      // Display name only; no stack counts are overridden here, so the base class values apply.
      return("toggleQuality");
    }
  }
}
