/*
 * Smoke tests over the game's scenes. For each listed scene, the first test collects every active,
 * interactable Button under Canvas. It then reloads the scene before each click, so one button's
 * panel or scene change can't hide the next button. The second test reads the start menu as text
 * through Program.Show and clicks through Program.Command.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ExampleTests
{
    /// <summary>
    /// Depth-first walk. An inactive object ends its whole branch, because the check is activeSelf
    /// before any child is visited. Paths are joined from names: a Share child of Menu under Canvas
    /// gives "Canvas/Menu/Share".
    /// </summary>
    static IEnumerable<string> ButtonPaths(Transform t, string path)
    {
        if (!t.gameObject.activeSelf)
            yield break;
        if (t.GetComponent<Button>() != null && t.GetComponent<Button>().interactable)
            yield return path;
        for (int i = 0; i < t.childCount; i++)
            foreach (string p in ButtonPaths(t.GetChild(i), path + "/" + t.GetChild(i).name))
                yield return p;
    }

    [Theory]
    [InlineData("Start")]
    [InlineData("LM_Choose_Players")]
    [InlineData("Local_Multiplayer")]
    [InlineData("Start_Snake_Ladder")]
    [InlineData("SL_LM_Choose_Players")]
    public void EveryButtonShownInAFreshSceneCanBeClicked(string scene)
    {
        TestGame.Fresh();
        TestGame.ToStartMenu();
        Host.LoadNow(scene);
        TestGame.Settle();
        List<string> buttons = ButtonPaths(TestGame.Find("Canvas").transform, "Canvas").ToList();
        Assert.NotEmpty(buttons);
        foreach (string button in buttons)
        {
            Host.LoadNow(scene);
            TestGame.Settle();
            Assert.StartsWith("clicked", TestGame.Click(button));
            // Gives whatever the click started time to run before the scene is loaded again.
            Host.RunSeconds(1.5f);
        }
    }

    [Fact]
    public void TheExampleShowsTheStartMenu()
    {
        TestGame.Fresh();
        TestGame.ToStartMenu();
        string shown = Program.Show("Canvas/Menu");
        Assert.Contains("Local Multiplayer", shown);
        Assert.Equal("clicked Canvas/Menu/Share", Program.Command("click Canvas/Menu/Share", Host.RunFrames));
    }
}
