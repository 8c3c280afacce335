/// <summary>
/// Booster kinds; the field's booster buttons use the rainbow, ladybird and bombs ids.
/// </summary>
public enum BoosterType
{
	rainbow,
	ladybird,
	finger,
	hand,
	shaker,
	bombs,
	spoon
}
