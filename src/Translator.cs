/// <summary>
/// The game's texts are written in English and no other language ships, so a text stays as it is.
/// </summary>
public static class Translator {

	public static string Translate(string text) {
		return text;
	}
}
