using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Seeds the score, difficulty and sound keys in PlayerPrefs on every launch, fills the loading
/// slider, pulses a logo, then loads the menu.
/// </summary>
public class StartingScene : MonoBehaviour
{
    public Slider Load;
    public RectTransform Byjames;
    private float counter = 1;
    
   
    // Start is called before the first frame update
    void Start()
    { 
        // These keys are reset to "0" each start, so tallies do not survive a restart, and the
        // int.Parse calls elsewhere always find an integer.
        PlayerPrefs.SetString("Wins", "0");
        PlayerPrefs.SetString("Draws", "0");
        PlayerPrefs.SetString("Fails", "0");

        PlayerPrefs.SetString("difficulty", "0");

        PlayerPrefs.SetString("SoundOn", "True");
        PlayerPrefs.SetString("SoundEffectsOn", "True");

    }

    // Update is called once per frame
    void Update()
    {
        Load.value = Load.value + 0.01f;
        // The slider clamps its value at its maximum, so if that maximum is 1 the equality is met
        // after about 100 frames.
        if (Load.value == 1)
        {
            SceneManager.LoadScene("Menu");
        }
        // The offset swings between -0.05 and 0.05; with counter rising by 0.2 per frame, one full
        // pulse takes about 31 frames.
        float t = (float)(System.Math.Sin(counter) / 20f);
        Byjames.localScale = new Vector2( 100 + t, 300 + t);
        counter += 0.2f;

    }
}
