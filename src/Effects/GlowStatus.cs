/// <summary>
/// A two-state glow status; Indo, listed first, is the default value.
/// </summary>
public enum GlowStatus {
	Indo,
	Vindo
}
