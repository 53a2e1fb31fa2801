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
    static T Find<T>(string name) => Engine.Objects.First(o => o.name == name).GetComponent<T>();
    static GameController Game => Find<GameController>("GameController");
    static string Board => string.Concat(Game.buttonList.Select(t => t.text == "" ? "." : t.text));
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
        Host.Run(2);
    }

    static void Play(string moves)
    {
        foreach (var move in moves)
        {
            Host.Command(move.ToString());
            Host.Run(30);
        }
    }

    [Theory]
    [InlineData("easy", "0463", "You Win!", "1\n0\n0")]
    public void EndOfGameShowsTheResultLocksTheBoardAndCountsItOnce(string difficulty, string moves, string result, string scores)
    {
        StartGame(difficulty);
        Play(moves);
        Host.Run(60);
        Assert.Equal(result, Game.WinText.text);
        Assert.True(Game.PannelOfWinText.activeSelf && Game.WinTextGameObject.activeSelf && Game.WinText.enabled && Game.RestartButton.activeSelf);
        Assert.All(Game.buttonList, text => Assert.False(text.GetComponent<Button>().interactable));
        Assert.Equal(scores, Game.Scores.text);
    }
}
