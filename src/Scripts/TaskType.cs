// Na ordem dos textos task1..task19 do BoardTask
public enum TaskType
{
    /// <summary>
    /// Value 0, paired with text task1; each value n pairs with task(n+1).
    /// </summary>
    ClearAllCards,
    CardsInaRow,
    CardsInaRowAscending,
    CardsInaRowDescending,
    ClubsInaRow,
    HeartsInaRow,
    SpadesInaRow,
    DiamondsInaRow,
    BlackCardsInaRow,
    RedCardsInaRow,
    NoMistakes,
    NoClubs,
    NoHearts,
    NoSpades,
    NoDiamonds,
    NoFacedCards,
    FacedCards,
    MinPoints,
    /// <summary>
    /// Value 18, the last member, paired with task19.
    /// </summary>
    AlternatingColors
}
