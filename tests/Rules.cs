/*
 * Drives scenes into edge states to check the rules the jobs rest on: what is refused, what is
 * sent back and which branch a saved value picks. One theory covers wrong drops in six scenes.
 * Other tests cover ordering rules for doors, jam items, drag sets and cutters, and the fridgeMode
 * and FruitId branches. The rest cover winner order, rewards without a video or in testing mode,
 * and the side-panel layout. A command whose printed output contains "refused" is one that the
 * game turned down.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class Rules : Play
{
    /// <summary>
    /// Each case loads a scene, runs its "|"-separated setup, then drops the item on a wrong
    /// target. The item must stay shown, reachable, fully opaque and at its start, and no sound is
    /// played.
    /// </summary>
    [Theory]
    [InlineData("Menu", "", "drag Clean.DragObjects[2] Clean.DragHit[0]", "Clean.DragObjects[2]")]
    [InlineData("Fridge", "wait 1|click doors[0]|click doors[1]", "drag fridgeObjs[0] tableObjs[1]", "fridgeObjs[0]")]
    [InlineData("Toys", "click Clean.animals[0]|drag Clean.towel Clean.dust[1] 200|wait 2.1|click Clean.animals[1]|drag Clean.towel Clean.dust[1] 200|wait 2.1|click Drag.animals[0]", "drag Drag.dragItems[1] Drag.model", "Drag.dragItems[1]")]
    [InlineData("Decor", "click panel2/0", "drag Panel3PropsParent/0 modelParts[1]", "Panel3PropsParent/0")]
    [InlineData("Fry", "", "drag cable plate", "cable")]
    [InlineData("DonutRoll", "wait 1", "drag Bowl Tools[0]", "Bowl")]
    public void ADropOnTheWrongTargetIsSentBack(string scene, string before, string drop, string item)
    {
        // RemoveEmptyEntries turns an empty setup into no commands at all.
        Load(scene, before.Split('|', System.StringSplitOptions.RemoveEmptyEntries));
        Vector3 start = O(item).transform.position;
        string changed = Run(drop);
        Assert.True(Shown(item) && Taps(item));
        Assert.Equal(start, O(item).transform.position);
        Assert.Equal(1f, O(item).GetComponent<Image>().color.a);
        Assert.DoesNotContain("sound: play", changed);
    }

    [Fact]
    public void ACoinInAnotherSlotGoesBackToWhereItLay()
    {
        // 5 pays as one 5-coin, which belongs to slot 1. Dropped in slot 0, it goes back to its
        // local position and dra stays out of reach; in slot 1 it is taken and dra is free again.
        PlayerPrefs.SetInt("Money", 5);
        Load("Money", "click dra", "wait 0.6");
        Vector3 start = O("parentObj/0").transform.localPosition;
        Run("drag parentObj/0 moneyies[0]");
        Assert.True(Shown("parentObj/0") && !Taps("dra"));
        Assert.Equal(start, O("parentObj/0").transform.localPosition);
        Run("drag parentObj/0 moneyies[1]");
        Assert.True(!Shown("parentObj/0") && Taps("dra"));
    }

    [Fact]
    public void AScanLetGoEarlyFailsAndCountsAgainFromZero()
    {
        // Letting go at 3 seconds shows no and keeps MachineBtn. Holding again for 2.5 seconds
        // gives neither result, although 3 + 2.5 would pass the 4.1 seconds that succeed, so the
        // count starts again from zero.
        Load("Home", "click PlayBtn", "wait 0.5", "down MachineBtn", "wait 3", "up MachineBtn");
        Assert.True(Shown("no") && !Shown("yes") && Shown("MachineBtn"));
        Run("down MachineBtn", "wait 2.5");
        Assert.False(Shown("yes"));
        Assert.False(Shown("no"));
    }

    [Fact]
    public void TheDoorsOpenOnlyInTurn()
    {
        // The game turns down door 0 before the one-second wait, door 1 before door 0, door 0 a
        // second time, and a fridge drag while only one door is open.
        Load("Fridge");
        Assert.Contains("refused", Run("click doors[0]"));
        Run("wait 1");
        Assert.Contains("refused", Run("click doors[1]"));
        Run("click doors[0]");
        Assert.Contains("refused", Run("click doors[0]"));
        Assert.Contains("refused", Run("drag fridgeObjs[0] tableObjs[0]"));
    }

    [Fact]
    public void FridgeModeOneUsesTheSecondTableAndNextButton()
    {
        // In mode 1 the first table refuses items. fridgeObjs1 go to tableObjs1, and closing the
        // doors shows nextBtns[1].
        PlayerPrefs.SetInt("fridgeMode", 1);
        Load("Fridge", "wait 1", "click doors[0]", "click doors[1]");
        Assert.Contains("refused", Run("drag fridgeObjs[0] tableObjs[0]"));
        for (int i = 0; i < 3; i++) Run($"drag fridgeObjs1[{i}] tableObjs1[{i}]");
        Run("click doors[1]", "click doors[0]");
        Assert.True(Shown("nextBtns[1]") && !Shown("nextBtns[0]"));
    }

    [Fact]
    public void DragSetsAreOfferedInOrderAndEachRaisesItsEvent()
    {
        Load("Fridge");
        var dragMngr = Manager<DragAndDropManager>();
        int sets = 0;
        dragMngr.onCompleteDragItem.AddListener(() => sets++);
        // ItemSeparator "2", "1" offers the three items as a set of two, then a set of one. Item 2
        // is refused until the first set is done, and onCompleteDragItem fires once per set.
        dragMngr.ItemSeparator = new[] { "2", "1" };
        Run("wait 1", "click doors[0]", "click doors[1]");
        Assert.Contains("refused", Run("drag fridgeObjs[2] tableObjs[2]"));
        Run("drag fridgeObjs[0] tableObjs[0]", "drag fridgeObjs[1] tableObjs[1]");
        Assert.Equal(1, sets);
        Run("drag fridgeObjs[2] tableObjs[2]");
        Assert.Equal(2, sets);
    }

    [Fact]
    public void JamItemsGoInOnlyWhenAskedFor()
    {
        // Item 1 is refused before item 0 and again right after it. One second later it is taken,
        // and it cannot be reached after that.
        Load("JamMix", "wait 1");
        Assert.Contains("refused", Run("drag TableItems[1] Bowl"));
        Run("drag TableItems[0] Bowl");
        Assert.Contains("refused", Run("drag TableItems[1] Bowl"));
        Run("wait 1", "drag TableItems[1] Bowl");
        Assert.False(Taps("TableItems[1]"));
    }

    [Fact]
    public void TheThirdFruitKeepsItsMiddleSlice()
    {
        // FruitId 2 uses pieces 6 to 8. After both cuts, the middle piece, 7, stays unsimulated.
        PlayerPrefs.SetInt("FruitId", 2);
        Load("FruitCut", "drag knifeTool Fruits[2]", "wait 1", "drag knifeTool Fruits[2]", "wait 1");
        Assert.Equal(new[] { true, false, true }, Enumerable.Range(6, 3).Select(i => O($"fruitsRBD[{i}]").GetComponent<Rigidbody2D>().simulated));
    }

    [Fact]
    public void ANewCutterSendsTheOldOneBack()
    {
        // Cutter 0 leaves the tools when placed. Placing cutter 2 brings cutter 0 back and saves 2
        // as DonetId.
        Load("DonutRoll", "wait 1", "drag Bowl RollTray", "drag roller doughSmall 305", "drag Tools[0] RollTray");
        Assert.False(Shown("Tools[0]"));
        Run("drag Tools[2] RollTray");
        Assert.True(Shown("Tools[0]") && !Shown("Tools[2]"));
        Assert.Equal(2, PlayerPrefs.GetInt("DonetId"));
    }

    /// <summary>
    /// Each count list is per seat, and order gives the expected seats from first to last;
    /// winnersOrder must hold the characters at those seats through charNo. For example, counts 3,
    /// 9, 6 give seats 1, 2, 0. SendMessage calls checkWinner straight away, without running the
    /// race.
    /// </summary>
    [Theory]
    [InlineData(new[] { 2, 2, 2 }, new[] { 0, 2, 1 })]
    [InlineData(new[] { 5, 3, 3 }, new[] { 0, 2, 1 })]
    [InlineData(new[] { 1, 4, 4 }, new[] { 1, 2, 0 })]
    [InlineData(new[] { 3, 9, 6 }, new[] { 1, 2, 0 })]
    public void TheWinnersOrderBreaksTiesByTheLowerSeat(int[] counts, int[] order)
    {
        Load("Eat");
        var eat = Manager<EatCompetition>();
        eat.donutCount = counts.ToList();
        eat.gameObject.SendMessage("checkWinner");
        Assert.Equal(order.Select(seat => eat.charNo[seat]), CommonManager.winnersOrder);
    }

    [Fact]
    public void RewardsWithoutAVideoOrInTestingMode()
    {
        // Without a video, the reward button shows adPop2. With testing mode set and Start run
        // again, adPop1's Yes unlocks item 0, saving "100", and a reload keeps it unlocked.
        HeyzapHandler.Instance.hasVideo = false;
        Load("Home", "click rewardBtns[0]");
        Assert.True(Shown("adPop2") && !Shown("adPop1"));

        var reward = Manager<RewardManager>();
        reward.isTesting = true;
        reward.gameObject.SendMessage("Start");
        Run("click adPop2/Close", "click rewardBtns[0]", "click adPop1/Yes");
        Assert.Equal("100", PlayerPrefs.GetString("HomeRewards"));
        Load("Home");
        Assert.False(Shown("rewardBtns[0]"));
        Assert.True(Taps("rewardObjs[0]"));
    }

    [Fact]
    public void ALockedItemStaysLockedWithoutAVideoOrWhenTheVideoFails()
    {
        // In Box without a video, the reward button opens popups[1] instead of the video popup,
        // and prop 2 stays locked.
        HeyzapHandler.Instance.hasVideo = false;
        Load("Box", "click popups[1]/Close", "click rewardBtnsParent/0");
        Assert.True(Shown("popups[1]") && !Shown("popups[0]") && !Taps("Panel3PropsParent/2"));

        HeyzapHandler.Instance.hasVideo = true;
        // In Decor, the first Play unlocks prop 2. A second Play, for tab 1's reward, shows
        // popups[1], leaves prop 3 locked and keeps Decor1 at 0.
        Load("Decor", "click panel2/0", "click rewardBtnsParent/0", "click popups[0]/Play", "click panel2/1", "click rewardBtnsParent/0");
        Assert.True(Shown("popups[0]") && !Shown("popups[1]"));
        Run("click popups[0]/Play");
        Assert.True(Shown("popups[1]") && !Taps("Panel3PropsParent/3"));
        Assert.Equal(0, PlayerPrefs.GetInt("Decor1"));
    }

    [Fact]
    public void TheSidePanelButtonsShrinkToFitAndStack()
    {
        Load("Decor");
        ((RectTransform)O("panel3").transform).sizeDelta = new Vector2(300, 500);
        foreach (GameObject b in CommonManager.Btns) ((RectTransform)b.transform).sizeDelta = new Vector2(130, 130);
        CommonManager.checkHeight();
        float[] heights = CommonManager.Btns.Select(b => ((RectTransform)b.transform).sizeDelta.y).ToArray();
        Assert.True(heights.Sum() <= 500 - 77 - 15);
        Assert.True(heights.Sum() > 500 - 77 - 15 - 8);
        float[] ys = CommonManager.Btns.Select(b => b.transform.localPosition.y).ToArray();
        Assert.Equal(-heights[0] / 2, ys[0]);
        Assert.True(ys[1] < ys[0] && ys[2] < ys[1] && ys[3] < ys[2]);
    }
}
