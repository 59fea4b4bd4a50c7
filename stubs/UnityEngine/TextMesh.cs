// Stand-in for the Unity engine: a text in the scene; the start's `show` prints it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
        public Font font;
        public Color color = Color.white;

        internal override void CopyFrom( Component original, Dictionary<Object, Object> map )
        {
            TextMesh mesh = ( TextMesh )original;
            text = mesh.text;
            font = mesh.font;
            color = mesh.color;
        }
    }
}
