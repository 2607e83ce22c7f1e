// Cartas especiais são as de valor >= Bomb (CardBoardSave.FinishLoading)
public enum CardType {
    Card,
    Normal = Card,
    Bomb,
    Joker,
    Key,
    Hammer,
    CoinCard,
    RocketDown,
    RocketLeft,
    RocketRight,
    RocketUp,
    Shuffle,
    Undo,
    ExtraCards,
    CrystalBall,
    ExtraSlot,
    Sword,
    Cannon
}
