/*
 * Plays each job of the game from its scene through the Play base: Load and Run feed typed
 * commands to the game, and O, Shown, Taps and SpriteOf check objects by path. Scenes hand work to
 * each other through PlayerPrefs and CommonManager statics, so many tests set those before Load to
 * start a scene in a given state, then read them back afterwards. The Play constructor clears
 * prefs and resets those statics for every test instance, so no test depends on an earlier one.
 * LoadBox swaps Engine.SceneBuilder so that a BoxManager's fields can be changed as soon as the
 * Box scene is built.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Ads.Api;
using Xunit;

/// <summary>One test a job of the game, each played from its scene as a player would.</summary>
public class Jobs : Play
{
    [Fact]
    public void Home_ShowsTheClockAndAcceptsAScanHeldUntilFive()
    {
        Load("Home");
        // The clock and date texts follow the current time, so only their format is matched. The
        // weekday text must be DateTime.Now's DayOfWeek name in upper case, such as MONDAY.
        Assert.Matches(new Regex(@"^\d\d:\d\d$"), O("timeDispTxt").GetComponent<Text>().text);
        Assert.Matches(new Regex(@"^\d+-\d+-\d{4}$"), O("dateDispTxt").GetComponent<Text>().text);
        Assert.Equal(System.DateTime.Now.DayOfWeek.ToString().ToUpper(), O("dayDispTxt").GetComponent<Text>().text);
        // PlayBtn swaps Panel[0] for Panel[1] within half a second of simulated time.
        Run("click PlayBtn", "wait 0.5");
        Assert.True(Shown("Panel[1]") && !Shown("Panel[0]"));
        // MachineBtn is pressed and held, with no up command, for 4.1 seconds. That is long enough
        // to show yes and nextBtn. Rules shows that letting go at 3 seconds gives no instead.
        Run("down MachineBtn", "wait 4.1");
        Assert.True(Shown("yes") && Shown("nextBtn"));
        Assert.False(Shown("no"));
    }

    [Fact]
    public void Menu_OffersEachStepThenTheDoorAndTheCustomers()
    {
        // Menu shows the dress that was chosen elsewhere through CommonManager.dress[2]. A named
        // placeholder lets SpriteOf check it by name.
        CommonManager.dress[2] = Sprite.Placeholder("dress");
        Load("Menu");
        // With no step complete, only cleaning is live: its counter starts at 0 of 5, and btns[1]
        // cannot be reached.
        Assert.Equal("0 / 5", O("Clean.countTxt").GetComponent<Text>().text);
        Assert.True(Taps("Clean.DragObjects[0]") && !Taps("btns[1]") && Shown("modelPartImgs[2]"));
        Assert.Equal("dress", SpriteOf("modelPartImgs[2]"));

        // Marking steps 0 and 1 complete and reloading unlocks btns[2]. The arrow is moved onto
        // that button, and openBtn stays hidden until step 2 is done.
        CommonManager.isMenuStepComplete[0] = CommonManager.isMenuStepComplete[1] = true;
        Load("Menu");
        Assert.True(Taps("btns[2]") && Shown("arrow") && !Shown("openBtn"));
        Assert.Equal(O("btns[2]").transform.position, O("arrow").transform.position);

        CommonManager.isMenuStepComplete[2] = true;
        // With step 2 done, btns[3] leads to openBtn. After 5.1 seconds both customer popups are
        // up. Picking moveChars[1] goes to Fridge with fridgeMode 0 saved and curCharId set to 1.
        Load("Menu", "click btns[3]", "click openBtn", "wait 5.1");
        Assert.True(Shown("popups[0]") && Shown("popups[1]"));
        Run("click moveChars[1]");
        Assert.Equal("Fridge", Scenes.Current);
        Assert.Equal(0, PlayerPrefs.GetInt("fridgeMode", -1));
        Assert.Equal(1, CommonManager.curCharId);

        // isDonutReady marks a customer coming back for a donut. popups[1] appears only after
        // about four seconds. Of charEyes[3] to [5], only index 3 plus charSprIds[2] shows: if
        // charSprIds[2] is 1, only charEyes[4] shows. The customer stands at movePos1s[1].
        CommonManager.isDonutReady = true;
        int returned = CommonManager.charSprIds[2];
        Load("Menu");
        Assert.False(Shown("popups[1]"));
        Run("wait 4.1");
        Assert.True(Shown("popups[1]"));
        Assert.Equal(new[] { 3 + returned }, Enumerable.Range(3, 3).Where(i => Shown($"charEyes[{i}]")));
        Assert.Equal(O("movePos1s[1]").transform.position, O("moveChars[1]").transform.position);
        // A second Load keeps the returning customer's sprite and eyes.
        Load("Menu");
        Assert.Equal($"charSprs[{returned}]", SpriteOf("moveChars[1]"));
        Assert.Equal(new[] { 3 + returned }, Enumerable.Range(3, 3).Where(i => Shown($"charEyes[{i}]")));
    }

    [Fact]
    public void Cleaning_SortsTheWasteThenScrubsInOrder()
    {
        Load("Menu");
        // Waste items 0 and 1 belong to hit area 0, and items 2 to 4 belong to hit area 1. Each
        // right drop raises the counter, here up to 5 / 5.
        int[] groups = { 0, 0, 1, 1, 1 };
        for (int i = 0; i < 5; i++) Run($"drag Clean.DragObjects[{i}] Clean.DragHit[{groups[i]}]");
        Assert.Equal("5 / 5", O("Clean.countTxt").GetComponent<Text>().text);
        // Scrubbing goes in order. Only CleanObjects[0] is offered at first. Dragging it over
        // waters[1] swaps it for CleanObjects[1], and dragging that over dusts[1] completes step 0
        // and unlocks btns[1].
        Assert.True(Taps("Clean.CleanObjects[0]") && !Shown("Clean.CleanObjects[1]"));
        Run("drag Clean.CleanObjects[0] Clean.waters[1] 200");
        Assert.True(Taps("Clean.CleanObjects[1]") && !Shown("Clean.CleanObjects[0]"));
        Run("drag Clean.CleanObjects[1] Clean.dusts[1] 50");
        Assert.True(CommonManager.isMenuStepComplete[0]);
        Assert.True(Taps("btns[1]"));
    }

    [Fact]
    public void Toys_CareForEveryAnimalThenFinish()
    {
        Load("Toys");
        // At first only the cleaning animals are live, so the drag items and the monkey's pin are
        // out of reach.
        Assert.False(Taps("Drag.dragItems[0]") || Taps("Monkey.pin"));
        // Each Clean animal is picked, rubbed with the towel over dust[1], then given 2.1 seconds
        // to finish.
        foreach (string a in new[] { "Clean.animals[0]", "Clean.animals[1]" })
            Run("click " + a, "drag Clean.towel Clean.dust[1] 200", "wait 2.1");
        foreach (string a in new[] { "Drag.animals[0]", "Drag.animals[1]" })
        {
            Run("click " + a, "drag Drag.dragItems[1] Drag.model");
            // Item 1 dropped before item 0 does not take: it stays shown and its end image stays
            // hidden. Items 0, 1 and 2 are then dropped in order.
            Assert.True(Shown("Drag.dragItems[1]") && !Shown("Drag.dragItemsEnd[1]"));
            Run("drag Drag.dragItems[0] Drag.model", "drag Drag.dragItems[1] Drag.model", "drag Drag.dragItems[2] Drag.model", "wait 2.1");
        }
        // Step 1 is still open after four animals. Only the monkey, whose pin takes four drags
        // onto stetch, completes it.
        Assert.False(CommonManager.isMenuStepComplete[1]);
        Run("click Monkey.animals[0]");
        for (int i = 0; i < 4; i++) Run("drag Monkey.pin Monkey.stetch");
        Run("wait 2.1");
        Assert.True(CommonManager.isMenuStepComplete[1]);
        Assert.True(Shown("nextBtn") && Shown("Monkey.animals[0]"));
    }

    [Fact]
    public void Prodect_StepsThroughTheProductsThenFinishes()
    {
        // panel3Drag stays hidden until a product is picked.
        Load("Prodect");
        Assert.True(Shown("products[0]") && !Shown("panel3Drag"));
        Run("click products[0]");
        Assert.True(Shown("panel3Drag"));
        // dragObjs finishes each of the first two products. Clicking the third product completes
        // step 2 and shows nextBtn with no further dragObjs click.
        Run("click dragObjs", "click products[1]", "click dragObjs", "click products[2]");
        Assert.True(CommonManager.isMenuStepComplete[2] && Shown("nextBtn"));
    }

    [Fact]
    public void Fridge_OpensTheDoorsMovesTheFoodAndClosesThem()
    {
        // The doors answer only after a one-second wait, and they open in turn, 0 before 1.
        Load("Fridge", "wait 1", "click doors[0]", "click doors[1]");
        // Each fridge item goes to the table slot with the same index. The moved item leaves the
        // fridge and shows on the table.
        for (int i = 0; i < 3; i++) Run($"drag fridgeObjs[{i}] tableObjs[{i}]");
        Assert.True(Shown("tableObjs[2]") && !Shown("fridgeObjs[2]"));
        // The doors close in reverse order, 1 then 0. In mode 0 this shows nextBtns[0] and the
        // closed-door sprite.
        Run("click doors[1]", "click doors[0]");
        Assert.True(Shown("nextBtns[0]") && !Shown("nextBtns[1]"));
        Assert.Equal("doorCloseSprs[0]", SpriteOf("doors[0]"));
    }

    [Fact]
    public void FruitCut_CutsTheSavedFruitTwice()
    {
        // The saved FruitId picks the fruit: 1 shows only Fruits[1].
        PlayerPrefs.SetInt("FruitId", 1);
        Load("FruitCut");
        Assert.True(Shown("Fruits[1]") && !Shown("Fruits[0]") && !Shown("Fruits[2]"));
        Run("drag knifeTool Fruits[1]", "wait 1", "drag knifeTool Fruits[1]", "wait 1");
        // Two cuts a second apart free all of fruit 1's pieces, fruitsRBD[3] to [5]. Fruit n owns
        // pieces 3n to 3n+2, as Rules also shows for fruit 2 with pieces 6 to 8.
        Assert.True(Enumerable.Range(3, 3).All(i => O($"fruitsRBD[{i}]").GetComponent<Rigidbody2D>().simulated));
        // After the second cut the knife is out of reach, and nextBtn and AD show.
        Assert.True(Shown("nextBtn") && Shown("AD") && !Taps("knifeTool"));
    }

    [Fact]
    public void JamMix_FillsTheFruitsJar()
    {
        PlayerPrefs.SetInt("FruitId", 2);
        Load("JamMix", "wait 1");
        // Items 0 to 2 go into Bowl one second apart, because each item is taken only after the
        // one before it.
        for (int i = 0; i < 3; i++) Run($"drag TableItems[{i}] Bowl", "wait 1");
        Run("wait 2");
        Assert.True(Shown("Panel") && Shown("fruitSlice[2]"));
        // After Panel's child 1 is picked, the whisk (TableItems[3]) mixes. The whisk turns to
        // whiskSpr[1], and the jar whose index equals the saved FruitId, 2 here, is set to 1.
        Run("click Panel/1", "drag TableItems[3] Bowl", "wait 1");
        Assert.Equal("whiskSpr[1]", SpriteOf("TableItems[3]"));
        Assert.True(Shown("MixPart") && Shown("nextBtn"));
        Assert.Equal(1, CommonManager.jars[2]);
    }

    [Fact]
    public void Cream_AnEmptyJarAsksForJamAndAFullJarCreamsTheDonut()
    {
        // Jars start at 0, so jarBtns[2] finds an empty jar. It shows popup and saves 2 as
        // FruitId. Yes then leads to Fridge, which sets out tableObj2 instead of tableObj1.
        Load("Cream", "click jarBtns[2]");
        Assert.True(Shown("popup"));
        Assert.Equal(2, PlayerPrefs.GetInt("FruitId"));
        Run("click popup/Yes");
        Assert.Equal("Fridge", Scenes.Current);
        Assert.True(Shown("tableObj2") && !Shown("tableObj1"));

        // A full jar, jars[1] = 1, with DonetId 2 plays the jar animation and shows creamSprs[13].
        // Other jars are out of reach while it runs. After three seconds, animJar hides and
        // nextBtn shows.
        CommonManager.jars[1] = 1;
        PlayerPrefs.SetInt("DonetId", 2);
        Load("Cream", "click jarBtns[1]");
        Assert.True(Shown("animJar") && Shown("cream") && !Taps("jarBtns[0]"));
        Assert.Equal("creamSprs[13]", SpriteOf("cream"));
        Run("wait 3");
        Assert.True(Shown("nextBtn") && !Shown("animJar"));
    }

    [Fact]
    public void DonutRoll_RollsCutsAndCountsEachDonut()
    {
        // Two donuts are made, one with cutter 1 and one with cutter 2. nextBtn stays hidden until
        // both are done.
        Load("DonutRoll", "wait 1");
        foreach (int cutter in new[] { 1, 2 })
        {
            Assert.False(Shown("nextBtn"));
            // Bowl on RollTray sets out the dough. The roller drag over doughSmall must bring
            // doughFinal's x scale to 1, to two decimal places.
            Run("drag Bowl RollTray", "drag roller doughSmall 305");
            Assert.Equal(1f, O("doughFinal").transform.localScale.x, 2);
            // Right after DyeLarge cuts, CutPiece is out of reach; it can be dragged after 1.4
            // seconds. Moving it to DonutFinal saves the cutter's index as DonetId.
            Run($"drag Tools[{cutter}] RollTray", "click DyeLarge");
            Assert.False(Taps("CutPiece"));
            Run("wait 1.4", "drag CutPiece DonutFinal");
            Assert.Equal(cutter, PlayerPrefs.GetInt("DonetId"));
        }
        Assert.True(Shown("nextBtn") && Shown("DonutFinal"));
    }

    [Fact]
    public void Fry_PlugsFriesAndPlatesTheDonut()
    {
        // The cable on bluckHit powers the machine. Nine seconds after the first press, machineBtn
        // is still out of reach; one more second makes it reachable again.
        Load("Fry", "drag cable bluckHit", "click machineBtn", "wait 4", "drag donet1 donet2", "wait 5");
        Assert.False(Taps("machineBtn"));
        Run("wait 1");
        Assert.True(Taps("machineBtn"));
        // The second press, then donet3 onto donet1, shows donet4 and nextBtn, and the plate moves
        // to platePos1.
        Run("click machineBtn", "drag donet3 donet1", "wait 1");
        Assert.True(Shown("donet4") && Shown("nextBtn"));
        Assert.Equal(O("platePos1").transform.position, O("plate").transform.position);
    }

    [Fact]
    public void Decor_DecoratesEveryPartAndUnlocksRewards()
    {
        PlayerPrefs.SetInt("DonetId", 1);
        PlayerPrefs.SetInt("FruitId", 2);
        Load("Decor", "click panel2/0");
        // DonetId 1 and FruitId 2 pick donetSprs[1] and creamSprs[8] for the model.
        Assert.Equal("donetSprs[1]", SpriteOf("donut"));
        Assert.Equal("creamSprs[8]", SpriteOf("cream"));
        // Prop 2 of panel 3 is locked behind rewardBtnsParent/0. Play in the video popup saves
        // Decor0 as 1 and unlocks the prop.
        Assert.True(Shown("rewardBtnsParent/0") && !Taps("Panel3PropsParent/2"));
        Run("click rewardBtnsParent/0");
        Assert.True(Shown("popups[0]") && !Taps("Panel3PropsParent/2"));
        Run("click popups[0]/Play");
        Assert.Equal(1, PlayerPrefs.GetInt("Decor0"));
        Assert.True(Taps("Panel3PropsParent/2"));
        // p3BtnDown folds panel 3 away, hiding its props and showing p3BtnUp in its place. After
        // p2BtnDown and a drag of Scroll2 onto itself, both p2 buttons are shown.
        Run("click p3BtnDown");
        Assert.True(Shown("p3BtnUp") && !Shown("p3BtnDown") && !Shown("Panel3PropsParent/2"));
        Run("click p2BtnDown", "wait 0.3", "drag Scroll2 Scroll2");
        Assert.True(Shown("p2BtnUp") && Shown("p2BtnDown"));
        // Prop 1 goes on each of the five parts, each after picking that part's tab. Part 4 then
        // shows part4Sprs[7].
        for (int part = 0; part < 5; part++) Run($"click panel2/{part}", $"drag Panel3PropsParent/1 modelParts[{part}]");
        Assert.Equal("part4Sprs[7]", SpriteOf("modelParts[4]"));
        Run("click doneBtn");
        Assert.True(Shown("nextBtn"));
        // The unlock survives a fresh Load because it is read from the saved Decor0.
        Load("Decor", "click panel2/0");
        Assert.False(Shown("rewardBtnsParent/0"));
    }

    [Fact]
    public void Box_FreesALockedBoxByVideoThenBoxesTheDonutAndTiesTheRibbon()
    {
        // donut[0] carries the decorated donut into the box, where modelPartImgs[0] shows it.
        CommonManager.donut[0] = Sprite.Placeholder("decorated");
        // As in Decor, a video unlocks prop 2, saving Box0 as 1. After a reload the prop is
        // reachable and its reward button is hidden.
        Load("Box", "click rewardBtnsParent/0");
        Assert.True(Shown("popups[0]") && !Taps("Panel3PropsParent/2"));
        Run("click popups[0]/Play");
        Assert.Equal(1, PlayerPrefs.GetInt("Box0"));
        Load("Box");
        Assert.True(Taps("Panel3PropsParent/2") && !Shown("rewardBtnsParent/0"));
        Assert.Equal("decorated", SpriteOf("modelPartImgs[0]"));
        // After prop 1 is placed on part 0 and doneBtn is pressed, clicking left and then right
        // turns left to leftHSprs[1] and shows top.
        Run("drag Panel3PropsParent/1 modelParts[0]", "click doneBtn", "click left", "click right");
        Assert.Equal("leftHSprs[1]", SpriteOf("left"));
        Assert.True(Shown("top"));
        // Two more parts, each closed by doneBtn, still leave nextBtn hidden. Only clicking
        // ribben1 shows it and turns the ribbon to ribben2Sprs[3].
        Run("drag Panel3PropsParent/0 modelParts[1]", "click doneBtn", "drag Panel3PropsParent/3 modelParts[2]", "click doneBtn");
        Assert.False(Shown("nextBtn"));
        Run("click ribben1");
        Assert.Equal("ribben2Sprs[3]", SpriteOf("ribben1"));
        Assert.True(Shown("nextBtn"));

        // With defaultStart false, panel3 stays hidden, yet the decorated donut is still shown.
        LoadBox(box => box.defaultStart = false);
        Assert.True(!Shown("panel3") && SpriteOf("modelPartImgs[0]") == "decorated");
        // In Dress mode with these p3Groups and nonDragableIds, prop 3 dropped on part 0 stays in
        // the panel, and part 0 stays hidden.
        LoadBox(box => (box.levelMode, box.p3Groups, box.nonDragableIds) = ("Dress", new[] { "41", "42", "42" }, new[] { 4 }));
        Run("click p3BtnDown", "drag Panel3PropsParent/3 modelParts[0]");
        Assert.True(Shown("Panel3PropsParent/3") && !Shown("modelParts[0]"));
    }

    /// <summary>
    /// The setter runs right after Scenes.Build builds the scene, on the first BoxManager that
    /// Manager finds in Engine.Objects. The load command then goes on with the changed fields.
    /// </summary>
    static void LoadBox(System.Action<BoxManager> set)
    {
        Engine.SceneBuilder = name => { Scenes.Build(name); set(Manager<BoxManager>()); };
        Run("load Box");
    }

    [Fact]
    public void Money_PaysTheChangeThenHandsOverTheBill()
    {
        PlayerPrefs.SetInt("Money", 16);
        (CommonManager.charSprIds, CommonManager.curCharId) = (new[] { 2, 0, 1 }, 1);
        Load("Money");
        Assert.False(Shown("hand"));
        // dra starts the round. The change coins are laid out 0.6 seconds later.
        Run("click dra", "wait 0.6");
        Assert.Equal("charSprs[0]", SpriteOf("chars[0]"));
        Assert.True(Shown("Eye[0]") && !Shown("Eye[1]"));
        // 16 is one 10, one 5 and one 1: groups 2, 1 and 0.
        Assert.Equal(new[] { "10", "5", "1" }, Enumerable.Range(0, 3).Select(i => O($"parentObj/{i}").name));
        // parentObj/0 is always the first coin left, so dropping it into slots 2, 1 and 0 pays the
        // 10, then the 5, then the 1.
        for (int group = 2; group >= 0; group--) Run($"drag parentObj/0 moneyies[{group}]");
        Run("click dra", "wait 1.6");
        Assert.True(Shown("dragBill") && Shown("hand"));
        Vector3 start = O("dragBill").transform.position;
        // A bill dropped on empty space at 0,0 returns to its start. Dropped on customers[0], it
        // marks the donut ready and shows nextBtn.
        Run("drag dragBill 0,0");
        Assert.Equal(start, O("dragBill").transform.position);
        Run("drag dragBill customers[0]");
        Assert.True(CommonManager.isDonutReady && Shown("nextBtn"));
    }

    [Fact]
    public void Eat_RacesForThirtySecondsAndSavesTheWinners()
    {
        Load("Eat");
        // charNo maps each seat to a character and holds each of 0, 1 and 2 once.
        Assert.Equal(new[] { 0, 1, 2 }, Manager<EatCompetition>().charNo.OrderBy(n => n));
        Assert.False(Taps("donut[1]"));
        // Before Start the donuts are out of reach. A second after Start, the Start button is
        // gone.
        Run("click popup/Start", "wait 1.1");
        Assert.False(Taps("popup/Start"));
        // Six drags of donut[1] raise its count to 1.
        for (int i = 0; i < 6; i++) Run("drag donut[1] 0,0");
        Assert.Equal("1", O("countTxt[1]").GetComponent<Text>().text);
        // The race lasts thirty seconds: nextBtn is still hidden at 29 seconds (1.1 + 27.9) and
        // shown by 31. After that the donuts are out of reach.
        Run("wait 27.9");
        Assert.False(Shown("nextBtn"));
        Run("wait 2");
        Assert.True(Shown("nextBtn") && !Taps("donut[1]"));
        // Count texts are indexed by seat, so charNo turns the seat with the most eaten into
        // winnersOrder[0] and the seat with the fewest into winnersOrder[2].
        int[] counts = Enumerable.Range(0, 3).Select(i => int.Parse(O($"countTxt[{i}]").GetComponent<Text>().text)).ToArray();
        int[] seats = Manager<EatCompetition>().charNo;
        Assert.Equal(seats[System.Array.IndexOf(counts, counts.Max())], CommonManager.winnersOrder[0]);
        Assert.Equal(seats[System.Array.IndexOf(counts, counts.Min())], CommonManager.winnersOrder[2]);
        Assert.Equal(new[] { 0, 1, 2 }, CommonManager.winnersOrder.OrderBy(n => n));
        Run("click nextBtn");
        // After nextBtn, chars[0] shows the winner's sprite.
        Assert.Equal($"charSpr[{CommonManager.winnersOrder[0]}]", SpriteOf("chars[0]"));
    }

    [Fact]
    public void Prize_SeatsTheWinnersWithTheirEyes()
    {
        CommonManager.winnersOrder = new[] { 2, 0, 1 };
        Load("Prize");
        // winnersOrder 2, 0, 1 puts characters 2, 0 and 1 in chars 0 to 2.
        Assert.Equal(new[] { "charSpr[2]", "charSpr[0]", "charSpr[1]" }, Enumerable.Range(0, 3).Select(i => SpriteOf($"chars[{i}]")));
        // Eyes come three per seat, so seat s shows Eye[3s + character]: 0+2, 3+0 and 6+1 give 2,
        // 3 and 7.
        Assert.Equal(new[] { 2, 3, 7 }, Enumerable.Range(0, 9).Where(i => Shown($"Eye[{i}]")));
        Run("click nextBtn");
        Assert.Equal("Menu", Scenes.Current);
    }

    [Fact]
    public void RewardManager_FreesALockedItemForGoodAfterAVideo()
    {
        // HomeRewards keeps one 0 or 1 per item. With "010", item 1 is already free, so its button
        // is hidden.
        PlayerPrefs.SetString("HomeRewards", "010");
        Load("Home");
        Assert.False(Shown("rewardBtns[1]"));
        Assert.True(Shown("rewardBtns[2]") && !Taps("rewardObjs[2]"));
        // With a video, locked item 2 offers adPop1. Yes logs the complete result and sets the
        // item's character, giving "011", after which the item can be reached and its button
        // cannot.
        Run("click rewardBtns[2]");
        Assert.True(Shown("adPop1") && !Shown("adPop2"));
        string log = Run("click adPop1/Yes");
        Assert.Contains("RewardedVideoAdResultComplete", log);
        Assert.Equal("011", PlayerPrefs.GetString("HomeRewards"));
        Assert.True(Taps("rewardObjs[2]") && !Taps("rewardBtns[2]"));
    }

    [Fact]
    public void VideoBridge_RaisesItsEventsForEachResult()
    {
        Load("Prize");
        // The manager is built inactive so that its events can be given listeners before
        // SetActive(true) starts it.
        var go = new GameObject("VideoAdsManager");
        go.SetActive(false);
        var video = go.AddComponent<VideoAdsManager>();
        int available = 0, complete = 0, notReady = 0;
        (video.OnAvailable, video.OnComplete, video.OnNotReady) = (new UnityEngine.Events.UnityEvent(), new UnityEngine.Events.UnityEvent(), new UnityEngine.Events.UnityEvent());
        video.OnAvailable.AddListener(() => available++);
        video.OnComplete.AddListener(() => complete++);
        video.OnNotReady.AddListener(() => notReady++);
        go.SetActive(true);
        // Availability is not raised at once; 0.04 seconds of simulated time later it is.
        Assert.Equal(0, available);
        Run("wait 0.04");
        Assert.True(video.IsAvailable());
        video.ShowRewardedAd();
        // ShowRewardedAd gives the single complete. Each of the three reported results,
        // incomplete, fetch failed and show failed, raises OnNotReady once.
        foreach (string result in new[] { "OnRewardedVideoAdResultIncomplete", "OnRewardedVideoAdFetchFailed", "OnRewardedVideoAdShowFailed" })
            HeyzapHandler.Instance.Report(result, "t");
        Assert.True(available > 0);
        Assert.Equal((1, 3), (complete, notReady));
    }

    [Fact]
    public void AdLog_LogsEveryCallbackWithItsEventName()
    {
        // Loading Home already logs the availability callback, with "rewarded" as its message.
        Assert.Contains("OnRewardedVideoAdAvailable rewarded", Load("Home"));
        Engine.Output.Clear();
        // IAdHandler has 13 events. Reporting each one must print its name followed by the
        // message.
        string[] events = typeof(IAdHandler).GetEvents().Select(e => e.Name).ToArray();
        Assert.Equal(13, events.Length);
        foreach (string e in events) HeyzapHandler.Instance.Report(e, "msg");
        foreach (string e in events) Assert.Contains(e + " msg", Engine.Output);
    }

    [Fact]
    public void SharedHelpers_DoTheirPublicWork()
    {
        // The coin count lives in the CoinCount pref: 30 added, 5 removed, 25 left.
        CommonManager.AddCoins(30);
        CommonManager.RemoveCoins(5);
        Assert.Equal(25, PlayerPrefs.GetInt("CoinCount"));

        // UpdateLevels(n) puts a 1 at index n of an 18-character Level string. Level 3 is still
        // marked after levelsComplete is replaced, so earlier marks come through the saved string.
        CommonManager.UpdateLevels(3);
        CommonManager.levelsComplete = new string[18];
        CommonManager.UpdateLevels(5);
        Assert.Equal("000101000000000000", PlayerPrefs.GetString("Level"));

        // GenerateRandArray1 must return each of 0 to 5 once, in any order.
        Assert.Equal(Enumerable.Range(0, 6), CommonManager.GenerateRandArray1(new int[6], 6).OrderBy(n => n));

        Load("Money");
        // 87 is paid from the largest coin down: four 20s leave 7, one 5 leaves 2, and two 1s end
        // it. No 10 is used.
        var coins = CommonManager.GenerateMoney(87, O("moneyObj"), Manager<MoneyManager>().moeneySprs, new[] { 1, 5, 10, 20 }, O("parentObj").transform);
        Assert.Equal(new[] { 20, 20, 20, 20, 5, 1, 1 }, coins.Select(c => c.GetComponent<ObjManager>().myID));

        var obj = O("chars[0]");
        // SetSprite sizes the object's RectTransform to the sprite's 128 by 64.
        CommonManager.SetSprite(obj, Sprite.Placeholder("s", 128, 64));
        Assert.Equal(new Vector2(128, 64), obj.GetComponent<RectTransform>().sizeDelta);

        var eye = obj.AddComponent<Animator>();
        Engine.Output.Clear();
        // EyeControl hands back the animator, so the nested call passes it in again. Two Blink
        // calls must print one line in all.
        CommonManager.EyeControl(CommonManager.EyeControl(eye, "Blink"), "Blink");
        Assert.Single(Engine.Output);
    }
}
