/// <summary>
/// Integer attack kinds from 1 to 4; TAtaqueStruct defaults to FISICO.
/// </summary>
public static class TYPE_ATAQUE
{
	public const int FISICO = 1;
	public const int VENENO = 2;
	public const int MAGICO = 3;
	public const int ESCUDO = 4;
}
