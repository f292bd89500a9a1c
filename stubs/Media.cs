// Stand-in for the Unity engine, not Unity's code: animator, camera, sprites and sound. Nothing is
// drawn or heard; each keeps what it was given and writes sounds and mixer changes to the log.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps its parameters; a trigger fires the events that the host gave that clip, each sent to
    /// the animator's object after its delay, as Unity's clip events are.
    /// </summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters;
        readonly List<(string clip, float time, string functionName)> events = new List<(string, float, string)>();

        public void AddClipEvent(string clip, float time, string functionName)
        {
            events.Add((clip, time, functionName));
        }

        public void SetTrigger(string name)
        {
            SetBool(name, true);
            if (gameObject.activeInHierarchy)
                foreach (var e in events.Where(e => e.clip == name))
                    EngineHost.Schedule(this, e.time, false, () => gameObject.SendMessage(e.functionName));
        }

        public void SetBool(string name, bool value)
        {
            // Made on first use, so that a copy of a prefab keeps its own.
            if (parameters == null)
                parameters = new Dictionary<string, bool>();
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return parameters != null && parameters.TryGetValue(name, out bool value) && value;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5.0f;

        public static Camera main
        {
            get { return EngineHost.Live<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Debug.Log("Sound: " + gameObject.name);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            Debug.Log("Mixer: " + name + " = " + value);
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }

    public class AudioMixerSnapshot : Object
    {
        /// <summary>
        /// The snapshot last transitioned to.
        /// </summary>
        public static AudioMixerSnapshot current;

        public void TransitionTo(float timeToReach)
        {
            current = this;
            Debug.Log("Snapshot: " + name);
        }
    }
}
