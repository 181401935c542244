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
