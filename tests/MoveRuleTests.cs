/*
 * Checks Ludo movement rules on a local board built by test helpers. Ludo.Place puts a piece on a
 * square id, Ludo.Roll feeds a die value, Ludo.Move chooses a piece, and Ludo.Turn names the
 * colour to move. In these tests, a yard piece has id 0, the common track runs 1 to 52 and wraps,
 * and Blue's own column ends at 58.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MoveRuleTests
{
    [Fact]
    public void LeavingTheYardTakesASixOntoTheStartingPointAndTheSixGivesAnotherTurn()
    {
        Ludo.StartLocal(2);
        Assert.Equal("Blue", Ludo.Turn);
        // All Blue pieces are in the yard and 5 can't take one out, so no piece may move and the
        // turn passes.
        Ludo.Roll(5);
        Assert.DoesNotContain(Enumerable.Range(1, 4), n => Ludo.Piece("Blue", n).canMove);
        Assert.Equal("Green", Ludo.Turn);

        Ludo.Roll(6);
        // A 6 targets Green's starting point, square 27. The move counts as 1 step, and the six
        // keeps the turn with Green.
        Assert.Equal(27, Ludo.Piece("Green", 1).nextID);
        Ludo.Move("Green", 1);
        Assert.Equal(LM_Global.greenStartingPoint, Ludo.Piece("Green", 1).currentlyPlacedID);
        Assert.Equal(1, Ludo.Piece("Green", 1).totalMoved);
        Assert.Equal(LM_Global.FindBlankPlaceGameObjectByID(27).transform.localPosition, Ludo.Piece("Green", 1).transform.localPosition);
        Assert.Equal("Green", Ludo.Turn);
    }

    [Fact]
    public void ADiceControlledToTheBlockedValueRollsItInsteadOfRollingForever()
    {
        Ludo.StartLocal(2);
        Dice dice = TestGame.Find("Canvas/Turn/Blue Turn").GetComponent<Dice>();
        dice.isControlledLocally = true;
        dice.controlledValue = Dice.Values.THREE;
        GlobalUtility.Instance.blockedDiceValue = 3;
        // Rolls on another task with a 10 s limit, so a roll that never settles fails instead of
        // hanging the run.
        Assert.True(System.Threading.Tasks.Task.Run(() => Ludo.Roll()).Wait(10000));
        Assert.Equal(3, LM_Global.currentValuesToAdd);
    }

    [Fact]
    public void MovesWrapAfterFiftyTwoAndTurnIntoTheColoursOwnColumn()
    {
        Ludo.StartLocal(4);
        Ludo.Place("Blue", 1, 49);
        Ludo.Roll(4);
        Host.RunSeconds(1);
        // Blue on 49 rolling 4 ends on 54, already inside its own column instead of going on round
        // the track.
        Assert.Equal(54, Ludo.Piece("Blue", 1).currentlyPlacedID);

        Assert.Equal("Red", Ludo.Turn);
        Ludo.Place("Red", 1, 50);
        Ludo.Roll(4);
        Host.RunSeconds(1);
        // Red on 50 rolling 4 steps through 51 and 52, wraps to 1 and stops on 2.
        Assert.Equal(2, Ludo.Piece("Red", 1).currentlyPlacedID);
        Assert.Equal(14, Ludo.Piece("Red", 1).totalMoved);
    }

    [Fact]
    public void APieceNeverMovesPastTheLastSquareAndReachingItGivesAnotherTurn()
    {
        Ludo.StartLocal(4);
        Ludo.Place("Blue", 1, 56);
        Ludo.Roll(3);
        // From 56, a 3 would pass the last square, 58, so the piece can't move and the turn passes
        // on.
        Assert.False(Ludo.Piece("Blue", 1).canMove);
        Assert.Equal("Red", Ludo.Turn);

        Host.RunSeconds(0.5f);
        // Red, Green and Yellow have only yard pieces, so each 1 passes the turn, which comes back
        // to Blue.
        Ludo.Roll(1);
        Ludo.Roll(1);
        Ludo.Roll(1);
        Assert.Equal("Blue", Ludo.Turn);
        TestGame.Printed();
        // 56 plus 2 lands exactly on 58: one Blue piece is home, and reaching it gives Blue
        // another turn.
        Ludo.Roll(2);
        Host.RunSeconds(1);
        Assert.Equal(58, Ludo.Piece("Blue", 1).currentlyPlacedID);
        Assert.Equal(1, LM_Global.totalBlueInEnd);
        Assert.Contains("Sound: reached home", TestGame.Printed());
        Assert.Equal("Blue", Ludo.Turn);
    }

    [Fact]
    public void LandingOnAnOpponentSendsItHomeExceptOnASafeSquare()
    {
        Ludo.StartLocal(2);
        // Yard positions are kept to check that killed pieces go back to them.
        Vector3 yard1 = Ludo.Piece("Green", 1).transform.localPosition, yard2 = Ludo.Piece("Green", 2).transform.localPosition;
        Ludo.Place("Blue", 1, 20);
        Ludo.Place("Green", 1, 23);
        Ludo.Place("Green", 2, 25);
        Ludo.Place("Green", 3, 27);
        TestGame.Printed();

        // Blue on 20 rolling 3 lands on Green's piece on 23. That piece goes home with its count
        // reset, and the kill gives Blue another turn.
        Ludo.Roll(3);
        TestGame.WaitFor(() => Ludo.Piece("Green", 1).currentlyPlacedID == 0);
        Assert.Equal(0, Ludo.Piece("Green", 1).totalMoved);
        Assert.Contains("Sound: go back to home after killed", TestGame.Printed());
        Assert.Equal("Blue", Ludo.Turn);

        // A second kill while the first killed piece still runs home.
        Ludo.Roll(2);
        // 23 plus 2 lands on Green's piece on 25; after 3 s both killed pieces sit in their own
        // yard spots at normal scale.
        Host.RunSeconds(3);
        Assert.Equal((25, 0), (Ludo.Piece("Blue", 1).currentlyPlacedID, Ludo.Piece("Green", 2).currentlyPlacedID));
        Assert.Equal((yard1, Vector3.one), (Ludo.Piece("Green", 1).transform.localPosition, Ludo.Piece("Green", 1).transform.localScale));
        Assert.Equal(yard2, Ludo.Piece("Green", 2).transform.localPosition);

        TestGame.Printed();
        // 25 plus 2 reaches 27, Green's starting point, a safe square: nothing is sent home and
        // the turn passes to Green.
        Ludo.Roll(2);
        Host.RunSeconds(1);
        Assert.Equal(27, Ludo.Piece("Blue", 1).currentlyPlacedID);
        Assert.Equal(27, Ludo.Piece("Green", 3).currentlyPlacedID);
        Assert.Contains("Sound: landed on safe place", TestGame.Printed());
        Assert.Equal("Green", Ludo.Turn);

        // Two pieces on one square sit side by side, smaller.
        Vector3 first = Ludo.Piece("Blue", 1).transform.localPosition, second = Ludo.Piece("Green", 3).transform.localPosition;
        Assert.NotEqual(first.x, second.x);
        // Pieces sharing a square shrink to 0.6 scale.
        Assert.Equal(0.6f, Ludo.Piece("Green", 3).transform.localScale.x, 3);
    }
}
