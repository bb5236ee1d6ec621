/*
 * Builds each scene in code. Build resets the registry, makes one camera and SettingPanel shared
 * by the scene, then calls that scene's builder. Each builder makes a manager and lets Fill create
 * objects for its public fields from a spec of counts and values. The builder then parents, hides
 * and locks those objects and wires taps, drags and UnityEvents to the manager's methods. Every
 * object made through Obj is registered in Paths under the field path that made it, and Program's
 * Find and Name address objects through that registry. Children and Path depend on it, so a parent
 * must exist in Paths before children are added under it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.Ads.Debugging;

/// <summary>
/// Builds each scene as the Unity scene would hold it: an object for each field that names one,
/// blank placeholder sprites, the Inspector values, and taps, drags and UnityEvents wired to the
/// managers' public methods. Paths are the field paths that filled the objects.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Maps field path to object for the current scene only, and is cleared by Build. A later Obj
    /// with the same path replaces the earlier entry.
    /// </summary>
    public static readonly Dictionary<string, GameObject> Paths = new Dictionary<string, GameObject>();
    public static string Current;
    /// <summary>
    /// Counts Build calls. Program compares it before and after a command to see whether a scene
    /// was loaded.
    /// </summary>
    public static int Loads;
    /// <summary>
    /// Counts the objects made since the last Build, and spaces root objects 20 units apart along
    /// x.
    /// </summary>
    static int placed;
    /// <summary>
    /// Make hands these two objects to every SettingsManager and Camera field in the scene instead
    /// of making new ones.
    /// </summary>
    static SettingsManager settings;
    static Camera camera;

    /// <summary>
    /// The keys are the only names that load accepts, and Build calls the matching action after the
    /// common objects exist.
    /// </summary>
    static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
    {
        ["Home"] = Home, ["Menu"] = Menu, ["Toys"] = Toys, ["Prodect"] = Prodect, ["Fridge"] = Fridge,
        ["FruitCut"] = FruitCut, ["JamMix"] = JamMix, ["Cream"] = Cream, ["DonutRoll"] = DonutRoll,
        ["Fry"] = Fry, ["Decor"] = Decor, ["Box"] = Box, ["Money"] = Money, ["Eat"] = Eat, ["Prize"] = Prize,
    };

    public static IEnumerable<string> Names { get { return builders.Keys; } }

    /// <summary>
    /// The name must be a key of builders; Run checks Names before this is reached. Settings is
    /// made and filled before the builder runs, so every manager filled later gets it. Paths is
    /// cleared first, so the settings' own field objects belong to the new scene.
    /// </summary>
    public static void Build(string name)
    {
        Paths.Clear();
        placed = 0;
        Current = name;
        Loads++;
        camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -100);
        settings = new GameObject("SettingPanel").AddComponent<SettingsManager>();
        // particleClips and clips become sixteen-element arrays, and Make creates each element by
        // its type.
        Fill(settings, "", "particleClips=16 clips=16");
        builders[name]();
    }

    // ---- building blocks ----

    /// <summary>A placeholder object with a blank sprite, at a place of its own.</summary>
    static GameObject Obj(string path, GameObject parent = null)
    {
        // The path is both the object's name and its Paths key. A root object goes at x 20 ×
        // placed, so the third object made sits at x 60.
        var go = new GameObject(path);
        go.AddComponent<Image>().sprite = Sprite.Placeholder(path);
        placed++;
        go.transform.SetParent(parent == null ? null : parent.transform, false);
        // For a child, the position is set after SetParent, so childCount already includes it. The
        // first child sits at y 20 and the second at y 40.
        go.transform.localPosition = parent == null ? new Vector3(20 * placed, 0, 0) : new Vector3(0, 20 * parent.transform.childCount, 0);
        Paths[path] = go;
        return go;
    }

    static GameObject[] Children(GameObject parent, int count)
    {
        // Children are named by the parent's path plus /index, for example fruitSlice[0]/2. Path
        // throws if the parent was never registered.
        return Enumerable.Range(0, count).Select(i => Obj(Path(parent) + "/" + i, parent)).ToArray();
    }

    /// <summary>
    /// Searches Paths linearly, and First throws InvalidOperationException when the object is not
    /// registered.
    /// </summary>
    static string Path(GameObject go) { return Paths.First(p => p.Value == go).Key; }

    /// <summary>
    /// An existing component is reused, so two Click calls on one object add both listeners to the
    /// same Button.
    /// </summary>
    static T Add<T>(GameObject go) where T : Component, new() { return go.GetComponent<T>() ?? go.AddComponent<T>(); }

    /// <summary>Fills every public field as the Inspector would; spec gives counts and values.</summary>
    static void Fill(object manager, string prefix, string spec = "")
    {
        // spec is a space-separated list of name=value pairs. A pair without '=' fails on a[1],
        // and a repeated name fails in ToDictionary. For example, Panel=2 gives Make the value 2
        // for the field Panel.
        Dictionary<string, string> values = spec.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => s.Split('=', 2)).ToDictionary(a => a[0], a => a[1]);
        foreach (var f in manager.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
        {
            values.TryGetValue(f.Name, out string v);
            // The current value is passed in so Make can keep what the manager already holds. A
            // null result means the field is left as it is.
            object made = Make(f.FieldType, prefix + f.Name, v, f.GetValue(manager));
            if (made != null) f.SetValue(manager, made);
        }
    }

    static object Make(Type t, string path, string v, object current)
    {
        if (t.IsArray)
        {
            Type e = t.GetElementType();
            // For a primitive or string element type, the value is a comma list converted item by
            // item with the invariant culture, so 1,5,10 gives three elements. With no value, an
            // existing array is kept; otherwise an empty one is made.
            if (Simple(e))
            {
                if (v == null) return current ?? Array.CreateInstance(e, 0);
                string[] items = v.Split(',', StringSplitOptions.RemoveEmptyEntries);
                var simple = Array.CreateInstance(e, items.Length);
                for (int i = 0; i < items.Length; i++) simple.SetValue(Convert.ChangeType(items[i], e, CultureInfo.InvariantCulture), i);
                return simple;
            }
            // For other element types, the value is a count. Panel=2 gives two elements made by
            // Make with the paths Panel[0] and Panel[1]. With no count, an existing array is kept;
            // otherwise the field gets an empty array.
            var a = Array.CreateInstance(e, v == null ? 0 : int.Parse(v));
            for (int i = 0; i < a.Length; i++) a.SetValue(Make(e, path + "[" + i + "]", null, null), i);
            return v == null && current != null ? null : a;
        }
        // A List<int> is made only from a comma list; with no value the field is left unchanged.
        if (t == typeof(List<int>)) return v == null ? null : v.Split(',').Select(int.Parse).ToList();
        // A string with neither a value nor a current value becomes empty. Other simple fields
        // keep their value unless the spec gives one.
        if (Simple(t)) return v != null ? Convert.ChangeType(v, t, CultureInfo.InvariantCulture) : t == typeof(string) && current == null ? "" : null;
        // A reference that is already set is kept, and only unset fields are created by type
        // below.
        if (current != null) return null;
        if (t == typeof(GameObject)) return Obj(path);
        if (t == typeof(Sprite)) return Sprite.Placeholder(path);
        if (t == typeof(AudioClip)) return new AudioClip { name = path };
        if (t == typeof(UnityEvent)) return new UnityEvent();
        if (t == typeof(Color)) return Color.white;
        if (t == typeof(SettingsManager)) return settings;
        if (t == typeof(Camera)) return camera;
        // A Transform field gets the transform of a new registered object, so Path can later find
        // its GameObject.
        if (typeof(Transform).IsAssignableFrom(t)) return Obj(path).transform;
        if (!typeof(Component).IsAssignableFrom(t)) return null;
        // Any other component type gets its own registered object. The component is fetched if Obj
        // already added it, as with Image, or added otherwise. Both happen through reflection,
        // since the type is only known at run time. A non-component type with no case above is
        // left unset.
        GameObject go = Obj(path);
        return typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(t).Invoke(go, null)
            ?? typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
    }

    /// <summary>
    /// Covers primitive types such as int, float and bool, plus string.
    /// </summary>
    static bool Simple(Type t) { return t.IsPrimitive || t == typeof(string); }

    static void Hide(params GameObject[] objs) { foreach (GameObject o in objs) o.SetActive(false); }
    /// <summary>
    /// Turns dragging off for each object with EnableDrag(false); a tap can still be wired
    /// afterwards, as Money does with dra.
    /// </summary>
    static void Lock(params GameObject[] objs) { foreach (GameObject o in objs) o.EnableDrag(false); }
    /// <summary>
    /// SetParent is called with one argument, which keeps each object's world position.
    /// </summary>
    static void Under(GameObject parent, params GameObject[] objs) { foreach (GameObject o in objs) o.transform.SetParent(parent.transform); }
    static void Name(string name, params GameObject[] objs) { foreach (GameObject o in objs) o.name = name; }
    static void On(UnityEvent e, UnityAction call) { e.AddListener(call); }
    static void Click(GameObject go, UnityAction call) { Add<Button>(go).onClick.AddListener(call); }
    /// <summary>
    /// The scene name is captured, so SceneManager loads it when the button is tapped.
    /// </summary>
    static void Load(GameObject button, string scene) { Click(button, () => SceneManager.LoadScene(scene)); }
    /// <summary>
    /// call receives the event data's selectedObject. Several entries added to one object share a
    /// single EventTrigger, because Add reuses it.
    /// </summary>
    static void Trigger(GameObject go, EventTriggerType type, Action<GameObject> call)
    {
        var entry = new EventTrigger.Entry { eventID = type };
        entry.callback.AddListener(e => call(e.selectedObject));
        Add<EventTrigger>(go).triggers.Add(entry);
    }
    /// <summary>
    /// The three handlers become BeginDrag, Drag and EndDrag entries on the same object.
    /// </summary>
    static void Drags(GameObject go, Action<GameObject> begin, Action<GameObject> drag, Action<GameObject> end)
    {
        Trigger(go, EventTriggerType.BeginDrag, begin);
        Trigger(go, EventTriggerType.Drag, drag);
        Trigger(go, EventTriggerType.EndDrag, end);
    }
    /// <summary>
    /// Places objects in a row starting at "at", gap apart in x. For example, at (0,-100) with gap
    /// 2, three objects land at x 0, 2 and 4.
    /// </summary>
    static GameObject[] Layout(Vector3 at, float gap, params GameObject[] objs)
    {
        for (int i = 0; i < objs.Length; i++) objs[i].transform.position = at + new Vector3(gap * i, 0, 0);
        return objs;
    }
    /// <summary>
    /// Managers are plain root objects. They get no Image, are not added to Paths, and do not
    /// advance placed.
    /// </summary>
    static T Manager<T>(string name) where T : MonoBehaviour, new() { return new GameObject(name).AddComponent<T>(); }

    // ---- the scenes ----

    static void Home()
    {
        var home = Manager<HomeManager>("HomeManager");
        // Panel=2 makes Panel[0] and Panel[1]. The play button goes under the first panel, and the
        // scan parts are moved under the second, which starts hidden.
        Fill(home, "", "Panel=2");
        var play = Obj("PlayBtn", home.Panel[0]);
        Under(home.Panel[1], home.scanner, home.MachineBtn, home.scan, home.finger, home.yes, home.no, home.timeDisp, home.scanDisp, home.nextBtn);
        Hide(home.Panel[1], home.scan, home.finger, home.yes, home.no, home.scanDisp, home.nextBtn);
        Click(play, home.PlayBtnClick);
        // Press and release call different methods, so the down and up commands drive placeFinger
        // and takeFinger separately.
        Trigger(home.MachineBtn, EventTriggerType.PointerDown, _ => home.placeFinger());
        Trigger(home.MachineBtn, EventTriggerType.PointerUp, _ => home.takeFinger());
        Load(home.nextBtn, "Menu");

        var reward = Manager<RewardManager>("RewardManager");
        Fill(reward, "", "rewardBtns=3 rewardObjs=3 rewardName=HomeRewards rewardLength=3 rewardOnStart=true alignWithObj=true");
        Hide(reward.adPop1, reward.adPop2);
        // foreach gives each iteration its own b, so each reward button passes itself to
        // rewardAdClick.
        foreach (GameObject b in reward.rewardBtns) Click(b, () => reward.rewardAdClick(b));
        Click(Obj("adPop1/Yes", reward.adPop1), reward.closeAndPlayAd);
        Click(Obj("adPop2/Close", reward.adPop2), () => reward.adPop2.SetActive(false));
        Manager<AdHandlerDebugger>("AdHandlerDebugger");
    }

    static void Menu()
    {
        // CleaningManager starts first: its Start names the drag objects that Steps[0] uses.
        var clean = Manager<CleaningManager>("CleaningManager");
        // The Clean. prefix keeps these field paths apart from MenuCleanManager's unprefixed ones,
        // so a field name both managers share maps to two distinct paths.
        Fill(clean, "Clean.", "CleanObjects=2 DragObjects=5 DragHit=2 DragEndObjs=2 waters=3 dusts=3 CleanParticle=2 dragItemsSeperator=23 cleaningOrder=01 isSelfStart=false");
        Layout(new Vector3(0, -100, 0), 2, clean.waters);
        Layout(new Vector3(0, -200, 0), 2, clean.dusts);
        Hide(clean.loader, clean.dragItemPopup);
        // Drag objects and clean objects each get their own begin, drag and end handlers on
        // CleaningManager.
        foreach (GameObject o in clean.DragObjects) Drags(o, clean.beginDragItems, _ => clean.onDragItems(), _ => clean.EndDragItems());
        foreach (GameObject o in clean.CleanObjects) Drags(o, clean.BeginClean, _ => clean.onDrag(), _ => clean.EndClean());

        var menu = Manager<MenuCleanManager>("MenuCleanManager");
        Fill(menu, "", "btns=4 moveChars=2 movePos1s=2 popups=2 popupImgs=2 charEyes=6 modelPartImgs=6 doorSprs=2 charSprs=3 Steps=1 popupDonutSprs=7");
        Hide(menu.nextBtn, menu.moreBtn, menu.hAd, menu.arrow, menu.openBtn);
        // The model part images are components, so their GameObjects are what gets hidden.
        Hide(menu.popups.Concat(menu.charEyes).Concat(menu.modelPartImgs.Select(i => i.gameObject)).ToArray());
        Lock(menu.btns.Concat(menu.moveChars).Append(menu.compBtn).ToArray());
        // These two events link the managers: menu step 0 starts cleaning, and finished cleaning
        // moves the menu to its next step.
        On(menu.Steps[0], clean.InitGame);
        On(clean.onCompleteCleaning, menu.GotoNextStep);
        Click(menu.openBtn, menu.OpenDoor);
        for (int i = 0; i < 2; i++)
        {
            // n copies i because the lambda runs at tap time. By then the shared loop variable
            // would read 2 for both characters.
            int n = i;
            Click(menu.moveChars[i], () => { menu.SetFridge(n); SceneManager.LoadScene("Fridge"); });
        }
        Load(menu.btns[1], "Toys");
        Load(menu.btns[2], "Prodect");
        // The fourth step's scene is not among these scripts: its button stands in for it.
        Click(menu.btns[3], () => { CommonManager.isMenuStepComplete[3] = true; menu.GotoNextStep(); });
        Load(menu.compBtn, "Eat");
    }

    static void Toys()
    {
        var clean = Manager<ToyCleanControl>("ToyCleanControl");
        // Fill creates cleanObjs[0]. It becomes the towel, and the path Clean.towel is pointed at
        // it so commands can use either name.
        Fill(clean, "Clean.", "cleaningOrder=0 animals=2 animalParts=2 cleanObjs=1 dust=3 cleanParticles=1");
        clean.towel = clean.cleanObjs[0];
        Paths["Clean.towel"] = clean.towel;
        // The towel's object name becomes "0".
        Name("0", clean.towel);
        Layout(new Vector3(0, -100, 0), 2, clean.dust);
        Under(clean.gameObject, clean.model, clean.modelPos, clean.loader, clean.bar, clean.towel, clean.cleanParticles[0].gameObject);
        Under(clean.model, clean.dust);
        Hide(clean.arrow, clean.loader);
        Drags(clean.towel, clean.BeginDrag, _ => clean.onDrag(), _ => clean.EndDrag());

        var drag = Manager<ToyDragControl>("ToyDragControl");
        Fill(drag, "Drag.", "animals=2 animalParts=2 dragItems=3 dragItemsEnd=3");
        Under(drag.gameObject, drag.model, drag.modelPos, drag.runObj);
        Under(drag.gameObject, drag.dragItems);
        Under(drag.model, drag.dragItemsEnd);
        Hide(drag.arrow, drag.runObj);
        // The drag and monkey controls are passed false through VisibleObj here; the clean control
        // is not.
        drag.gameObject.VisibleObj(false);
        for (int i = 0; i < drag.dragItems.Length; i++)
        {
            // Each drag item's object name is its index, 0 to 2.
            Name(i.ToString(), drag.dragItems[i]);
            Drags(drag.dragItems[i], drag.BeginDrag, _ => drag.Drag(), _ => drag.EndDrag());
        }

        var monkey = Manager<ToyMonkeyControl>("ToyMonkeyControl");
        Fill(monkey, "Monkey.", "animals=1 animalParts=1 stetchSprs=5");
        Under(monkey.gameObject, monkey.model, monkey.modelPos, monkey.runObj, monkey.pin, monkey.stetch);
        Hide(monkey.arrow, monkey.runObj);
        monkey.gameObject.VisibleObj(false);
        Drags(monkey.pin, monkey.BeginDrag, _ => monkey.Drag(), _ => monkey.EndDrag());

        var setup = Manager<ToysetupManager>("ToysetupManager");
        Fill(setup, "", "Steps=3");
        Hide(setup.nextBtn, setup.moreBtn, setup.hAd, setup.arrow);
        Load(setup.nextBtn, "Menu");
        // Steps[0] to Steps[2] start the clean, drag and monkey controls' popups in that order.
        On(setup.Steps[0], clean.StartPopup);
        On(setup.Steps[1], drag.StartPopup);
        On(setup.Steps[2], monkey.StartPopup);
        // The three controls share the same wiring. Their animals cannot be dragged, a tap on one
        // shows that control's popup, and its OnComplete advances the setup step.
        foreach (var (animals, showPopup, done) in new (GameObject[], UnityAction, UnityEvent)[] {
            (clean.animals, clean.ShowPopup, clean.OnComplete), (drag.animals, drag.ShowPopup, drag.OnComplete), (monkey.animals, monkey.ShowPopup, monkey.OnComplete) })
        {
            Lock(animals);
            foreach (GameObject a in animals) Click(a, showPopup);
            On(done, setup.GotoNextStep);
        }
    }

    static void Prodect()
    {
        var prodect = Manager<ProdectManager>("ProdectManager");
        Fill(prodect, "", "Steps=3");
        Add<Animator>(prodect.panel3Drag);
        Hide(prodect.nextBtn, prodect.moreBtn, prodect.hAd);
        Load(prodect.nextBtn, "Menu");
        // Each step puts one product out; tapping it finishes the step, and the drag panel offers the next.
        for (int i = 0; i < prodect.Steps.Length; i++)
        {
            // product is declared inside the loop, so each pair of lambdas holds its own object.
            GameObject product = Obj("products[" + i + "]");
            Hide(product);
            On(prodect.Steps[i], () => { prodect.panel3Drag.SetActive(false); prodect.dragObjs.SetActive(false); product.SetActive(true); });
            Click(product, () => { product.SetActive(false); prodect.GotoNextStep(); });
        }
        // curStep is read when the tap happens, so the drag panel raises whichever step is current
        // then.
        Click(prodect.dragObjs, () => prodect.Steps[prodect.curStep].Invoke());
    }

    static void Fridge()
    {
        var fridge = Manager<FridgeManager>("FridgeManager");
        Fill(fridge, "", "nextBtns=2 doors=2 tableObjs=3 tableObjs1=3 fridgeObjs=3 fridgeObjs1=3 doorOpenSprs=2 doorCloseSprs=2");
        // Fill does not fill the fields of the component it makes for dragMngr, so the event is
        // made here before a listener is added.
        fridge.dragMngr.onCompleteDragItem = new UnityEvent();
        On(fridge.dragMngr.onCompleteDragItem, fridge.EnableDoor1);
        // Raising DragObjs starts the drag manager through InitGame.
        On(fridge.DragObjs, fridge.dragMngr.InitGame);
        Under(fridge.tableObj1, fridge.tableObjs);
        Under(fridge.tableObj2, fridge.tableObjs1);
        Under(fridge.fridgeObjParent, fridge.fridgeObjs);
        Under(fridge.fridgeObjParent2, fridge.fridgeObjs1);
        Hide(fridge.tableObjs.Concat(fridge.tableObjs1).Concat(fridge.nextBtns).ToArray());
        Hide(fridge.tableObj1, fridge.tableObj2, fridge.arrow, fridge.moreBtn, fridge.hAd);
        for (int i = 0; i < 2; i++)
        {
            int n = i;
            Click(fridge.doors[i], () => fridge.DoorControl(n));
        }
        // All six fridge items drag through the drag manager's handlers.
        foreach (GameObject o in fridge.fridgeObjs.Concat(fridge.fridgeObjs1))
            Drags(o, fridge.dragMngr.beginDragItems, _ => fridge.dragMngr.onDragItems(), _ => fridge.dragMngr.EndDragItems());
        // The first next button leads to DonutRoll and the second to FruitCut.
        Load(fridge.nextBtns[0], "DonutRoll");
        Load(fridge.nextBtns[1], "FruitCut");
    }

    static void FruitCut()
    {
        var cut = Manager<FruitCut>("FruitCut");
        Fill(cut, "", "Fruits=3 Knife=6 line=6 fruitsRBD=9");
        foreach (GameObject k in cut.Knife) Add<Animator>(k);
        // The knife tool is the only draggable object in this scene.
        Under(cut.InnerParent, cut.knifeTool);
        Hide(cut.Knife.Concat(cut.line).ToArray());
        Hide(cut.AD, cut.nextBtn, cut.moreBtn);
        Drags(cut.knifeTool, _ => cut.beginDrag(), _ => cut.onDrag(), _ => cut.EndDrag());
        Load(cut.nextBtn, "JamMix");
    }

    static void JamMix()
    {
        var jam = Manager<JamMix>("JamMix");
        Fill(jam, "", "TableItems=4 BowlItems=4 BowlItemsAnim=4 fruitSlice=3 whiskSpr=2 JamSprite=3 AnimTime=1,1,1,1 ItemSeperator=3,1 MixingToolID=3 isCustomMode=true");
        // Fill left DragItems empty because the spec gives no count, so it gets one null slot per
        // table item here.
        jam.DragItems = new GameObject[jam.TableItems.Length];
        // Each fruit slice holder gets three registered children, fruitSlice[i]/0 to /2.
        foreach (GameObject slices in jam.fruitSlice) Children(slices, 3);
        Add<Animator>(jam.Panel);
        Hide(jam.fruitSlice.Append(jam.Panel).Append(jam.MixPart).ToArray());
        Hide(jam.AD, jam.nextBtn, jam.moreBtn);
        On(jam.CustomEvent, jam.hideObjAndShowPanel);
        foreach (GameObject o in jam.TableItems) Drags(o, jam.BeginDragItems, _ => jam.onDragItems(), _ => jam.DropItems());
        for (int i = 0; i < jam.whiskSpr.Length; i++)
        {
            int n = i;
            // whiskSpr=2 gives two whisk buttons, Panel/0 and Panel/1. n copies i for the same
            // reason as in Menu.
            Click(Obj("Panel/" + i, jam.Panel), () => jam.selectWhisk(n));
        }
        Load(jam.nextBtn, "Cream");
    }

    static void Cream()
    {
        var cream = Manager<CreamManager>("CreamManager");
        Fill(cream, "", "jarFills=3 jarBtns=3 donetSprs=4 creamSprs=24 jarSprs=3 fillSprs=3 jarPartileClrs=3");
        // The three jar buttons sit under jarBtn, and the glass and fill sit under the animated
        // jar.
        Under(cream.jarBtn, cream.jarBtns);
        Under(cream.animJar, cream.animJarGlass, cream.animJarFill);
        Hide(cream.nextBtn, cream.moreBtn, cream.hAd, cream.arrow, cream.cream, cream.popup, cream.animJar);
        for (int i = 0; i < cream.jarBtns.Length; i++)
        {
            int n = i;
            Click(cream.jarBtns[i], () => cream.JarControl(n));
        }
        // The popup's Yes calls SetFridge before loading Fridge.
        Click(Obj("popup/Yes", cream.popup), () => { cream.SetFridge(); SceneManager.LoadScene("Fridge"); });
        Load(cream.nextBtn, "Decor");
    }

    static void DonutRoll()
    {
        var roll = Manager<DonutRoll>("DonutRoll");
        Fill(roll, "", "Tools=3 MaxRollCount=2 bottomSpr=3 cutSpr=3 DonutFinalSpr=3 DyeHandleSpr=3 DyeMoldSpr=3");
        // These objects get names of the form number-number; the tools become 0-2, 1-2 and 2-2.
        Name("0-0", roll.Bowl);
        Name("0-1", roll.roller);
        Name("0-3", roll.CutPiece);
        for (int i = 0; i < roll.Tools.Length; i++) Name(i + "-2", roll.Tools[i]);
        roll.doughFinal.SetScale(0.4f);
        Add<Animator>(roll.DyeLarge);
        Hide(roll.doughSmall, roll.doughFinal, roll.loader, roll.DyeLarge, roll.DoughBottom, roll.CutPiece, roll.DonutFinal, roll.arrow, roll.AD, roll.nextBtn, roll.moreBtn);
        // The three tools, the bowl, the roller and the cut piece all share one set of drag
        // handlers.
        foreach (GameObject o in roll.Tools.Concat(new[] { roll.Bowl, roll.roller, roll.CutPiece }))
            Drags(o, roll.beginDragObj, _ => roll.onDragObj(), _ => roll.EndDragObj());
        Click(roll.DyeLarge, roll.cutDonutShape);
        Load(roll.nextBtn, "Fry");
    }

    static void Fry()
    {
        var fry = Manager<FryManager>("FryManager");
        Fill(fry, "", "machineBtnSprs=2 donet1Sprs=4 donet2Sprs=4");
        // Two of the donuts sit under the plate, which starts hidden.
        Under(fry.plate, fry.donet1, fry.donet4);
        Hide(fry.arrow, fry.loadbar, fry.runObj, fry.nextBtn, fry.moreBtn, fry.hAd, fry.plate, fry.donet2, fry.donet3, fry.donet4, fry.particle, fry.cableEnd);
        Lock(fry.machineBtn, fry.donet1, fry.donet3);
        fry.pinAC.enabled = false;
        // The cable and two donuts drag with the same three handlers, while machineBtn takes only
        // taps.
        foreach (GameObject o in new[] { fry.cable, fry.donet1, fry.donet3 }) Drags(o, fry.BeginDrag, _ => fry.Drag(), _ => fry.EndDrag());
        Click(fry.machineBtn, fry.ShowPlate);
        Load(fry.nextBtn, "Cream");
    }

    /// <summary>The props panel of Decor and Box: items that drag onto the model and a pool of reward buttons.</summary>
    static void Props(GameObject parent, GameObject rewardParent, int items, int rewards, Action<GameObject> begin, UnityAction drag, UnityAction end, Action<GameObject> unlock)
    {
        // Both loops use Children, so parent and rewardParent must already be in Paths. Each
        // ObjManager's btn points back at its own object.
        foreach (GameObject item in Children(parent, items))
        {
            Add<ObjManager>(item).btn = item;
            Drags(item, begin, _ => drag(), _ => end());
        }
        foreach (GameObject b in Children(rewardParent, rewards))
        {
            Add<ObjManager>(b).btn = b;
            Click(b, () => unlock(b));
        }
    }

    static void Decor()
    {
        var decor = Manager<DonutDecorManager>("DonutDecorManager");
        Fill(decor, "", "panel3PropsCount=6 hitValue=3 levelMode=Decor isRewardAvailable=true defaultStart=true modelParts=5 popups=2 jarFills=3 p3Groups=42,42,42,42,42 particles=2 propsGaps=5,5,5,5,5 rewardIds=2,9 modelPropsSpr=30 panel3PropsSpr=30 donetSprs=4 creamSprs=24 part0Sprs=24 part1Sprs=24 part2Sprs=24 part3Sprs=24 part4Sprs=24");
        ((RectTransform)decor.panel3.transform).sizeDelta = new Vector2(300, 700);
        foreach (GameObject p in new[] { decor.panel2, decor.panel3, decor.panel3S }) Add<Animator>(p);
        Props(decor.Panel3PropsParent, decor.rewardBtnsParent, 4, 2, decor.BeginDrag, decor.OnDrag, decor.EndDrag, decor.UnlockReward);
        // The panel3Content children get an ObjManager but no handlers.
        foreach (GameObject item in Children(decor.panel3Content.gameObject, 4)) Add<ObjManager>(item).btn = item;
        Under(decor.panel3, decor.Panel3PropsParent, decor.p3BtnUp, decor.p3BtnDown);
        Hide(decor.modelParts.Concat(decor.popups).ToArray());
        Hide(decor.doneBtn, decor.nextBtn, decor.hAd, decor.moreBtn, decor.panel2G2);
        for (int i = 0; i < decor.modelParts.Length; i++)
        {
            int n = i;
            // One panel2 button per model part opens that part's props, so five parts give
            // panel2/0 to panel2/4.
            Click(Obj("panel2/" + i, decor.panel2), () => decor.ShowPanel3Props(n));
        }
        // The down and up buttons pass -1 and -2 to ShowPanel3Props, where the part buttons pass 0
        // to 4.
        Click(decor.p3BtnDown, () => decor.ShowPanel3Props(-1));
        Click(decor.p3BtnUp, () => decor.ShowPanel3Props(-2));
        Click(decor.p2BtnUp, () => decor.ShowPanel2Content(0));
        Click(decor.p2BtnDown, () => decor.ShowPanel2Content(1));
        Scrollbar scroll = Add<Scrollbar>(Obj("Scroll2", decor.panel2));
        // The scrollbar passes itself to Scroll2 whenever its value changes.
        scroll.onValueChanged.AddListener(_ => decor.Scroll2(scroll));
        Click(decor.doneBtn, decor.LevelFinished);
        On(decor.OnComplete, decor.LevelFinished1);
        Load(decor.nextBtn, "Box");
        VideoPopups(decor.videoAdObj, decor.popups, decor.PlayVideoAds, decor.VideoAdComplete, decor.VideoAdAvailable);
    }

    /// <summary>The reward popups of Decor and Box (0: play a video, 1: none to give), each with Close, and the video bridge.</summary>
    static void VideoPopups(GameObject videoAdObj, GameObject[] popups, UnityAction play, UnityAction complete, UnityAction available)
    {
        // popups[0] gets a Play button, and every popup gets a Close button that only hides it.
        Click(Obj("popups[0]/Play", popups[0]), play);
        foreach (GameObject p in popups) Click(Obj(Path(p) + "/Close", p), () => p.SetActive(false));
        var video = videoAdObj.AddComponent<VideoAdsManager>();
        // Fill with an empty spec creates the manager's UnityEvent fields, which must exist before
        // On adds listeners to them.
        Fill(video, "");
        On(video.OnComplete, complete);
        On(video.OnAvailable, available);
        // OnNotReady shows popups[1].
        On(video.OnNotReady, () => popups[1].SetActive(true));
    }

    static void Box()
    {
        var box = Manager<BoxManager>("BoxManager");
        Fill(box, "", "topSprs=6 leftSprs=6 leftHSprs=6 rightSprs=6 rightHSprs=6 ribben2Sprs=6 panel3PropsCount=6 hitValue=3 defaultStart=true levelMode=Box isRewardAvailable=true rewardIds=2,8 modelParts=3 popups=2 modelPartImgs=7 particles=2 modelPropsSpr=18 panel3PropsSpr=18 propsGaps=5,5,5 p3Groups=42,42,42");
        ((RectTransform)box.panel3.transform).sizeDelta = new Vector2(300, 700);
        Add<Animator>(box.panel3);
        // sideBtns is built from three existing objects, and each button passes its index to
        // SideControl.
        box.sideBtns = new[] { box.left, box.right, box.ribben1 };
        Props(box.Panel3PropsParent, box.rewardBtnsParent, 4, 2, box.BeginDrag, box.OnDrag, box.EndDrag, box.UnlockReward);
        Under(box.panel3, box.Panel3PropsParent, box.p3BtnUp, box.p3BtnDown);
        // The model part images are components, so their GameObjects are moved under donet.
        Under(box.donet, box.modelPartImgs.Select(i => i.gameObject).ToArray());
        Hide(box.modelParts.Concat(box.popups).ToArray());
        Hide(box.nextBtn, box.moreBtn, box.hAd, box.arrow, box.top, box.donet, box.doneBtn);
        Lock(box.sideBtns);
        for (int i = 0; i < box.sideBtns.Length; i++)
        {
            int n = i;
            Click(box.sideBtns[i], () => box.SideControl(n));
        }
        Click(box.p3BtnDown, () => box.ShowPanel3Props(-1));
        Click(box.p3BtnUp, () => box.ShowPanel3Props(-2));
        Click(box.doneBtn, box.ChangePart);
        Load(box.nextBtn, "Money");
        VideoPopups(box.videoAdObj, box.popups, box.PlayVideoAds, box.VideoAdComplete, box.VideoAdAvailable);
    }

    static void Money()
    {
        var money = Manager<MoneyManager>("MoneyManager");
        Fill(money, "", "moneyies=4 customers=1 Eye=3 chars=1 moeneySprs=4 charSprs=3 rsVals=1,5,10,20");
        Add<ObjManager>(money.moneyObj).btn = money.moneyObj;
        // dragBill gets an ObjManager whose btn is left unset.
        Add<ObjManager>(money.dragBill);
        // Both money items drag with the same begin and drag handlers but end in different hit
        // tests.
        Drags(money.moneyObj, money.BeginDrag, money.OnDrag, money.HitTest);
        Drags(money.dragBill, money.BeginDrag, money.OnDrag, money.HitTest1);
        Hide(money.Eye.Append(money.moneyObj).ToArray());
        Hide(money.nextBtn, money.arrow, money.hand, money.bill, money.dragBill);
        Lock(money.dra);
        // dra cannot be dragged but still takes a tap.
        Click(money.dra, money.AnimDra);
        Load(money.nextBtn, "Menu");
    }

    static void Eat()
    {
        var eat = Manager<EatCompetition>("EatCompetition");
        Fill(eat, "", "chars=3 donut=3 countBar=3 Eye=9 charSpr=3 donutSpr=6 countTxt=3 donutCount=0,0,0");
        Hide(eat.countBar.Concat(eat.Eye).ToArray());
        Hide(eat.nextBtn, eat.moreBtn, eat.AD);
        Click(Obj("popup/Start", eat.popup), eat.StartEating);
        // Only donut[1] has a handler: ending a drag on it calls eatDonut(1).
        Trigger(eat.donut[1], EventTriggerType.EndDrag, _ => eat.eatDonut(1));
        Load(eat.nextBtn, "Prize");
    }

    static void Prize()
    {
        var prize = Manager<PrizeIssue>("PrizeIssue");
        // Fill makes the three characters and nine eyes, and all of the eyes start hidden.
        Fill(prize, "", "chars=3 Eye=9 charSpr=3");
        Hide(prize.Eye);
        Load(prize.nextBtn, "Menu");
    }
}
