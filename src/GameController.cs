/*
 * Runs a noughts-and-crosses match between a human playing X and the computer playing O on nine
 * Text labels. In Awake each cell's GridSpace is handed this controller. A human click writes X
 * and calls EndTurn, which checks for a win or a draw, updates the tallies kept in PlayerPrefs,
 * and otherwise passes the turn. Update then waits 0.3 seconds before ComputerMove runs a
 * depth-limited minimax over the live labels, places O, and calls EndTurn again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Nine cells read as a 3x3 grid by HasWon's fixed index triples; free cells must hold exactly
    /// string.Empty for Minimax to try them.
    /// </summary>
    public Text[] buttonList;
    public GameObject PannelOfWinText;
    public TextMeshProUGUI WinText;
    public GameObject WinTextGameObject;

    public GameObject GetData;
    public GameObject RestartButton;
    public AudioSource BackgroundSound, WinSound, LoseSound;
    public TextMeshProUGUI Scores;

    /// <summary>
    /// Side to move, "X" or "O"; it starts as "X", so the human always moves first.
    /// </summary>
    private string player;
    /// <summary>
    /// Marks placed this game; nine marks with no win means a draw.
    /// </summary>
    private int goesOfEveryone;
    /// <summary>
    /// Cell chosen by whichever Minimax call last finished; ComputerMove reads it once the
    /// top-level call returns.
    /// </summary>
    private int bestmoveGlobal;

    private string DifficultyOfComputer;


    /// <summary>
    /// Time.time when EndTurn last ran through to its end, used for the computer's delay.
    /// </summary>
    private float TimeSinceGoEnd;
    /// <summary>
    /// Set once a result has been counted, so the tally and sound happen once per game even if
    /// EndTurn runs again.
    /// </summary>
    private bool hasEnded;

    private void Awake()
    {
        SetGameControllerReferenceOnButtons();
        player = "X";
        goesOfEveryone = 0;
    }

    private void Update()
    {
        // Three lines, in this order: wins, draws, losses.
        Scores.text = PlayerPrefs.GetString("Wins") + "\n" + PlayerPrefs.GetString("Draws") + "\n" + PlayerPrefs.GetString("Fails");
        
        // Re-read every frame so Minimax's depth cap follows the current difficulty.
        DifficultyOfComputer = GetData.GetComponent<RetreveDiffuculty>().ComputerDifficulty;

        print(DifficultyOfComputer == "Easy" ? "Good" :"Bad");

        // For example, if the human's turn ended at 5.0 s, the computer moves on the first frame
        // after 5.3 s.
        if (Time.time - TimeSinceGoEnd > 0.3f)
        {
            if (player == "O")
            {
                ComputerMove();
            }
        }
    }

    private void SetGameControllerReferenceOnButtons()
    {
        for (int i = 0; i < buttonList.Length; i++)
        {
            buttonList[i].GetComponentInParent<GridSpace>().SetGameControllerReference(this);
        }
    }

    public string GetPlayer()
    {
        return player;
    }

    /// <summary>
    /// Returns 'w' if the mark fills any of the eight lines, otherwise 'd' if all nine cells hold X
    /// or O, otherwise 'n'. Lines are checked first, so a last move that completes one counts as a
    /// win, not a draw.
    /// </summary>
    public char HasWon(string player)
    {
        if (buttonList[0].text == player && buttonList[1].text == player && buttonList[2].text == player)
        {
            return 'w';
        }

        if (buttonList[3].text == player && buttonList[4].text == player && buttonList[5].text == player)
        {
            return 'w';
        }

        if (buttonList[6].text == player && buttonList[7].text == player && buttonList[8].text == player)
        {
            return 'w';
        }

        if (buttonList[0].text == player && buttonList[3].text == player && buttonList[6].text == player)
        {
            return 'w';
        }

        if (buttonList[1].text == player && buttonList[4].text == player && buttonList[7].text == player)
        {
            return 'w';
        }

        if (buttonList[2].text == player && buttonList[5].text == player && buttonList[8].text == player)
        {
            return 'w';
        }

        if (buttonList[0].text == player && buttonList[4].text == player && buttonList[8].text == player)
        {
            return 'w';
        }

        if (buttonList[2].text == player && buttonList[4].text == player && buttonList[6].text == player)
        {
            return 'w';
        }

        var isBoardFull = true;

        for (var i = 0; i < 9; i++)
        {
            // Any cell that is neither X nor O, empty included, means the board still has room.
            if (buttonList[i].text != "O" && buttonList[i].text != "X")
            {
                isBoardFull = false;
            }
        }

        if (isBoardFull)
        {
            return 'd';
        }

        return 'n';
    }

    public void EndTurn()
    {
        goesOfEveryone += 1;

        // Only the side that just moved can have completed a line, so only it is checked.
        if (HasWon(player) == 'w')
        {

            // Locks every cell so no further marks can be placed.
            GameOver();
            PannelOfWinText.SetActive(true);

            RestartButton.SetActive(true);
            WinText.enabled = true;
            WinTextGameObject.SetActive(true);

            BackgroundSound.Pause();
            if (player == "X")
            {
                WinText.text = "You Win!";
                if(hasEnded == false)
                {
                    // Tallies are stored as strings, so this parses, increments and writes back;
                    // the key must already hold an integer string.
                    PlayerPrefs.SetString("Wins", ((int.Parse(PlayerPrefs.GetString("Wins")) + 1).ToString()));
                    WinSound.Play();

                    hasEnded = true;
                }
                

            }
            else
            {
                WinText.text = "Sadly, you lost";
                if (hasEnded == false)
                {
                    PlayerPrefs.SetString("Fails", ((int.Parse(PlayerPrefs.GetString("Fails")) + 1).ToString()));
                    LoseSound.Play();

                    hasEnded = true;
                }
                
            }

            // Returning here skips ChangeSides and the timestamp, so after a win the turn is not
            // passed.
            return;
            
        }

        // Nine marks and no line means the board is full.
        if (goesOfEveryone == 9)
        {
            PannelOfWinText.SetActive(true);
            RestartButton.SetActive(true);
            WinText.enabled = true;
            WinTextGameObject.SetActive(true);
            WinText.text = "It was a draw!";
            if (hasEnded == false)
            {
                PlayerPrefs.SetString("Draws", ((int.Parse(PlayerPrefs.GetString("Draws")) + 1).ToString()));

                hasEnded = true;
            }
        }

        else
        {
            ChangeSides();
        }

        TimeSinceGoEnd = Time.time;
    }

    private void ChangeSides()
    {
        player = (player == "X") ? "O" : "X";
    }

    private void GameOver()
    {
        for (int i = 0; i < buttonList.Length; i++)
        {
            buttonList[i].GetComponentInParent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// The top-level Minimax writes bestmoveGlobal after all of its recursive calls, so the cell
    /// used here is the root's choice.
    /// </summary>
    private void ComputerMove()
    {
        Minimax(player, 0);
        buttonList[bestmoveGlobal].text = "O";
        buttonList[bestmoveGlobal].GetComponentInParent<Button>().interactable = false;
        EndTurn();
    }


    /// <summary>
    /// Scores the board for the given side by trying each empty cell, recursing for the other side,
    /// then undoing. O maximises and X minimises. An O win at depth d scores 10 - d and an X win
    /// scores -10 + d, so faster wins rank higher: an O win one ply ahead scores 9, three plies
    /// ahead 7.
    /// </summary>
    private int Minimax(string player, int depth)
    {
        
        if (HasWon("O") == 'w')
        {
            return 10 - depth;
        }
        else if (HasWon("X") == 'w')
        {
           
            return -10 + depth;
        }
        else if (HasWon("O") == 'd')
        {
            // Reached only when neither side has a line, so a full board is a draw.
            return 0;
        }

        // At the depth cap the position counts as 0: Easy looks two plies ahead, Medium three,
        // Hard to the end. Any other difficulty string sets no cap.
        if (DifficultyOfComputer == "Easy" && depth == 2)
        {
            return 0;
        }
        else if (DifficultyOfComputer == "Medium" && depth == 3)
        {
            return 0;
        }
        else if (DifficultyOfComputer == "Hard" && depth == 9)
        {
            return 0;
        }


        var moves = new int[9];
        var scores = new int[9];
        var length = 0;


        for (var i = 0; i < 9; i++)
        {
            // The live labels are scratch space: a mark is written, scored, then cleared back to
            // string.Empty.
            if (buttonList[i].text == string.Empty)
            {
                buttonList[i].text = player;
                moves[length] = i;

                scores[length] = Minimax(player == "X" ? "O" : "X", depth + 1);

                length++;

                buttonList[i].text = string.Empty;


            }
        }

        int maxScore;
        int bestmove;


        if (player == "O")
        {
            
            // Child scores lie in -9..9 because their depth is at least 1, so a strict > from -10
            // always takes the first one; ties keep the lower cell.
            maxScore = -10;
            bestmove = -1;
            for (var i = 0; i < length; i++)
            {
                if (scores[i] > maxScore)
                {
                    maxScore = scores[i];
                    bestmove = moves[i];
                   
                }
                
            }
        }
        else
        {
            // Mirror of the O branch: X keeps the lowest score, starting above any reachable
            // value.
            maxScore = 10;
            bestmove = -1;
            for (int i = 0; i < length; i++)
            {
                if (scores[i] < maxScore)
                {
                    maxScore = scores[i];
                    bestmove = moves[i];

                }
            }
        }

        bestmoveGlobal = bestmove;
        return maxScore;
        
        
    }

}
