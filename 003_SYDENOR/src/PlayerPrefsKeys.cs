/// <summary>
/// The PlayerPrefs keys that the program stores, by kind. FilePrefs copies the ones PlayerPrefs
/// holds into its file on a first start.
/// </summary>
public class PlayerPrefsKeys
{
	public string[] GetfloatKeys()
	{
		return new string[0];
	}

	public string[] GetintKeys()
	{
		return new string[0];
	}

	public string[] GetstringKeys()
	{
		// LanguageUtility (001_part/src/CSVUtility.cs) keeps the chosen language here.
		return new string[] { "LanguageCode" };
	}
}
