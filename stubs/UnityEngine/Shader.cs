// Stand-in for Unity's UnityEngine.Shader (engine not available here): a shader known by name only.
namespace UnityEngine
{
    public sealed class Shader : Object
    {
        public Shader() { }

        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }
}
