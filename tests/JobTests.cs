/*
 * Drives the whole game through typed commands and checks what it prints or what GameManager holds
 * afterwards. Each test calls Start to build a fresh Game and passes commands such as click, drag,
 * mouse and wait to Run. PlayerPrefs set before Start are what that game reads, and a later Start
 * in the same test reads what earlier commands saved. FinishLevel1 reaches the result screen in a
 * chosen number of moves.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, typed into the start as a player would.</summary>
public class JobTests : SceneTest
{
    [Fact]
    public void StartAppliesTheSavedSoundAndProgress()
    {
        // Sound off is stored as 0, and two levels are marked completed; the unlocked list runs
        // one past LevelCompleted, so 2 gives levels 1, 2 and 3.
        PlayerPrefs.SetInt("TAG_UNBLOCK_SOUNDFX", 0);
        PlayerPrefs.SetInt("LevelCompleted", 2);
        Start();
        string shown = Run("wait 0");
        Assert.Contains("screens: Start\n", shown);
        Assert.Contains("sprites: ButtonGraphic=sound_off-ipad", shown);
        Assert.Contains("unlocked: 1 2 3\n", shown);
        Assert.Contains("music: menu, muted", shown);
    }

    [Fact]
    public void MenusSwitchScreensAndTheHelpAnimation()
    {
        Start();
        Assert.Contains("music: level select, playing", Run("click Play"));
        Assert.True(Manager.selectLevelScreenRef.activeSelf);
        Assert.Contains("music: menu, playing", Run("click Home"));
        // The help animation begins on frame 1 of anim1, and after wait 25 it is on frame 6 of
        // anim2.
        Assert.Contains("sprites: InstructionSprite=anim1/1", Run("click Help"));
        Assert.Contains("sprites: InstructionSprite=anim2/6", Run("wait 25"));
        // After going Home and waiting 30 more, the instruction sprite still holds frame 6.
        Assert.Contains("screens: Start\n", Run("click Home", "wait 30"));
        Assert.Equal("6", Manager.instructionAnimSprite.spriteName);
    }

    [Fact]
    public void SoundToggleIsKeptForTheNextStart()
    {
        Start();
        Assert.Contains("music: menu, muted", Run("click Sound"));
        // Muting clears playOnAwake on every sound object, and the next Start shows the off sprite
        // from the saved value; unmuting saves 1 for the Start after it.
        Assert.All(Manager.SoundObjects, o => Assert.False(o.GetComponent<AudioSource>().playOnAwake));
        Start();
        Assert.Equal("sound_off-ipad", Manager.soundFxSprite.spriteName);
        Assert.Contains("music: menu, playing", Run("click Sound"));
        Assert.All(Manager.SoundObjects, o => Assert.True(o.GetComponent<AudioSource>().playOnAwake));
        Start();
        Assert.Equal("sound_on-ipad", Manager.soundFxSprite.spriteName);
        Assert.Equal(1, PlayerPrefs.GetInt("TAG_UNBLOCK_SOUNDFX"));
    }

    [Fact]
    public void AnUnlockedButtonLoadsItsLevelAndALockedOneNothing()
    {
        Start();
        Run("click Play");
        // With nothing saved only level 1 is unlocked, so the button for 3 leaves the level select
        // shown.
        Assert.Contains("screens: LevelSelect\n", Run("click 3"));
        Assert.Contains("nothing named 9 is shown", Run("click 9"));
        string shown = Run("click 1");
        Assert.Contains("texts: Level-1 Move-0", shown);
        Assert.Contains("Level1: MainBox (2.05, 12.3) A (12.3, 10.25)", shown);
        Assert.Equal(new[] { "stars_bg", "stars_bg", "stars_bg" }, Stars);
    }

    [Fact]
    public void ATouchMovesABlockAlongItsAxisToTheGrid()
    {
        Start();
        Run("click Play", "click 1");
        // A slides only vertically, so the 5 across is dropped; cells are 4.1 apart, so 9 up is
        // 2.2 cells, rounding to 2: 10.25 + 8.2 = 18.45.
        Assert.Contains("A (12.3, 18.45)", Run("drag A 5 9"));
        Assert.Equal("Move-1", Moves);
    }

    [Fact]
    public void AMouseDragSnapsToTheGridFromWhereItStarted()
    {
        Start();
        Run("click Play", "click 1");
        // 2.5 right is 0.61 of a cell, rounding to one step from 2.05 to 6.15; the next 1.5 counts
        // from 6.15, only 0.37 of a cell, so the box stays.
        Assert.Contains("MainBox (6.15, 12.3)", Run("mouse MainBox 2.5 0"));
        Assert.Contains("MainBox (6.15, 12.3)", Run("mouse MainBox 1.5 0"));
        Run("mouse Background 5 0");
        Assert.Equal(10.25f, At("Background").x, 3);
        Assert.Equal(6.15f, At("MainBox").x, 3);
        Assert.Equal(10.25f, At("A").y, 3);
        // -3 from 6.15 is 0.73 of a cell to the left, which rounds back to 2.05.
        Assert.Contains("MainBox (2.05, 12.3)", Run("mouse MainBox -3 0"));
    }

    [Fact]
    public void UndoPutsTheLastMovedBlockBack()
    {
        Start();
        // Undo with no move made leaves the counter at 0; after two moves it takes back only the
        // last one, MainBox's, and the counter drops to 1.
        Run("click Play", "click 1", "click Undo");
        Assert.Equal("Move-0", Moves);
        Run("drag A 0 9", "drag MainBox 4.1 0", "click Undo");
        Assert.Equal("Move-1", Moves);
        Assert.Equal(2.05f, At("MainBox").x, 3);
        Assert.Equal(18.45f, At("A").y, 3);
    }

    [Fact]
    public void ResetPlayAgainAndBackStartOverAndShowAnAd()
    {
        Start();
        Run("click Play", "click 1", "drag A 0 9");
        // Reset, PlayAgain and Back each print an interstitial ad; Reset returns A to 10.25 and
        // the counter to 0.
        Assert.Contains("ad: interstitial", Run("click Reset"));
        Assert.Equal(10.25f, At("A").y, 3);
        Assert.Equal("Move-0", Moves);
        FinishLevel1(2);
        Assert.Contains("ad: interstitial", Run("click PlayAgain"));
        Assert.Equal(2.05f, At("MainBox").x, 3);
        Assert.Contains("ad: interstitial", Run("click Back"));
        Assert.True(Manager.selectLevelScreenRef.activeSelf);
        Assert.False(Manager.levels[0].gameObject.activeSelf);
    }

    [Fact]
    public void TheMainBoxAtTheExitFinishesTheLevel()
    {
        Start();
        Run("click Play", "click 1");
        // Two moves earn three stars and the awesome label; the value saved under level 0's key is
        // the star count, 3, and LevelCompleted becomes 1, which unlocks level 2.
        FinishLevel1(2);
        Assert.True(Manager.levelCompleteScreen.activeSelf);
        Assert.Equal(new[] { "stars", "stars", "stars" }, Stars);
        Assert.Equal("awesome", Manager.completeSpriteLable.spriteName);
        Assert.True(Manager.nextButton.activeSelf);
        Assert.False(Manager.prevButton.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("TAG_UNBLOCKCAR_LEVELMOVES_FOR0"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelCompleted"));
        Assert.Contains("unlocked: 1 2\n", Run("wait 0"));
    }

    [Fact]
    public void NextPrevAndBackFromTheResult()
    {
        Start();
        Run("click Play", "click 1");
        FinishLevel1(2);
        // Next loads Level2 with four blocks; A up, C down and MainBox out solve it in three
        // moves, after which Prev is shown and reloads level 1 with the counter back at 0.
        Assert.Contains("Level2: C (16.4, 16.4) MainBox (2.05, 12.3) A (12.3, 10.25) B (10.25, 4.1)", Run("click Next"));
        Assert.Equal("Level-2", Manager.levelTextMesh.text);
        Run("drag A 0 9", "drag C 0 -13", "drag MainBox 30 0");
        Assert.True(Manager.prevButton.activeSelf);
        Assert.Contains("Level1: MainBox (2.05, 12.3) A (12.3, 10.25)", Run("click Prev"));
        Assert.Equal("Move-0", Moves);
        FinishLevel1(2);
        Assert.Contains("screens: LevelSelect\n", Run("click ResultBack"));
    }

    [Fact]
    public void RatingOpensTheStoreForThreeStarsOrMoreAndMailBelow()
    {
        Start();
        // With no star lit, the rating panel offers Contact and hides the menu, so Find no longer
        // sees Play; rating with four stars opens the store page, with two a mail message.
        Assert.Contains("rating: lit -; shows Contact", Run("click Rate"));
        Assert.False(GameObject.Find("Play"));
        Assert.Contains("rating: lit Star1 Star2 Star3 Star4; shows Rate", Run("click Star4"));
        Assert.Contains("open: market://details?id=com.studio.example", Run("click rate"));
        Assert.True(GameObject.Find("Play"));
        Run("click Rate", "click Star2");
        Assert.Contains("open: mailto:feedback@studio.example?subject=bla&body=body", Run("click rate"));
        // Cross closes the panel and brings the menu back; from a result screen, Rate puts
        // RateLevel over LevelComplete and hides Next.
        Run("click Rate", "click Cross");
        Assert.False(Manager.RateStart.activeSelf);
        Assert.True(GameObject.Find("Share"));
        Run("click Play", "click 1");
        FinishLevel1(2);
        Assert.Contains("screens: LevelComplete RateLevel\n", Run("click Rate"));
        Assert.False(GameObject.Find("Next"));
    }

    [Fact]
    public void ShareSendsTheSnapshotSavedWhenALevelAppears()
    {
        Start();
        Run("click Play", "click 1");
        string saved = Socials.instance.destination;
        // Showing level 1 has already written a snapshot at the path Socials keeps, and only the
        // file's first four bytes are checked.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(saved).Take(4));
        Assert.Contains("open: \n", Run("click Back", "click Home", "click Like"));
        string shown = Run("click Share");
        // Share prints exactly one SEND action and passes the snapshot's path as a file stream
        // extra.
        Assert.Single(Regex.Matches(shown, "setAction\\(android.intent.action.SEND\\)"));
        Assert.Contains("putExtra(android.intent.extra.STREAM, android.net.Uri.parse(file://" + saved + "))", shown);
        Assert.Contains("startActivity(", shown);
    }

    [Fact]
    public void MoreGamesOpensTheDeveloperPage()
    {
        Start();
        Assert.Contains("open: https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID", Run("click MoreGames"));
    }

    [Fact]
    public void EachShownAdIsReplacedByANewRequest()
    {
        Start();
        Run("click Play", "click 1");
        // Each of two rounds shows exactly one ad on Back, so every shown ad is followed by a new
        // request ready for the next round.
        for (int i = 0; i < 2; i++)
        {
            Assert.Single(Regex.Matches(Run("click Back"), "ad: interstitial YOUR_AD_UNIT_ID shown"));
            Run("click 1");
        }
    }
}
