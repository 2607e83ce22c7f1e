/// <summary>
/// Eight distribution targets, with Default as the zero value.
/// </summary>
public enum Publisher {
    Default, // Prefabs/formExtras
    IWIN,
    BigFish,
    MacAppStore,
    MacGameStore,
    IOS,
    AndroidGoogle,
    AndroidAmazon
}
