// Plain stand-in for Unity's UI widgets and navigation agent: they hold their values, nothing is drawn or path-found.
namespace UnityEngine.UI
{
    public class Slider : Behaviour { public float value; }
    public class Text : Behaviour { public string text = ""; }
    public class Image : Behaviour { public Color color = Color.white; }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public bool isStopped;
        public float speed = 3.5f;
        public Vector3 destination;
    }
}
