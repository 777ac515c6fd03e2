/*
 * Gives a UI button a pressed look: on press it swaps to the Press sprite and shifts every child
 * down by offPos, and on release it restores the Normal sprite and shifts them back up. Both steps
 * act only while the Button exists and is interactable, and they rely on being called in down/up
 * pairs so the child offsets cancel out.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 按钮按下效果
/// </summary>
[RequireComponent(typeof(EventTrigger))]
public class ButtonPress : MonoBehaviour
{
    public ButtonState buttonState;
    Button button;
    /// <summary>
    /// Looks up the Button on the same transform on first use and caches it.
    /// </summary>
    public Button Btn
    {
        get
        {
            if (button == null)
            {
                button = transform.GetComponent<Button>();
            }
            return button;
        }
    }
    public void OnPointerDown()
    {
        if (Btn != null)
        {
            if (Btn.interactable)
            {
                if (buttonState.Press != null)
                {
                    Btn.image.sprite = buttonState.Press;
                }

                for (int i = 0; i < Btn.transform.childCount; i++)
                {
                    Btn.transform.GetChild(i).localPosition -= Vector3.up * buttonState.offPos;
                }
            }
        }
    }
    public void OnPointerUp()
    {
        if (Btn != null)
        {
            if (Btn.interactable)
            {
                if (buttonState.Normal != null)
                {
                    Btn.image.sprite = buttonState.Normal;
                }
                for (int i = 0; i < Btn.transform.childCount; i++)
                {
                    Btn.transform.GetChild(i).localPosition += Vector3.up * buttonState.offPos;
                }
            }
        }
    }
}
[System.Serializable]
public class ButtonState
{
    public Sprite Normal;
    public Sprite Press;
    public float offPos = 2;
}
