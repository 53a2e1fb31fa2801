/*
 * Drives the game through Host as the console program does: each xUnit test loads a scene, runs
 * frames and clicks commands. It then checks scene state, saved settings, sounds and board text.
 * Frames stand for time at 60 per second, so 30 frames is half a second. ToMenu runs the splash
 * into the menu, StartGame then picks a difficulty and presses play, and Play clicks cells in
 * order with half a second between them. The engine, PlayerPrefs and Screen are static, so
 * whatever one test leaves set stays for the next.
 */
using System.Linq;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Find sees only active objects, so looking up a hidden one, such as Restart before a game
    /// ends, fails with a null reference.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static GameController Game => Find<GameController>("GameController");
    /// <summary>
    /// Gives nine characters row by row, with dots for empty cells: "X...O...." has X top-left and
    /// O in the centre.
    /// </summary>
    static string Board => string.Concat(Game.buttonList.Select(t => t.text == "" ? "." : t.text));
    /// <summary>
    /// A key never set reads as "", leaving an empty item between the spaces.
    /// </summary>
    static string Saved(params string[] keys) => string.Join(" ", keys.Select(PlayerPrefs.GetString));

    static void ToMenu()
    {
        Host.Load("Splash");
        Host.Run(110);
    }

    static void StartGame(string difficulty)
    {
        ToMenu();
        Host.Command(difficulty);
        Host.Command("play");
        // During the first frame the play click's request loads the game scene. The second frame
        // runs Awake and Start on the new objects.
        Host.Run(2);
    }

    static void Play(string moves)
    {
        foreach (var move in moves)
        {
            Host.Command(move.ToString());
            // Half a second between moves gives the computer time to answer, which the turn test
            // shows takes more than 15 frames.
            Host.Run(30);
        }
    }

    [Fact]
    public void SplashResetsTheSettingsPulsesTheLogoAndOpensTheMenuWhenLoaded()
    {
        // Values left from before, which the splash must overwrite.
        PlayerPrefs.SetString("Wins", "4");
        PlayerPrefs.SetString("SoundOn", "False");
        Host.Load("Splash");
        Host.Run(1);
        Assert.Equal("0 0 0 0 True True", Saved("Wins", "Draws", "Fails", "difficulty", "SoundOn", "SoundEffectsOn"));
        var logo = Find<RectTransform>("Byjames");
        var scales = Enumerable.Range(0, 10).Select(_ => { Host.Run(1); return logo.localScale.y; }).ToList();
        // The y scale stays within 0.05 of 300 yet changes on most frames: more than five distinct
        // values in ten.
        Assert.All(scales, scale => Assert.InRange(scale, 299.95f, 300.05f));
        Assert.True(scales.Distinct().Count() > 5);
        // After 91 frames the splash is still showing. By 111 the menu has loaded.
        Host.Run(80);
        Assert.Equal("Splash", Engine.Scene);
        Host.Run(20);
        Assert.Equal("Menu", Engine.Scene);
    }

    [Fact]
    public void MenuRestoresTheSavedDifficultyAndSavesTheSettingsEveryFrame()
    {
        PlayerPrefs.SetString("difficulty", "Hard");
        Host.Load("Menu");
        Host.Run(1);
        var dropdown = Find<Dropdown>("Difficulty");
        // The saved label "Hard" maps back to row 2.
        Assert.Equal((2, "Hard"), (dropdown.value, dropdown.captionText.text));
        Host.Command("medium");
        Host.Click("music");
        Host.Run(1);
        // One frame after the clicks the settings are already saved: difficulty Medium, music off,
        // effects still on.
        Assert.Equal("Medium False True", Saved("difficulty", "SoundOn", "SoundEffectsOn"));
        Host.Click("effects");
        Host.Run(1);
        Assert.Equal("False", PlayerPrefs.GetString("SoundEffectsOn"));
    }

    [Fact]
    public void SoundToggleHidesTheTickAndStopsTheMusicThenShowsAndPlaysItAgain()
    {
        Host.Load("Menu");
        var tick = Find<ToggleSound>("music").Tick;
        var music = Find<AudioSource>("Music");
        Host.Click("music");
        Host.Run(1);
        Assert.False(tick.activeSelf || music.isPlaying);
        Host.Click("music");
        Host.Run(1);
        Assert.True(tick.activeSelf && music.isPlaying);
    }

    [Fact]
    public void PlayOpensTheGameRestartANewBoardKeepingTheTalliesAndMenuTheMenu()
    {
        StartGame("easy");
        Assert.Equal("Game", Engine.Scene);
        // On easy, X takes 0, 4, 6 and 3 and completes the left column. After the restart the
        // tally stays 1, 0, 0.
        Play("0463");
        Host.Click("restart");
        Host.Run(2);
        Assert.Equal(".........", Board);
        Assert.Equal("1\n0\n0", Game.Scores.text);
        Host.Click("menu");
        Host.Run(1);
        Assert.Equal("Menu", Engine.Scene);
    }

    [Fact]
    public void SavedFalseMutesTheMusicAndEffectsAndACellClickPlaysNoSound()
    {
        ToMenu();
        Host.Click("music");
        Host.Click("effects");
        Host.Command("play");
        Host.Run(2);
        var music = Find<AudioSource>("Camera");
        var click = Find<AudioSource>("Click");
        Assert.True(music.mute && click.mute);
        // Checked straight after the click with no frame run, so a sound started by the handler
        // would already show as playing.
        Host.Click("4");
        Assert.False(click.isPlaying);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void CellClickMarksXLocksTheCellAndPausesTheMusicWhileTheClickSoundPlays()
    {
        StartGame("easy");
        var music = Find<AudioSource>("Camera");
        var click = Find<AudioSource>("Click");
        Host.Click("4");
        // No frame runs between the click and these checks, so the X and the lock come from the
        // click handler itself.
        Assert.Equal("X", Game.buttonList[4].text);
        Assert.False(Find<Button>("Cell 4").interactable);
        Host.Run(20);
        // At 20 frames, a third of a second, the 0.5 s click clip is still playing while the music
        // is paused. By 40 frames the clip has ended and the music is playing again.
        Assert.True(click.isPlaying && !music.isPlaying);
        Host.Run(20);
        Assert.True(!click.isPlaying && music.isPlaying);
    }

    [Fact]
    public void ComputerIgnoresClicksOnItsTurnAndAnswersAfterThreeTenthsOfASecondInALockedCell()
    {
        StartGame("hard");
        Host.Click("0");
        // This click comes during the computer's turn and is dropped, so cell 8 stays empty and
        // interactable.
        Host.Click("8");
        Host.Run(15);
        Assert.Equal("X........", Board);
        // There is no answer after 15 frames (0.25 s), but by 25 frames (about 0.42 s) O holds the
        // centre.
        Host.Run(10);
        Assert.Equal("X...O....", Board);
        Assert.False(Find<Button>("Cell 4").interactable);
        Assert.True(Find<Button>("Cell 8").interactable);
    }

    [Theory]
    [InlineData("easy", "0463", "You Win!", "1\n0\n0")]
    [InlineData("hard", "086", "Sadly, you lost", "0\n0\n1")]
    [InlineData("hard", "42378", "It was a draw!", "0\n1\n0")]
    public void EndOfGameShowsTheResultLocksTheBoardAndCountsItOnce(string difficulty, string moves, string result, string scores)
    {
        // Each row gives the difficulty, the cells X clicks in order, the expected result text and
        // the expected tally lines.
        StartGame(difficulty);
        Play(moves);
        Host.Run(60);
        Assert.Equal(result, Game.WinText.text);
        Assert.True(Game.PannelOfWinText.activeSelf && Game.WinTextGameObject.activeSelf && Game.WinText.enabled && Game.RestartButton.activeSelf);
        Assert.All(Game.buttonList, text => Assert.False(text.GetComponent<Button>().interactable));
        Assert.Equal(scores, Game.Scores.text);
        Assert.Equal(result == "It was a draw!", Find<AudioSource>("Camera").isPlaying);
    }

    [Theory]
    [InlineData("easy", "0", "XO.......")]
    [InlineData("hard", "0", "X...O....")]
    [InlineData("easy", "032", "XOXXO.O..")]
    [InlineData("medium", "032", "XOXX..OO.")]
    [InlineData("easy", "0328", "XOXXO.OOX")]
    public void ComputerChoosesAsItsDepthGivesAndTakesAWinOverABlock(string difficulty, string moves, string board)
    {
        // On easy, 0 is answered at cell 1 and hard takes the centre. In the last row X holds 0,
        // 2, 3 and 8 and threatens cell 5, yet O takes 7 and completes the middle column 1, 4, 7
        // rather than block.
        StartGame(difficulty);
        Play(moves);
        Assert.Equal(board, Board);
    }

    [Theory]
    [InlineData("XXX......", 'w')]
    [InlineData("...XXX...", 'w')]
    [InlineData("......XXX", 'w')]
    [InlineData("X..X..X..", 'w')]
    [InlineData(".X..X..X.", 'w')]
    [InlineData("..X..X..X", 'w')]
    [InlineData("X...X...X", 'w')]
    [InlineData("..X.X.X..", 'w')]
    [InlineData("XOXXOOOXX", 'd')]
    [InlineData("XOXXOOOX.", 'n')]
    public void HasWonFindsEachLineADrawAndAnOpenBoard(string board, char expected)
    {
        Host.Load("Game");
        Host.Run(1);
        // Writes the board straight into the labels without clicks, then asks HasWon about X: 'w'
        // for a line, 'd' for a full board with none, 'n' while a cell is open.
        for (var i = 0; i < 9; i++) Game.buttonList[i].text = board[i] == '.' ? "" : board[i].ToString();
        Assert.Equal(expected, Game.HasWon("X"));
    }

    [Fact]
    public void ClickSoundPlaysWhileTheMouseIsHeld()
    {
        Host.Load("Menu");
        Host.Run(1);
        var play = GameObject.Find("Play");
        // The message goes by SendMessage rather than Click, so the sound is tested apart from any
        // handler.
        play.SendMessage("OnMouseDown");
        Assert.True(play.GetComponent<AudioSource>().isPlaying);
        play.SendMessage("OnMouseUp");
        Assert.False(play.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void BoardScalesToTheSmallerOfTheWidthAndTheHeightLessPaddings()
    {
        Host.Load("Game");
        Host.Run(1);
        // At 800 by 600 the scale is 470, which is 130 under the height. With the width cut to 300
        // it becomes 300.
        Assert.Equal(470, Find<RectTransform>("Board").localScale.x);
        Screen.width = 300;
        Host.Run(1);
        // Screen is reset before the assert because it is static and shared with later tests.
        Screen.width = 800;
        Assert.Equal(300, Find<RectTransform>("Board").localScale.y);
    }

    [Fact]
    public void Benchmark03SpawnsYellowTextMeshProLabelsOrTextMeshLabelsDrawnWithTheFont()
    {
        Host.Load("Benchmark03");
        Host.Run(1);
        var labels = Engine.Objects.Select(o => o.GetComponent<TextMeshPro>()).Where(t => t != null).ToList();
        Assert.Equal(12, labels.Count);
        Assert.All(labels, t => Assert.Equal(("@", 96f, TextAlignmentOptions.Center, 255, 255, 0), (t.text, t.fontSize, t.alignment, (int)t.color.r, (int)t.color.g, (int)t.color.b)));
        // Reloading clears the objects. SpawnType is set before the first frame, so Awake and
        // Start already see it.
        Host.Load("Benchmark03");
        var benchmark = Find<Benchmark03>("Benchmark03");
        benchmark.SpawnType = 1;
        Host.Run(1);
        var meshes = Engine.Objects.Select(o => o.GetComponent<TextMesh>()).Where(t => t != null).ToList();
        Assert.Equal(12, meshes.Count);
        // Each TextMesh's Renderer must share the exact Material object of the font given in the
        // scene.
        Assert.All(meshes, m => Assert.True(m.text == "@" && m.GetComponent<Renderer>().sharedMaterial == benchmark.TheFont.material));
    }
}
