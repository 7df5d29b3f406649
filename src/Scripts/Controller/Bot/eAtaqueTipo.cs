/// <summary>
/// Integer codes for attack kinds, kept as constants rather than an enum.
/// </summary>
public static class eAtaqueTipo
{
	public const int ataque1 = 0;
	public const int ataque2 = 1;
	public const int arrowShield = 4;
}
