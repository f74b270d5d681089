// Stand-in for FMOD Studio and its Unity integration, which can't be had here: only the members that the
// scripts in src/ call. It plays no sound: RuntimeManager records each event started, by path, and keeps
// each VCA's volume (1 until set) across scene loads, where the host can read them.
using System;
using System.Collections.Generic;

namespace FMOD.Studio
{
    public struct EventInstance
    {
        internal string path;

        public void start() => FMODUnity.RuntimeManager.started.Add(path);

        // Nothing is held for an instance here, so there is nothing to free.
        public void release() { }
    }

    public struct VCA
    {
        internal string path;

        public void getVolume(out float volume) => volume = FMODUnity.RuntimeManager.volumes.GetValueOrDefault(path, 1);

        public void setVolume(float volume) => FMODUnity.RuntimeManager.volumes[path] = volume;
    }
}

namespace FMODUnity
{
    public class EventRefAttribute : Attribute
    {
    }

    public static class RuntimeManager
    {
        public static readonly List<string> started = new List<string>();
        public static readonly Dictionary<string, float> volumes = new Dictionary<string, float>();

        public static FMOD.Studio.EventInstance CreateInstance(string path) => new FMOD.Studio.EventInstance { path = path };

        public static FMOD.Studio.VCA GetVCA(string path) => new FMOD.Studio.VCA { path = path };
    }
}
