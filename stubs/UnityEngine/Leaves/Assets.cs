// Stand-in for Unity's asset classes (Sprite, Texture, Material, Font, AudioClip, TextAsset):
// named blank assets (Resources makes the sprites, sounds and texts); they hold no pixels, glyphs, shader or samples (nothing is drawn or played).
namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Sprite() { }
    }

    public class Texture : Object
    {
        internal Texture() { }
    }

    public class Material : Object
    {
        internal Material() { }
    }

    public class Font : Object
    {
        internal Font() { }
    }

    public class AudioClip : Object
    {
        internal AudioClip() { }
    }

    public class TextAsset : Object
    {
        private readonly string m_Text;

        internal TextAsset() : this("") { }

        public TextAsset(string text)
        {
            m_Text = text;
        }

        public string text => m_Text;
    }
}
