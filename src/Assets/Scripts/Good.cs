/// <summary>
/// Kinds of special shot; Program's status line uses each one's int value as an index into the
/// hold's goods array.
/// </summary>
public enum Good {
	Knippel,
	Carcass,
	Bomb
}
