// A plain stand-in for the Unity engine: silent sound, particles, UI and straight-line navigation agents.
namespace UnityEngine
{
    // A blank placeholder: a name and a length in seconds.
    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    // Plays from Play() until Stop() or until the clip's length has passed.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float end;

        public bool isPlaying => Time.unscaledTime < end;
        public void Play() => end = Time.unscaledTime + clip.length;
        public void Stop() => end = 0;
    }

    public class ParticleSystem : Component
    {
        Color startColor;

        public MainModule main => new MainModule { system = this };

        public struct MainModule
        {
            internal ParticleSystem system;

            public Color startColor { get => system.startColor; set => system.startColor = value; }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.AI
{
    // Walks straight toward its destination each frame, stoppingDistance short of it. No path finding.
    public class NavMeshAgent : Behaviour
    {
        public float speed, stoppingDistance;
        Vector3? destination;

        public void SetDestination(Vector3 target) => destination = target;

        internal void Walk()
        {
            if (destination is not Vector3 target)
                return;
            Vector3 way = target - transform.position;
            float step = Mathf.Min(speed * Time.deltaTime, way.magnitude - stoppingDistance);
            if (step > 0)
                transform.position += way.normalized * step;
        }
    }
}
