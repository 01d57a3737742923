/// <summary>
/// Skill kinds; their declared order fixes their int values, 0 and 1.
/// </summary>
public enum Skills {
	Charisma,
	Repair
}
