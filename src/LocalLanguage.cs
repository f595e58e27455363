/*
 * Stores a chosen language in PlayerPrefs as the enum's int value; when nothing is stored, the
 * getter's default of -1 falls back to the device language.
 */
using UnityEngine;

/// <summary>
/// 로컬 언어 사용 여부 
/// </summary>
public class LocalLanguage
{
    const string Key = "asoiejfon2inodjf";

    public static SystemLanguage currentLanguage
    {
        get
        {
            var language = PlayerPrefs.GetInt(Key, -1);

            if (language == -1)
            {
                return Application.systemLanguage;
            }

            return (SystemLanguage)language;
        }
        set
        {
            PlayerPrefs.SetInt(Key, (int)value);
        }
    }
}
