// Stand-in for Unity 4's UnityEngine.Material: kept colours and main texture, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }

        // The colour last set under that name; clear when none was.
        private Color GetColor(string propertyName)
        {
            Color color;
            colors.TryGetValue(propertyName, out color);
            return color;
        }
    }
}
