// The stand-in for Unity's UI, audio and scene modules.
using System;
using System.Collections.Generic;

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

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private Dictionary<string, float> parameters = new();

        public void SetFloat(string name, float value) => parameters[name] = value;

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Dictionary<int, Action> builders = new();
        private static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int buildIndex)
        {
            GameObject.scene.Clear();
            active.buildIndex = buildIndex;
            // Clears and rebuilds the scene at once through the registered builder, whereas Unity
            // completes a load only in the next frame.
            builders[buildIndex]();
        }
    }
}
