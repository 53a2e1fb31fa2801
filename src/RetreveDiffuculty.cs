using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads the stored difficulty and sound settings once in Start, mutes the two audio sources to
/// match, and exposes the difficulty and effects flag as public fields for other components.
/// </summary>
public class RetreveDiffuculty : MonoBehaviour
{
    string difficulty_level = string.Empty;

    public string ComputerDifficulty;

    string isSoundOn;
    string areSoundEffectsOn;
    public AudioSource Sound;
    public AudioSource SoundEffects;

    public bool SoundEffectsOnC;

    // Start is called before the first frame update
    void Start()
    {
        difficulty_level = PlayerPrefs.GetString("difficulty");
        isSoundOn = PlayerPrefs.GetString("SoundOn");
        areSoundEffectsOn = PlayerPrefs.GetString("SoundEffectsOn");

        ComputerDifficulty = difficulty_level;

        Sound.mute = false;
        // Only the exact string "False" mutes the source; a missing or empty key leaves the sound
        // on.
        if (isSoundOn == "False")
        {
            
            Sound.mute = true;
        }

        // Defaults to on and is cleared only by the same "False" check below.
        SoundEffectsOnC = true;

        SoundEffects.mute = false;

        if (areSoundEffectsOn == "False")
        {
            SoundEffects.mute = true;
            SoundEffectsOnC = false;
        }

    }

    // Update is called once per frame
    void Update()
    {
    }
}
