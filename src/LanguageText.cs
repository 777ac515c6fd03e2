/*
 * Fills the attached Text from the language table by languageId each time the object is enabled,
 * then applies the font size listed for the current language, so a language change shows on the
 * next enable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 根据多语言表设置UI文本
/// </summary>
[RequireComponent(typeof(Text))]
public class LanguageText : MonoBase
{
    public int languageId;
    public List<FontSize> listFontSize = new List<FontSize>();
    private Text lblText = null;
    private Text LblText
    {
        get {
            if (lblText == null)
            {
                lblText = GetComponent<Text>();
            }
            return lblText;
        }
    }

    protected override void OnEnable()
    {
        // An id of 0 or below leaves the authored text and size untouched.
        if(languageId > 0 && LblText != null)
        {
            LblText.text = languageId.ToLanguage();
            // The first entry for the current language wins; with none, the Text keeps its size.
            var font = listFontSize.Find(x => x.LanguageType == LanguageManager.NowLanguage);
            if(font != null)
            {
                LblText.fontSize = font.fontSize;
            }
        }
    }
}
