using peltevo.SportPro2;

namespace peltevo.SportPro2
{
  #region enumerations

  /// <summary>
  /// Sets the state of the field rotation for the program
  /// <see cref="enFieldRotation.Horizontal"/>
  /// <see cref="enFieldRotation.Vertical"/>
  /// </summary>
  public enum enFieldRotation
  {
    /// <summary>
    /// Field layout orientation used across the program.
    /// </summary>
    Horizontal = 0,       //!< Set program to operate using horizontal field layouts
    Vertical = 1,         //!< Set program to operate using vertical field layouts
  }

  /// <summary>
  /// Sets the object type to define for the <see cref="VisionWindow"/> control
  /// </summary>
  public enum enItemType
  {
    /// <summary>
    /// Values start at 1, so 0 matches no item type.
    /// </summary>
    Player = 1,           //!< Set to create moving player objects on the field
    Line = 2,             //!< Set to create movement/hit lines between <see cref="enItemType.Player"/> objects
    Ball = 3,             //!< Set to create ball objects on the field
    Marker = 4,           //!< Set to create object markers at a position on the field
    Zone = 5,             //!< Set to create predefined shapes on the field
    Delay = 6,            //!< Set to create amount of 'wait' time on the field
    Label = 7,
  }

  /// <summary>
  /// Defines the type of default to communicate to the VisionWindow when events occur that require a response from the user
  /// </summary>
  public enum enReceiveModeDefault
  {
    Wait = 0,
    NoWait = 1,
    LookAHead = 2,
    Move = 3,
  }

  /// <summary>
  /// Defines the state of the field background to use
  /// </summary>
  public enum enImageType
  {
    /// <summary>
    /// Values start at 1, so 0 matches no background state.
    /// </summary>
    Image = 1,
    Vector = 2,
    ImageFile = 3,
    Line = 4,
  }

  /// <summary>
  /// Defines the type of line drawn between items on the field
  /// </summary>
  public enum enBaseLineType
  {
    /// <summary>
    /// None is 0, so a zero value means no line.
    /// </summary>
    None = 0,
    Move = 1,
    Hit = 2,
    Dribble = 3,
    Receive = 4,
    LabelLine = 5,
  }

  #endregion
}

namespace peltevo.SportPro2
{
	/// <summary>
	/// Vertical place of the field on a portrait page (FieldHeader.VertPos); Middle centres it
	/// without the text.
	/// </summary>
	public enum enMarginVert
	{
		Top = 0,
		Middle = 1,
		Bottom = 2,
	}

	/// <summary>
	/// Horizontal place of the field on a landscape page (FieldHeader.HorizPos).
	/// </summary>
	public enum enMarginHoriz
	{
		Left = 0,
		Middle = 1,
		Right = 2,
	}
}

namespace peltevo.SportPro2
{
	/// <summary>
	/// Which document kind's tool window layout is loaded.
	/// </summary>
	public enum enLayoutType
	{
		None = 0,
		Field = 1,
		Plan = 2,
	}

	public enum enAppNameType
	{
		Full = 0,
		Short = 1,
	}

	public enum enExport
	{
		AVI = 0,
		Flash = 1,
	}
}
