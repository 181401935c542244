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
