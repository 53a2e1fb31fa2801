/*
 * Plays this object's AudioSource while the mouse button is held on it, and stops the sound on
 * release.
 */
using UnityEngine;

public class ClickSoundEffect : MonoBehaviour
{
    AudioSource ClickEffects;
    void Start()
    {
        ClickEffects = gameObject.GetComponent<AudioSource>();
        ClickEffects.Stop();
    }

    void OnMouseDown()
    {
       ClickEffects.Play();
    }
    void OnMouseUp()
    {
        ClickEffects.Stop();
    }

    void Update()
    {
        
    }
}
