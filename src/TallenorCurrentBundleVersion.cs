/// <summary>
/// Exposes the bundle version as a fixed read-only static string.
/// </summary>
public static class TallenorCurrentBundleVersion {
	public readonly static string version ="1.0.2";
}
