using UnityEngine;

/// <summary>
/// Keeps a tick mark in step with a sound flag, and starts or stops the background music when the
/// flag is flipped.
/// </summary>
public class ToggleSound : MonoBehaviour
{
    public GameObject Tick;

    public AudioSource BackgroundMusic;

    public bool isTicked = true;

    /// <summary>
    /// Polled every frame, so changing isTicked from anywhere updates the tick.
    /// </summary>
    private void Update()
    {
        if(isTicked == true)
        {
            Tick.SetActive(true);
        }
        else
        {
            Tick.SetActive(false);
        }
    }

    public void ToggleSoundFunction()
    {
          isTicked = ! isTicked;
        if (isTicked == true) 
        { 
            // Play starts the clip from its beginning rather than resuming it.
            BackgroundMusic.Play(); 
        }
        else
        {
            BackgroundMusic.Stop();
        }
        
    }

   
}
