/// <summary>
/// Game languages; AutoDetect is first, so it is the default value.
/// </summary>
public enum GameLanguage {
    AutoDetect,
    English,
    Frech,
    German,
    Portuguese,
    Spanish,
    Italian,
    Dutch,
    Polish,
    Czech
}
