/*
 * Switches to the scene whose name is passed, usually from a UI event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{

    public void LoadingScene(string LevelToBeLoaded)
    {

        SceneManager.LoadScene(LevelToBeLoaded);

    }

}
