// Stand-in for Unity's UI, and the namespaces that the scripts' using lines name.
namespace UnityEngine.Events
{
}

namespace UnityEngine.Audio
{
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        public float value;
    }
}
