// Stand-in for NGUI's Localization: the chosen language and the languages a loaded table knows (none until one is loaded).
public static class Localization
{
	public static string[] knownLanguages;

	public static string language { get; set; }
}
