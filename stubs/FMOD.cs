// Stand-in for FMOD Studio and its Unity integration (FMODUnity, FMOD.Studio): no sound is made. Each event
// instance keeps its playback state, and each one-shot writes one console line, the only sign that it played.
using System;

namespace FMODUnity
{
    public class EventRefAttribute : Attribute { }

    public static class RuntimeManager
    {
        public static FMOD.Studio.EventInstance CreateInstance(string path) => new FMOD.Studio.EventInstance();
        public static void PlayOneShot(string path) => Console.WriteLine("[sound] " + path);
    }
}

namespace FMOD.Studio
{
    public enum PLAYBACK_STATE { PLAYING, SUSTAINING, STOPPED, STARTING, STOPPING }
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    public class EventInstance
    {
        PLAYBACK_STATE state = PLAYBACK_STATE.STOPPED;
        public void start() => state = PLAYBACK_STATE.PLAYING;
        public void stop(STOP_MODE mode) => state = PLAYBACK_STATE.STOPPED;
        public void getPlaybackState(out PLAYBACK_STATE playbackState) => playbackState = state;
        public void getParameter(string name, out ParameterInstance parameter) => parameter = new ParameterInstance();
    }

    public class ParameterInstance
    {
        public float value;
        public void setValue(float v) => value = v;
    }
}
