/// <summary>
/// ScreenLoading is the only loading style, so it is every default.
/// </summary>
public enum LoadingStyle {
	ScreenLoading
}
