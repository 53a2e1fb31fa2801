// Stand-in for the Unity engine (not the engine): its UI controls and scene loading, as the game's
// scripts call them.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        float current;
        public float minValue = 0, maxValue = 1;

        /// <summary>Kept between minValue and maxValue.</summary>
        public float value
        {
            get => current;
            set => current = Math.Clamp(value, minValue, maxValue);
        }
    }

    public class Dropdown : Behaviour
    {
        int current;
        public string[] options = { };
        public Text captionText;

        /// <summary>The chosen row; its option's label is shown in captionText.</summary>
        public int value
        {
            get => current;
            set
            {
                current = value;
                captionText.text = options[value];
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.Pending = sceneName;
    }
}
