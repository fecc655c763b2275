/// <summary>
/// Buttons a confirm dialog reports.
/// </summary>
public enum EButtonType
{
	YES,
	NO,
	OK
}
