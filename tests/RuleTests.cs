/*
 * Checks the rules under the job tests with the same commands: how moves turn into stars and a
 * stored best, how finishing a level moves progress on, how a drag rounds to a cell, and where
 * blocks stop.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: scoring, unlocking, snapping and the limits of a move.</summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void StarsCountMovesAgainstTheTargetAndOnlyTheBestIsKept()
    {
        Start();
        Run("click Play", "click 1");
        // FinishLevel1(8) is A up, three pairs of down and up, then MainBox out, so 1 + 6 + 1 = 8
        // moves and one star; 6 moves give two stars and 4 give three.
        FinishLevel1(8);
        Assert.Equal(new[] { "stars", "stars_bg", "stars_bg" }, Stars);
        Assert.Equal("good", Manager.completeSpriteLable.spriteName);
        Run("click PlayAgain");
        FinishLevel1(6);
        Assert.Equal("great", Manager.completeSpriteLable.spriteName);
        // The stored value is the best star count: 2 after six moves, and it stays 3 when a later
        // eight-move finish earns only one.
        Assert.Equal(2, PlayerPrefs.GetInt("TAG_UNBLOCKCAR_LEVELMOVES_FOR0"));
        Run("click PlayAgain");
        FinishLevel1(4);
        Assert.Equal("awesome", Manager.completeSpriteLable.spriteName);
        Run("click PlayAgain");
        FinishLevel1(8);
        Assert.Equal(3, PlayerPrefs.GetInt("TAG_UNBLOCKCAR_LEVELMOVES_FOR0"));
    }

    [Fact]
    public void ProgressUnlocksTheNextButtonAndShowsMoreOnlyEarlyOn()
    {
        // Finishing level 2 with progress at 1 raises it to 2 and unlocks button 3, and replaying
        // level 1 leaves it at 2; Levels[7] is then active with its collider off.
        PlayerPrefs.SetInt("LevelCompleted", 1);
        Start();
        Run("click Play", "click 2", "drag A 0 9", "drag C 0 -13", "drag MainBox 30 0");
        Assert.Equal(2, PlayerPrefs.GetInt("LevelCompleted"));
        Assert.Contains("unlocked: 1 2 3\n", Run("click ResultBack"));
        GameObject eight = LevelManager.instance.Levels[7];
        Assert.True(eight.activeSelf);
        Assert.False(eight.GetComponent<BoxCollider>().enabled);
        Run("click 1");
        FinishLevel1(2);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelCompleted"));

        // Level 7 is finished with level 1's drags; progress reaches 7, and Levels[7] gets its
        // collider back but is hidden.
        PlayerPrefs.SetInt("LevelCompleted", 6);
        Start();
        Run("click Play", "click 7");
        FinishLevel1(2);
        Assert.Equal(7, PlayerPrefs.GetInt("LevelCompleted"));
        Assert.True(LevelManager.instance.Levels[7].GetComponent<BoxCollider>().enabled);
        Assert.False(LevelManager.instance.Levels[7].activeSelf);
    }

    [Fact]
    public void ADragSnapsToTheNearerCellBothWaysAndAShortOneIsNotCounted()
    {
        Start();
        // 3 is 0.73 of a 4.1 cell, so A goes one cell up to 14.35 and back; 1.5 is 0.37 of a cell,
        // leaves A in place and adds no move.
        Run("click Play", "click 1", "drag A 0 3");
        Assert.Equal(14.35f, At("A").y, 3);
        Run("drag A 0 -3");
        Assert.Equal(10.25f, At("A").y, 3);
        Run("drag A 0 1.5");
        Assert.Equal(10.25f, At("A").y, 3);
        Assert.Equal("Move-2", Moves);
        Run("drag A 0 -5");
        Assert.Equal(6.15f, At("A").y, 3);
        Assert.Equal("Move-3", Moves);
    }

    [Fact]
    public void ABlockStopsAtItsNeighbourAndAtTheWalls()
    {
        Start();
        // MainBox stops at 6.15 by A and at 2.05 at the left wall, and A stops at 18.45 and 2.05;
        // none of this brings MainBox to the exit.
        Run("click Play", "click 1", "drag MainBox 30 0");
        Assert.Equal(6.15f, At("MainBox").x, 3);
        Run("drag MainBox -30 0", "drag A 0 30");
        Assert.Equal(2.05f, At("MainBox").x, 3);
        Assert.Equal(18.45f, At("A").y, 3);
        Run("drag A 0 -30");
        Assert.Equal(2.05f, At("A").y, 3);
        Assert.False(Manager.levelCompleteScreen.activeSelf);
    }
}
