using System;

public class LanguageUtility
{
	private static bool _initLocale = false;
	private static LanguageCode _languageCode;
		
	public static LanguageCode GetLanguageCode()
	{
		if(_initLocale)
		{
			return(_languageCode);
		}
		// With nothing stored, the first value Enum.GetValues returns is used. Nothing is saved
		// until SetLanguageCode.
		if(false == FilePrefs.HasKey("LanguageCode"))
		{
			// 처음 실행할 때
			_languageCode = (LanguageCode)System.Enum.GetValues(CSVAdapter.GetType("LanguageCode")).GetValue(0);
		}
		else
		{
			// Enum.Parse throws if the stored name no longer matches a LanguageCode member.
			_languageCode = (LanguageCode)Enum.Parse(typeof(LanguageCode), FilePrefs.GetString("LanguageCode"));
		}
		
		_initLocale = true;
		return(_languageCode);
	}
	
	public static void SetLanguageCode(LanguageCode locale)
	{
		_languageCode = locale;
		// Pc 에서도 저장이 되어야 한다.
		
		FilePrefs.SetString("LanguageCode", locale.ToString());
	}

}
