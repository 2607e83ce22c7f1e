/// <summary>
/// Eight booster kinds, each name also found among the CardType values.
/// </summary>
public enum BoosterType
{
	Shuffle,
	ExtraCards,
	ExtraSlot,
	Joker,
	Undo,
	CrystalBall,
	Sword,
	Cannon
}
