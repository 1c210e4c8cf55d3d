/*
 * Looks up UI strings by id in one of two language dictionaries chosen from the system language,
 * with English as the fallback.
 */
using System.Collections.Generic;
using UnityEngine;

public class DNStringManager
{
	static DNStringManager gInstance = new DNStringManager();
    public static Dictionary<string, string> curLangDict = Strings.eng;
        
    public static DNStringManager GetInstance()
	{
		return gInstance;
	}

	public void SelectLanguage()
	{
		switch(Application.systemLanguage)
		{
			case SystemLanguage.English:
			{
				curLangDict = Strings.eng;
			}break;
			case SystemLanguage.Russian:
			{
				curLangDict = Strings.rus;
			}break;
			default:
			{
				curLangDict = Strings.eng;
			}break;
		}
	}

	public string GetString(string string_id)
	{
		if (string_id == string.Empty)
		{
            // An empty id yields a single space, and an unknown id yields the id in square
            // brackets, for example "title" becomes "[title]".
            return " ";
		}

		if (!curLangDict.ContainsKey(string_id))
        {
			return "[" + string_id + "]";
        }
		return curLangDict[string_id];
	}
}
