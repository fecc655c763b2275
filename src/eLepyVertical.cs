/// <summary>
/// Screen edge, top or bottom, that IconGlue sticks an icon to.
/// </summary>
public enum eLepyVertical
{
	Gora,
	Dol
}
