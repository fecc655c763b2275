/// <summary>
/// Screen edge, right or left, that IconGlue sticks an icon to.
/// </summary>
public enum eLepyHorizontal
{
	Prawo,
	Lewo
}
