/// <summary>
/// The four card suits; Club is first, so it is the default.
/// </summary>
public enum Naipe {
    Club,
    Diamond,
    Heart,
    Spade
}
