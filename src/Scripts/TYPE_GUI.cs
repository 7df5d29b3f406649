/// <summary>
/// Holds a single integer GUI-type constant, compared as a plain int.
/// </summary>
public static class TYPE_GUI
{
	public const int MAP = 8;
}
