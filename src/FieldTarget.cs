/// <summary>
/// Level goal kinds; GameScene gives each level i the target i % 5.
/// </summary>
public enum FieldTarget
{
	None = 0,
	SugarDrop,
	Jelly,
	Block,
	Color
}
