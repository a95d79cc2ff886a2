using System.Linq;
using UnityEngine;
using Xunit;

public class ComputerGameTests
{
    [Fact]
    public void TwoPlayersFromTheMenuPlayToTheEndWithTheComputerMovingByItself()
    {
        TestGame.Fresh();
        TestGame.ToStartMenu();
        UnityEngine.Random.InitState(2);    // with these rolls the user wins
        TestGame.Click("Canvas/Menu/Vs Computer");
        TestGame.Click("Canvas/VC Panel/Play");
        TestGame.Click("Canvas/VC Panel/Choose Color/Green");
        TestGame.Click("Canvas/VC Panel/Play");
        Assert.Equal("Local_Multiplayer", Host.ActiveScene);
        Assert.NotNull(GameObject.Find("Canvas/2 Player Computer Turn"));

        Ludo.PlayAgainstComputerToTheEnd("Green");

        Assert.True(LM_Global.isGameOver);
        Assert.Equal((4, "You", "Computer Blue"), (LM_Global.totalGreenInEnd, LM_Global.winner1Name, LM_Global.winner2Name));
        Assert.Equal((1, 1), (GarvovoPrefs.GetInt("LudoVSComputer"), GarvovoPrefs.GetInt("LudoConsecutiveWinsComputer")));
        string printed = TestGame.Printed();
        Assert.Contains("rule", printed);
        Assert.Contains("Game services: score 1 to ludo_vs_computer", printed);
        Assert.Contains("Game services: achievement achievement_1st_win_with_computer 100%", printed);
    }

    [Fact]
    public void FourPlayersPlayToTheEndWithOnlyTheUserClicking()
    {
        Ludo.StartComputer(4, "Red");
        Ludo.PlayAgainstComputerToTheEnd("Red");
        Assert.True(LM_Global.isGameOver);
        Assert.Equal(4, LM_Global.totalWinners);
        string[] names = { LM_Global.winner1Name, LM_Global.winner2Name, LM_Global.winner3Name, LM_Global.winner4Name };
        Assert.Equal(new[] { "Computer Blue", "Computer Green", "Computer Yellow", "You" }, names.OrderBy(n => n));
        Assert.Equal("Computer Green", names[0]);
        Assert.Equal((0, 0), (GarvovoPrefs.GetInt("LudoVSComputer"), GarvovoPrefs.GetInt("LudoConsecutiveWinsComputer", -1)));
    }
}

public class AIRuleTests
{
    /// <summary>
    /// The computer plays Green (start 27, column 65-70, star 35) against the user's Blue. Piece 1
    /// and piece 2 of Green can both move (3 and 4 are at the end); the rule named decides which one the computer clicks.
    /// </summary>
    [Theory]
    [InlineData("one", 20, 46, 40, 14, 17, 2, 1)]    // a far-come piece with a Blue piece three behind flees
    [InlineData("two", 67, 53, 30, 4, 10, 3, 1)]     // lands exactly on the last square
    [InlineData("three", 30, 4, 40, 14, 33, 3, 1)]   // kills the Blue piece on 33
    [InlineData("four", 22, 48, 40, 14, 10, 4, 1)]   // enters the home column
    [InlineData("five", 31, 5, 40, 14, 10, 4, 1)]    // lands on Green's own star, 35
    [InlineData("six", 5, 31, 40, 14, 2, 2, 1)]      // flees a Blue piece behind it
    [InlineData("nine", 35, 8, 42, 15, 32, 2, 2)]    // piece 1 on Green's star is safe from the Blue piece behind it, so rule six leaves it
    [InlineData("seven", 0, 0, 40, 14, 10, 6, 1)]    // leaves the yard on a six
    [InlineData("nine", 40, 14, 50, 24, 41, 2, 2)]   // piece 1 would stop just ahead of Blue, so piece 2 goes
    public void TheFirstRuleThatMatchesDecidesTheMove(string rule, int square1, int moved1, int square2, int moved2, int blueSquare, int roll, int expectedMover)
    {
        Ludo.StartComputer(2, "Blue");
        Ludo.Roll(1);
        Assert.Equal("Green", Ludo.Turn);
        if (square1 > 0)
            Ludo.Place("Green", 1, square1, moved1);
        Ludo.Place("Green", 2, square2, moved2);
        Ludo.Place("Blue", 1, blueSquare);
        Ludo.Place("Green", 3, 70, 57);
        Ludo.Place("Green", 4, 70, 57);
        int[] before = { square1, square2 };
        TestGame.Printed();

        GlobalUtility.Instance.cheatedDiceValue = roll;
        Host.RunSeconds(3.5f);

        Assert.Contains("rule " + rule + " moved it.", TestGame.Printed());
        Assert.NotEqual(before[expectedMover - 1], Ludo.Piece("Green", expectedMover).currentlyPlacedID);
        Assert.Equal(before[2 - expectedMover], Ludo.Piece("Green", 3 - expectedMover).currentlyPlacedID);
    }

    [Fact]
    public void AFarComePieceOnTheGreenStarIsSafeForRuleOne()
    {
        Ludo.StartComputer(2, "Red");
        Ludo.Roll(1);
        Assert.Equal("Yellow", Ludo.Turn);
        Ludo.Place("Yellow", 1, LM_Global.greenStar, 47);
        Ludo.Place("Yellow", 2, 45, 5);
        Ludo.Place("Red", 1, 32);
        Ludo.Place("Yellow", 3, 76, 57);
        Ludo.Place("Yellow", 4, 76, 57);
        TestGame.Printed();

        GlobalUtility.Instance.cheatedDiceValue = 2;
        Host.RunSeconds(3.5f);

        Assert.Contains("rule nine moved it.", TestGame.Printed());
        Assert.Equal((35, 47), (Ludo.Piece("Yellow", 1).currentlyPlacedID, Ludo.Piece("Yellow", 2).currentlyPlacedID));
    }

    [Fact]
    public void ComputerAIMovesAThreatenedFarComePieceWhenCalledWithTheMovablePieces()
    {
        Ludo.StartLocal(2);
        Ludo.Place("Blue", 1, 44, 44);
        Ludo.Place("Blue", 2, 20, 20);
        Ludo.Place("Green", 1, 41);
        Ludo.Roll(2);
        Dice dice = TestGame.Find("Canvas/Turn/Blue Turn").GetComponent<Dice>();
        TestGame.Printed();

        LM_Global.GetGameController().GetComponent<ComputerAI>().GetAndMoveComputerPieceAccordingToAIRules(dice.currentColorPieces.Where(p => p.canMove).ToList());
        Host.RunSeconds(1);

        Assert.Contains("moved smartly.", TestGame.Printed());
        Assert.Equal(46, Ludo.Piece("Blue", 1).currentlyPlacedID);
        Assert.Equal(20, Ludo.Piece("Blue", 2).currentlyPlacedID);
    }
}
