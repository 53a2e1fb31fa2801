/*
 * Keeps a settings screen and PlayerPrefs in step. Start reads the stored difficulty and two sound
 * flags, then picks the matching dropdown row. Every frame, Update copies the two toggles'
 * isTicked values and the text label back into PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SaveDataClass : MonoBehaviour
{
    public Text m_MyText;
    public GameObject BackgroundMusicPlayer;
    public System.String DropDownVal;
    public bool SoundControlIsTicked;
    public bool SoundControlEffectsIsTicked;
    public GameObject SoundControl;
    public GameObject SoundControlEffects;
    public Dropdown DropdownE;
    // Start is called before the first frame update
    public void Start()
    {
        string MyDiff;
        int MyDiffRow = 0;
        MyDiff = PlayerPrefs.GetString("difficulty");
        // Any other stored value keeps row 0; for example, "Medium" gives row 1.
        if (MyDiff == "Easy")
        {
            MyDiffRow = 0;
        }
        if (MyDiff == "Medium")
        {
             MyDiffRow = 1;   
        }
        if (MyDiff == "Hard")
        {
             MyDiffRow = 2;   
        }
        
        DropdownE.value = MyDiffRow;
        // Only the exact string "True" sets the flag; anything else clears it.
        if (PlayerPrefs.GetString("SoundOn") == "True")
            {
                SoundControlIsTicked = true;
            }
            else
            {
                SoundControlIsTicked = false;
            }
           
            if (PlayerPrefs.GetString("SoundEffectsOn") == "True")
            {
                SoundControlEffectsIsTicked = true;
            }
            else
            {
                SoundControlEffectsIsTicked = false;
            }
           
        

    }

    // Update is called once per frame
    void Update()
    {
        // The toggles are read each frame, so the first Update overwrites the flags Start set.
        SoundControlIsTicked = SoundControl.GetComponent<ToggleSound>().isTicked;
        SoundControlEffectsIsTicked = SoundControlEffects.GetComponent<ToggleSound>().isTicked;
        DropDownVal = m_MyText.text;
        // Start maps the stored text back to a row only if it is "Easy", "Medium" or "Hard".
        PlayerPrefs.SetString("difficulty", DropDownVal);

            // The flags are saved as the strings that Start compares against.
            if (SoundControlIsTicked == true)
            {
                PlayerPrefs.SetString("SoundOn", "True");
            }
            else
            {
                PlayerPrefs.SetString("SoundOn", "False");
            }
            if (SoundControlEffectsIsTicked == true)
            {
                PlayerPrefs.SetString("SoundEffectsOn", "True");
            }
            else
            {
                PlayerPrefs.SetString("SoundEffectsOn", "False");
            }
            
           
        
    }

}
