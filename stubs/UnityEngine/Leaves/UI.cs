// Stand-in for Unity's UnityEngine.UI (Graphic, MaskableGraphic, Text, Image, RawImage, Selectable, Button,
// ScrollRect) and RectTransformUtility: the state the game and the host read and set.
// Left out: drawing, layout, masking, raycasting, colour transitions, scrolling by itself.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        /// <summary>The object's RectTransform (a plain Transform is swapped for one).</summary>
        public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        /// <summary>When none is set, the Image on the same object (what Unity's editor assigns).</summary>
        public Graphic targetGraphic;

        public Image image
        {
            get => (targetGraphic != null ? targetGraphic : targetGraphic = GetComponent<Image>()) as Image;
            set => targetGraphic = value;
        }
    }

    /// <summary>The host clicks a button by invoking onClick when it is interactable and active.</summary>
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => m_OnClick;
            set => m_OnClick = value;
        }
    }

    /// <summary>
    /// The scroll view's state only: the list view beside it (a plugin) takes the drag, moves the
    /// content and sets the velocity.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public Vector2 velocity;
    }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>
        /// Plain mapping: the screen point less the rect's world position (as if the canvas's world units
        /// were screen pixels); the camera, rotation and scale are ignored. Always true.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.position;
            localPoint = new Vector2(screenPoint.x - p.x, screenPoint.y - p.y);
            return true;
        }
    }
}
