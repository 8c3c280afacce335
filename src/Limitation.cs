/// <summary>
/// Names the two kinds of limit a level profile can set: moves or time.
/// </summary>
public enum Limitation
{
	Movements,
	Time
}
