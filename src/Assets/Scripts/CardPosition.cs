/// <summary>
/// Five places a card can lie, from Deck to DeckPowerUps.
/// </summary>
public enum CardPosition {
    Deck,
    Mesa,
    DeckVirado,
    DeckVirado2,
    DeckPowerUps
}
