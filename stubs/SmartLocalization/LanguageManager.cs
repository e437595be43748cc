// Stands in for the SmartLocalization package's LanguageManager: loads the game's language files
// (Resources/Languages/<code>, one Key=Value a line) and names the machine's language.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		public string englishName;
	}

	public class LanguageManager
	{
		static LanguageManager instance;
		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
					instance = new LanguageManager();
				return instance;
			}
		}

		//drops the instance, so the next start loads afresh
		public static void Reset()
		{
			instance = null;
		}

		public string defaultLanguage = "en";
		public SmartCultureInfo CurrentlyLoadedCulture;
		Dictionary<string, string> texts;

		LanguageManager()
		{
			ChangeLanguage(defaultLanguage);
		}

		public void ChangeLanguage(string code)
		{
			texts = new Dictionary<string, string>();
			foreach (string line in Resources.Load<TextAsset>("Languages/" + code).text.Split('\n'))
			{
				int i = line.IndexOf('=');
				if (i > 0)
					texts[line.Substring(0, i)] = line.Substring(i + 1).TrimEnd('\r');
			}
			CurrentlyLoadedCulture = new SmartCultureInfo { englishName = CultureInfo.GetCultureInfo(code).EnglishName };
		}

		public string GetTextValue(string key)
		{
			texts.TryGetValue(key, out string value);
			return value;
		}

		//the machine's language as POSIX picks it (LC_ALL, LC_MESSAGES, LANG), e.g. "de_DE.UTF-8" -> "German"
		public string GetSystemLanguageEnglishName()
		{
			string lang = Environment.GetEnvironmentVariable("LC_ALL");
			if (string.IsNullOrEmpty(lang))
				lang = Environment.GetEnvironmentVariable("LC_MESSAGES");
			if (string.IsNullOrEmpty(lang))
				lang = Environment.GetEnvironmentVariable("LANG");
			lang = (lang ?? "").Split('_', '.', '@')[0];
			if (lang == "" || lang == "C" || lang == "POSIX")
				return "Unknown";
			return CultureInfo.GetCultureInfo(lang).EnglishName;
		}
	}
}
