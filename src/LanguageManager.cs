/*
 * Chooses the game's language from Application.systemLanguage: any of the three Chinese system
 * languages gives Chinese, everything else English. NowLanguage stays English until
 * SetNormalLanguage runs. FontSize pairs a language with the font size used for it.
 */
using System;
using UnityEngine;

public enum LanguageType
{
    English,
    Chinese
}

/// <summary>
/// 多语言管理：按系统语言选择当前语言，中文系统用中文，其余用英文
/// </summary>
public static class LanguageManager
{
    public static LanguageType NowLanguage = LanguageType.English;

    public static void SetNormalLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                NowLanguage = LanguageType.Chinese;
                break;
            default:
                NowLanguage = LanguageType.English;
                break;
        }
    }
}

/// <summary>
/// 各语言下的字号
/// </summary>
[Serializable]
public class FontSize
{
    public LanguageType LanguageType;
    public int fontSize;
}
