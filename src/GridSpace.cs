using UnityEngine;
using UnityEngine.UI;

public class GridSpace : MonoBehaviour
{

    public Button button;
    public Text buttonText;
    public AudioSource ClickSound;
    AudioSource BackgroundSound;

    bool SoundEffects;

    private GameController gameController;

    // Start is called before the first frame update
    void Start()
    {
        // Needs objects named "Camera" and "GetData" in the scene.
        BackgroundSound = GameObject.Find("Camera").GetComponent<AudioSource>();
        SoundEffects = GameObject.Find("GetData").GetComponent<RetreveDiffuculty>().SoundEffectsOnC;
    }

    public void SetGameControllerReference(GameController controller)
    {
        gameController = controller;
    }

    public void SetSpace()
    {

        // Clicks are ignored on the computer's turn.
        if (gameController.GetPlayer() == "X")
        {
            if(SoundEffects)
            {
                // Music pauses while the click plays, and Update resumes it once the click has
                // finished, unless the game has been won or lost.
                BackgroundSound.Pause();
                ClickSound.Play();
            }
            buttonText.text = "X";
            button.interactable = false;
            gameController.EndTurn();
        }
    }

    void Update()
    {
        if (!ClickSound.isPlaying && gameController.HasWon(gameController.GetPlayer()) != 'w')
        {
            BackgroundSound.UnPause();
        }
    }

}
