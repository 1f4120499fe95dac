// Stand-in for the Unity engine's sprites and its UI and TextMeshPro packages: plain holders of the
// values the game sets, with no drawing.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>
        /// Sprites are made with a public constructor in this stub; Unity's Sprite has none and is
        /// made through Sprite.Create.
        /// </summary>
        public Sprite(string name) => this.name = name;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public bool enabled = true;
    }

    public class Collider2D : Component { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
        public UnityEngine.Color color = new UnityEngine.Color(1, 1, 1, 1);
    }

    public class TMP_Dropdown : UnityEngine.MonoBehaviour
    {
        public int value;
    }
}
