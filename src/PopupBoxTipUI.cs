/*
 * Shows a short tip text, then closes itself and the popup root 0.75 seconds later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopupBoxTipUI : PopupBoxUIBase
{
    private Text lblText;

    protected override void InitView()
    {
        base.InitView();
        lblText = GetChildElement<Text>("lblText");
    }

    public void Open(string text)
    {
        Show(true);
        base.Open();
        lblText.text = text;
        // Stopping earlier coroutines restarts the timer, so a tip shown while another is visible
        // stays a full 0.75 seconds from the latest call.
        StopAllCoroutines();
        StartCoroutine(Close());
    }

    private IEnumerator Close()
    {
        yield return new WaitForSeconds(0.75f);
        SingleBase<UIManager>.getInstance.Close<PopupBoxTipUI>();
        SingleBase<UIManager>.getInstance.Close<PopupBoxRoot>();
    }
}
