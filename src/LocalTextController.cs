/*
 * Wraps the Localization class: it switches only to a known language, keeps its own record of the
 * current choice, and fills UILocalize labels.
 */
using UnityEngine;
using System;
using System.Linq;

class LocalTextController : TSingleton<LocalTextController>
{
	protected SystemLanguage currentLanguage = SystemLanguage.Chinese;
	
	public string[] KnowLanguage()
	{
		return Localization.knownLanguages;
	}
	
	public void SetLanugage(SystemLanguage language)
	{
		string[] languages = KnowLanguage();
		// An enum name missing from the known list, or a null list, leaves both language settings
		// unchanged.
		if (languages != null && languages.Contains(language.ToString()))
		{
			Localization.language = language.ToString();
			this.currentLanguage = language;
		}
	}
	
	public SystemLanguage GetLanugage()
	{
		return this.currentLanguage;
	}
	
	public SystemLanguage GetSystemLanguage()
	{
		return Application.systemLanguage;
	}
	
	public static string GetLocalString(string key)
	{
		return Localization.Get(key);
	}

	public void Local(UILocalize local)
	{
		if (local != null)
		{
			local.value = GetLocalString(local.key);
		}
	}
}
