/*
 * Plays local Ludo matches through test helpers. The first test chooses names in the menu and
 * plays turns until Ludo.PlayTurn returns false, then checks the end screen. MatchEndTests skip to
 * the finish: FinishAllButOne leaves a colour one roll of 1 from done, and Roll(1) completes it.
 * They then check placings, skipping of finished colours, Replay, the exit dialog and the Menu
 * button. Placings are read from LM_Global fields that the game fills as colours finish.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalMatchTests
{
    [Fact]
    public void TwoPlayersChosenByNamePlayToTheEndScreen()
    {
        TestGame.Fresh();
        TestGame.ToStartMenu();
        TestGame.Click("Canvas/Menu/Local Multiplayer");
        TestGame.Type("Canvas/Two Players/Red-Yellow Selection/Red Name", "Ann");
        TestGame.Type("Canvas/Two Players/Red-Yellow Selection/Yellow Name", "Bob");
        // Choosing the Red-Yellow row seats only those two colours, so no Blue pieces are placed.
        TestGame.Click("Canvas/Two Players/Red-Yellow Selection");
        TestGame.Click("Canvas/Play");
        Host.Frame();
        Assert.Equal("Local_Multiplayer", Host.ActiveScene);
        Assert.Equal("Red", Ludo.Turn);
        Assert.Null(GameObject.Find("Canvas/Board/Blue Piece 1"));

        int turns = 0;
        // The cap stops a match that never ends from hanging the test; the game-over assert below
        // then fails instead.
        while (Ludo.PlayTurn() && turns < 2000)
            turns++;
        Host.RunSeconds(1);

        Assert.True(LM_Global.isGameOver);
        // Ann typed the Red name, so four red pieces home means Ann won; otherwise Bob did.
        string winner = LM_Global.totalRedInEnd == 4 ? "Ann" : "Bob";
        Assert.Equal(winner, TestGame.Find("Canvas/Game Complete/Winner 1/Name").GetComponent<Text>().text);
        Assert.Equal(winner == "Ann" ? "Bob" : "Ann", TestGame.Find("Canvas/Game Complete/Winner 2/Name").GetComponent<Text>().text);
        Assert.Equal("winner", TestGame.Find("Canvas/Game Complete/Winner 1/End Image").GetComponent<Image>().sprite.name);
        Assert.Equal("lose", TestGame.Find("Canvas/Game Complete/Winner 2/End Image").GetComponent<Image>().sprite.name);
        Assert.Null(GameObject.Find("Canvas/Game Complete/Winner 3"));
        Assert.Equal(Vector3.one, TestGame.Find("Canvas/Game Complete").transform.localScale);
    }
}

public class MatchEndTests
{
    [Fact]
    public void InFourPlayersAFinishedColourTakesFirstPlaceAndIsSkippedAfterwards()
    {
        Ludo.StartLocal(4);
        // In a four-player game, Blue finishing takes first place under the default name Player 1,
        // but three colours remain, so the game goes on.
        Ludo.FinishAllButOne("Blue");
        Ludo.Roll(1);
        Host.RunSeconds(1);
        Assert.Equal("Player 1", LM_Global.winner1Name);
        Assert.False(LM_Global.isGameOver);
        Assert.Equal("Red", Ludo.Turn);
        // Three rolls of 2 go to Red, Green and Yellow, whose pieces are still in the yard; the
        // turn then comes back to Red, passing over the finished Blue.
        Ludo.Roll(2);
        Ludo.Roll(2);
        Ludo.Roll(2);
        Assert.Equal("Red", Ludo.Turn);
    }

    [Fact]
    public void EndScreenReplaysMenusAndTheExitDialogLeaves()
    {
        Ludo.StartLocal(2);
        Ludo.FinishAllButOne("Blue");
        Ludo.Roll(1);
        Host.RunSeconds(1);
        Assert.True(LM_Global.isGameOver);
        // The four finished Blue pieces sit at four different x positions instead of one stack.
        Assert.Equal(4, Enumerable.Range(1, 4).Select(n => Ludo.Piece("Blue", n).transform.localPosition.x).Distinct().Count());
        Assert.Equal("Player 2", TestGame.Find("Canvas/Game Complete/Winner 2/Name").GetComponent<UnityEngine.UI.Text>().text);
        // In a two-player game the loser, Green, is second, under the default name Player 2 and
        // with the green sprite.
        Assert.Equal("Green Piece", LM_Global.winner2Sprite.name);

        // Replay reloads the scene: the game is no longer over, pieces are back in the yard (id 0)
        // and Blue moves first again.
        TestGame.Click("Canvas/Game Complete/Replay");
        Assert.Equal("Local_Multiplayer", Host.ActiveScene);
        Assert.False(LM_Global.isGameOver);
        Assert.Equal(0, Ludo.Piece("Blue", 1).currentlyPlacedID);
        Assert.Equal("Blue", Ludo.Turn);

        TestGame.Click("Canvas/Exit");
        Host.RunSeconds(1);
        // The exit dialog scales up to one after a second; NO scales it back to zero, and YES
        // leaves for the Start scene.
        Assert.Equal(Vector3.one, TestGame.Find("Canvas/Exit Dialog").transform.localScale);
        TestGame.Click("Canvas/Exit Dialog/NO");
        Host.RunSeconds(1);
        Assert.Equal(Vector3.zero, TestGame.Find("Canvas/Exit Dialog").transform.localScale);
        TestGame.Click("Canvas/Exit Dialog/YES");
        Assert.Equal("Start", Host.ActiveScene);

        Ludo.StartLocal(2);
        Ludo.FinishAllButOne("Blue");
        Ludo.Roll(1);
        Host.RunSeconds(1);
        TestGame.Click("Canvas/Game Complete/Menu");
        Assert.Equal("Start", Host.ActiveScene);
    }
}
