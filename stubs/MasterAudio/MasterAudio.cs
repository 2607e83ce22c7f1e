// Stand-in for Master Audio (DarkTonic.MasterAudio): an audio device that plays nothing and prints `sound NAME` for each sound.
using System;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        private static MasterAudio instance;
        private static bool warming = true;

        static MasterAudio()
        {
            EngineHost.Reset += () => { instance = null; warming = true; };
        }

        // The MasterAudio of the scene, or null.
        public static MasterAudio SafeInstance { get { return instance; } }

        // True until a MasterAudio has woken.
        public static bool IsWarming { get { return warming; } }

        public static float MasterVolumeLevel { get; set; } = 1f;
        public static float PlaylistMasterVolume { get; set; } = 1f;

        void Awake()
        {
            instance = this;
            warming = false;
            DontDestroyOnLoad(gameObject);
        }

        public static void PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
        {
            Console.Out.WriteLine("sound " + sType);
        }

        // Nothing plays, so nothing is stopped.
        public static void StopAllOfSound(string sType)
        {
        }

        // No playlist plays here, so there is nothing to fade.
        public static void FadeAllPlaylistsToVolume(float targetVolume, float fadeTime)
        {
        }
    }
}
