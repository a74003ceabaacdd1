// Stand-in for Unity 4's UnityEngine: Material (named colour properties) and Shader.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Shader shader;

        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name + " (Instance)";
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
        }

        // The main colour, "_Color"; white until set, as the usual shaders' default.
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        // Float and texture properties only change how it draws, which nothing here reads.
        public void SetFloat(string propertyName, float value)
        {
        }

        public void SetTexture(string propertyName, Texture texture)
        {
        }

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            Color color;
            return colors.TryGetValue(propertyName, out color) ? color : Color.white;
        }
    }

    public class Shader : Object
    {
        // There are no shader files here: a shader is just its name.
        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }
}
