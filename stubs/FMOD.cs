// Stand-in for FMOD Studio and its Unity integration (FMODUnity, FMOD.Studio): no sound is made. Each event
// instance keeps its playback state and parameters, and each start or one-shot writes one console line, the only
// sign that it played.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace FMODUnity
{
    public class EventRefAttribute : Attribute { }

    public static class RuntimeManager
    {
        public static FMOD.Studio.EventInstance CreateInstance(string path) => new FMOD.Studio.EventInstance { path = path };
        public static void PlayOneShot(string path) => Console.WriteLine("[sound] " + path);
    }
}

namespace FMOD.Studio
{
    public enum PLAYBACK_STATE { PLAYING, SUSTAINING, STOPPED, STARTING, STOPPING }
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    public class EventInstance
    {
        internal string path;
        PLAYBACK_STATE state = PLAYBACK_STATE.STOPPED;
        readonly Dictionary<string, ParameterInstance> parameters = new Dictionary<string, ParameterInstance>();
        public bool released;

        public void start()
        {
            state = PLAYBACK_STATE.PLAYING;
            Console.WriteLine("[sound] " + path + string.Concat(parameters.Select(p => " " + p.Key + " " + p.Value.value.ToString("0.00", CultureInfo.InvariantCulture))));
        }

        public void stop(STOP_MODE mode) => state = PLAYBACK_STATE.STOPPED;
        public void release() => released = true;
        public void getPlaybackState(out PLAYBACK_STATE playbackState) => playbackState = state;

        public void getParameter(string name, out ParameterInstance parameter)
        {
            if (!parameters.TryGetValue(name, out parameter)) parameters[name] = parameter = new ParameterInstance();
        }
    }

    public class ParameterInstance
    {
        public float value;
        public void setValue(float v) => value = v;
    }
}
