// Scene builders for the dig, assembly and dinosaur scenes (Gobi_E_03, Gobi_E_04, Gobi_E_05) and the prefabs they load.
using UnityEngine;
using Spine.Unity;

/// <summary>
/// Builds the dig, assembly and walking scenes, plus every dinosaur prefab, in code. Register must
/// run first: it files each builder under its scene or prefab name in Engine's tables, and nothing
/// is built until that name is asked for. Each scene builder calls Chosen first, so App.MgrData
/// holds a usable dinosaur number and name. It then adds a manager component and fills its fields
/// with objects made through Kit. Prefab names and dinosaur numbers both come from an entry's index
/// in Names, so reordering Names renumbers every dinosaur.
/// </summary>
public static class DinoScenes
{
    // m_DinosaurNum 1..6 -> m_DinosaurName, the prefab names and the companions' family (the shout coroutines' prefixes).
    public static readonly string[] Names = { "JianL", "KaiJiaoL", "BaoL", "LiangL", "JiaL", "XunMengL" };
    // m_CarNum 1..6 -> m_CarName, as the garage numbers them.
    static readonly string[] Cars = Kit.Cars;
    // The bones of every skeleton and their shadows' places (world units, the prefab at the origin).
    static readonly string[] Bones = { "Head", "Back", "Tail", "Legs" };
    /// <summary>
    /// Parallel to Bones: entry i is the shadow position of bone i. Both arrays must keep the same
    /// length and order, because Skeleton indexes them with one counter.
    /// </summary>
    static readonly Vector2[] BonePlaces = { new Vector2(2.5f, 2.5f), new Vector2(0, 2.5f), new Vector2(-2.5f, 2.5f), new Vector2(0, 1.25f) };
    /// <summary>
    /// Dig and Assembly both give these two sky colours to their managers, so the scenes share the
    /// same day and night tints.
    /// </summary>
    static readonly Color Day = new Color(0.55f, 0.8f, 1f), Night = new Color(0.1f, 0.12f, 0.3f);

    /// <summary>
    /// Call once before any of these scenes or prefabs is requested. The loop files 6 skeleton
    /// prefabs, 6 "d_" prefabs and 6 × 3 = 18 "dc_" companion prefabs. Calling it again only
    /// overwrites the same keys.
    /// </summary>
    public static void Register()
    {
        // Scene keys are case-sensitive dictionary keys here, so "Gobi_E_03" must match the name
        // the game asks for exactly.
        Engine.Scenes["Gobi_E_03"] = Dig;
        Engine.Scenes["Gobi_E_04"] = Assembly;
        Engine.Scenes["Gobi_E_05"] = Walk;
        for (int i = 0; i < Names.Length; i++)
        {
            // Copies into loop-local variables so that each lambda captures its own name and
            // number. If the lambdas captured i instead, they would all run after the loop ended
            // and see i = 6, one past the end of Names.
            string name = Names[i];
            // Dinosaur numbers are 1-based: index 0 becomes number 1, which is the range Chosen
            // accepts.
            int num = i + 1;
            Engine.Prefabs[name] = () => Skeleton(name);
            Engine.Prefabs["d_" + name] = () => LiveDinosaur(name, num);
            for (int k = 1; k <= 3; k++)
            {
                // Copied for the same reason as name: capturing k would leave every companion
                // lambda with the value 4.
                int member = k;
                Engine.Prefabs["dc_" + name + "_" + k] = () => Companion(name, member);
            }
        }
    }

    // The host stands in for the earlier choice (the drive level's head) when a user loads a scene directly:
    // dinosaur 1 only when no dinosaur was chosen, and its name when the number has none.
    static void Chosen()
    {
        // The change is made in place on the shared data object, so later readers of App.MgrData
        // see the corrected values.
        MgrData d = App.MgrData;
        // Checking the number first means an out-of-range number also resets a name that may not
        // be empty. For example, 0 or 7 both become number 1 with Names[0].
        if (d.m_DinosaurNum < 1 || d.m_DinosaurNum > Names.Length)
        {
            d.m_DinosaurNum = 1;
            d.m_DinosaurName = Names[0];
        }
        else if (string.IsNullOrEmpty(d.m_DinosaurName))
        {
            // A valid number with no name gets the matching entry. For example, number 4 with an
            // empty name gets Names[3].
            d.m_DinosaurName = Names[d.m_DinosaurNum - 1];
        }
    }

    /// <summary>
    /// Deactivates the object and hands it back, so creation and hiding fit in one expression.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// The MeshRenderer is added before the SkeletonAnimation on the same object. anim may be null,
    /// which leaves the animation name unset. Every animation made here loops.
    /// </summary>
    static SkeletonAnimation Spine(string name, GameObject parent, float x, float y, string anim = null)
    {
        GameObject go = Kit.Go(name, parent, x, y);
        go.AddComponent<MeshRenderer>();
        SkeletonAnimation sa = go.AddComponent<SkeletonAnimation>();
        sa._animationName = anim;
        sa.loop = true;
        return sa;
    }

    /// <summary>
    /// Adds a Rigidbody2D and returns the body itself, not the object, so callers can keep
    /// configuring it (freezeRotation, drag).
    /// </summary>
    static Rigidbody2D Body(GameObject go, bool kinematic, float mass = 1)
    {
        Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
        rb.isKinematic = kinematic;
        rb.mass = mass;
        return rb;
    }

    static GameObject Tagged(GameObject go, string tag)
    {
        go.tag = tag;
        return go;
    }

    // Gobi_E_03: the box slides in over the dug dinosaur; the dig button takes the player on.
    static void Dig()
    {
        Chosen();
        Kit.Camera();
        // The manager is added before its fields are filled, so every assignment below goes
        // straight into the live component.
        DigSceneManage dig = Kit.Go("DigSceneManage").AddComponent<DigSceneManage>();
        dig.m_Box = Kit.Sprite("Box", null, 0, -11, 10);
        Kit.Sprite("BoxSoil", dig.m_Box, 0, 0, 11);
        // One dig sprite per Names entry in the same order, so slot i belongs to dinosaur number i
        // + 1.
        dig.digDinosaur = new GameObject[Names.Length];
        for (int i = 0; i < Names.Length; i++)
        {
            // Copied per iteration so each deferred lambda builds its own sprite name, not the
            // last one.
            string name = "Dig" + Names[i];
            dig.digDinosaur[i] = Engine.Asset(() => Kit.Sprite(name, null, 0, 1, 5));
        }
        dig.haveNight = true;
        dig.daySkyColor = Day;
        dig.nightSkyColor = Night;
        dig.dayBackGround = Hidden(Kit.Sprite("DayBackground", null, 0, 0, -10));
        dig.nighBackGround = Hidden(Kit.Sprite("NightBackground", null, 0, 0, -10));
        GameObject button = Kit.Sprite("DigButton", null, 4.5f, -3, 20);
        Kit.Box(button, 1.5f, 1.5f);
        // The handler ignores the object that raised the click and always calls GotoAssemblyScene
        // on this scene's manager.
        UIEventListener.Get(button).onClick += go => dig.GotoAssemblyScene();
    }

    // Gobi_E_04: the bone box with its three points; the dinosaur's skeleton prefab is made by AssemblySceneManage.
    static void Assembly()
    {
        Chosen();
        Kit.Camera();
        AssemblySceneManage a = Kit.Go("AssemblySceneManage").AddComponent<AssemblySceneManage>();
        GameObject box = Kit.Sprite("SkeletonBox", null, 0, -11, 10);
        Kit.Sprite("BoxFront", box, 0, 0, 11);
        // Three points sit 3.75 apart at local x = -3.75, 0 and 3.75, all at height 3.4 inside the
        // box.
        for (int i = 0; i < 3; i++)
        {
            Kit.Go("Point_" + i, box, -3.75f + 3.75f * i, 3.4f);
        }
        a.m_Box = box;
        a.haveNight = true;
        a.daySkyColor = Day;
        a.nightSkyColor = Night;
        a.dayBackGround = Hidden(Kit.Sprite("DayBackground", null, 0, 0, -10));
        a.nighBackGround = Hidden(Kit.Sprite("NightBackground", null, 0, 0, -10));
    }

    // The prefab "<name>": DinosaurShow over its hidden skeleton, the bones (SkeletonItem adds their colliders) and their shadows.
    static GameObject Skeleton(string name)
    {
        // The root carries DinosaurShow and is the object the prefab lambda returns.
        GameObject root = Kit.Go(name);
        DinosaurShow show = root.AddComponent<DinosaurShow>();
        // shoutAudioName is the prefab name plus "Audio". Companion builds its first member's
        // audio name the same way.
        show._sA = Kit.Off(Spine("Skeleton", root, 0, 1.5f));
        show.shoutAudioName = name + "Audio";
        GameObject items = Kit.Go("SkeletonItems", root);
        items.AddComponent<SkeletonItemManage>();
        GameObject shadow = Kit.Sprite("SkeletonShadow", root, 0, 0, 20);
        show.skeletonShadow = shadow;
        // Each bone becomes two objects: a SkeletonItem under SkeletonItems, and a sprite of the
        // same name under the shadow at its BonePlaces position, with a 1.5 × 1.5 box.
        for (int i = 0; i < Bones.Length; i++)
        {
            GameObject item = Kit.Go(Bones[i] + "Bone", items);
            item.AddComponent<SkeletonItem>();
            Kit.Sprite(Bones[i], item);
            GameObject piece = Kit.Sprite(Bones[i], shadow, BonePlaces[i].x, BonePlaces[i].y, 20);
            Kit.Box(piece, 1.5f, 1.5f, true);
        }
        // Runs after the loop so the four shadow pieces exist. GetComponentsInChildren also
        // returns the shadow's own renderer, so the whole shadow becomes fully transparent while
        // staying active and in place.
        foreach (SpriteRenderer sr in shadow.GetComponentsInChildren<SpriteRenderer>())
        {
            sr.color = new Color(0, 0, 0, 0);
        }
        return root;
    }

    // Gobi_E_05, laid out left to right from the car's spawn (the camera starts at x = -211):
    // food, gift boxes, wood heap, gravel, stone bridge, the tool, its cordon, the brand, the reunion.
    static void Walk()
    {
        // Chosen runs before num is read, so num is always between 1 and 6 here.
        Chosen();
        Kit.ChosenCar();
        MgrData d = App.MgrData;
        int num = d.m_DinosaurNum;
        // The camera starts at the car spawn's x (-211). With isFollow false it stays there until
        // something switches following on.
        GameObject cam = Kit.Camera(-211, 0);
        FollowTarget follow = cam.AddComponent<FollowTarget>();
        follow.isFollow = false;
        follow.deviation = new Vector2(0, 2);
        // A single flat ground box 140 units wide, centred on x = -160, covers roughly x = -230 to
        // -90. That span contains every station placed below.
        Tagged(Kit.Box(Kit.Go("Terrain", null, -160, -3.5f), 140, 1).gameObject, "Terrain");

        DinosaurSceneManage m = Kit.Go("DinosaurSceneManage").AddComponent<DinosaurSceneManage>();
        // Both arrays follow Kit.Cars order, so slot i belongs to car number i + 1, the numbering
        // the garage uses.
        m.dino_CarObj = new GameObject[Cars.Length];
        m.carIcon = new GameObject[Cars.Length];
        m.d_CarSpawn = Kit.Go("CarSpawn", null, -211, -2).transform;
        Kit.Box(m.d_CarSpawn.gameObject, 6, 4, true);
        for (int i = 0; i < Cars.Length; i++)
        {
            string car = Cars[i];
            // Loop-local copies so each deferred SceneCar call gets its own car name and number.
            int n = i + 1;
            m.dino_CarObj[i] = Engine.Asset(() => SceneCar(car, n));
            // A named empty child for each car under the spawn point, offset 0.5 below it.
            Kit.Go(car, m.d_CarSpawn.gameObject, 0, -0.5f);
            // The icons are children of the camera and hidden at first. Each has a Spine child and
            // a ToysBag point on its "Car" sprite.
            GameObject icon = Hidden(Kit.Sprite(car + "Icon", cam, 0, 3.8f, 60));
            icon.AddComponent<IconCar>()._sA = Spine(car + "IconChild", icon, 0, 0.3f);
            Kit.Go("ToysBag", Kit.Sprite("Car", icon, 0, 0, 61), -0.5f, 0.2f);
            m.carIcon[i] = icon;
        }
        Kit.Go("CarPosition", null, -112, -2);
        // The dinosaur appears at x = -207, four units right of the car spawn.
        m.dinosaurSpawn = Kit.Go("DinosaurSpawn", null, -207, -2).transform;
        m.brand = Kit.Sprite("Brand", null, -150, -1.5f, 5);
        Kit.Box(m.brand, 1, 4, true);
        // The guide button rides on the camera and is tagged "UI" before its GuideButton is
        // attached.
        m._guideButton = Tagged(Kit.Sprite("GuideButton", cam, 0, -3, 70), "UI").AddComponent<GuideButton>();

        DinosaurReunite reunite = Kit.Go("DinosaurReunite", null, -140, -2).AddComponent<DinosaurReunite>();
        Kit.Box(reunite.gameObject, 1, 4, true);
        // Read after Chosen, so the reunion always has a dinosaur name.
        reunite.dinosaurName = d.m_DinosaurName;
        // Going right from the reunion trigger at -140: the reunion point at -128, then companion
        // points at -124 and -120.
        reunite.m_Point = Kit.Go("ReunitePoint", null, -128, -2);
        Kit.Box(reunite.m_Point, 1, 4, true);
        reunite.point_1 = Kit.Go("CompanionPoint_1", null, -124, -2);
        reunite.point_2 = Kit.Go("CompanionPoint_2", null, -120, -2);
        m._dinosaurReunite = reunite;

        Fruit("Fruit", Food.FoodKind.Fruit, null, -200, 1);
        Fruit("Apple", Food.FoodKind.Apple, null, -197, 1.5f);
        // One shared Toys parent. Both gift boxes below point at it through box.toys.
        GameObject toys = Kit.Go("Toys", null, -191, -2);
        foreach (string toy in new[] { "ToyBall", "ToyPlane" })
        {
            GameObject t = Tagged(Kit.Go(toy, toys), "Clickable");
            // Each toy starts at zero scale with a kinematic body, so it is invisible and unmoved
            // by physics until scripts change that.
            t.transform.localScale = Vector3.zero;
            Body(t, true);
            Kit.Off(Kit.Box(t, 1, 1, true));
            // The bobbing tween sits on the sprite child, so the toy's own box stays put while the
            // sprite moves between its start and 0.3 up.
            TweenPosition bob = Kit.Off(Kit.Sprite(toy + "Sprite", t, 0, 0, 40).AddComponent<TweenPosition>());
            bob.to = new Vector3(0, 0.3f, 0);
            bob.style = UITweener.Style.PingPong;
            t.AddComponent<DinosaurToys>();
        }
        for (int i = 1; i <= 2; i++)
        {
            // With i = 1 and 2, the boxes stand at x = -190 and -186.
            GameObject g = Tagged(Kit.Go("GiftBox_" + i, null, -194 + 4 * i, -2), "Clickable");
            Kit.Box(g, 1.5f, 1.5f, true);
            GiftBox box = g.AddComponent<GiftBox>();
            box._sA = Spine("GiftSkeleton_" + i, g, 0, 0, "animation");
            // Each box gets exactly two particle systems, named a and b.
            box._particle = new[] { Kit.Go("Confetti_" + i + "a", g).AddComponent<ParticleSystem>(), Kit.Go("Confetti_" + i + "b", g).AddComponent<ParticleSystem>() };
            box.particleColor = new BoxParticleColor[4];
            for (int k = 0; k < 4; k++)
            {
                // Four colour pairs that fade with k. For example, k = 0 gives (1, 0, 0.5) and (0,
                // 1, 0.5), and k = 3 gives (1, 0.75, 0.5) and (0.75, 1, 0.5).
                box.particleColor[k] = new BoxParticleColor { color = new[] { new Color(1, k / 4f, 0.5f), new Color(k / 4f, 1, 0.5f) } };
            }
            box.toys = toys;
        }
        WoodBoxHeap heap = Kit.Go("WoodBoxHeap", null, -184, -2).AddComponent<WoodBoxHeap>();
        Kit.Box(heap.gameObject, 2, 3, true);
        heap.woodBox = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Boxes 1 and 2 sit side by side at local (-0.55, -0.5) and (0.55, -0.5). Box 3 sits
            // on top at (0, 0.6).
            heap.woodBox[i] = Kit.Sprite("WoodBox_" + (i + 1), heap.gameObject, i == 2 ? 0 : -0.55f + 1.1f * i, i == 2 ? 0.6f : -0.5f, 10);
            // These three bodies are not kinematic and have mass 2, so physics moves them, unlike
            // the kinematic stones and foods.
            Body(heap.woodBox[i], false, 2);
            Kit.Box(heap.woodBox[i]);
        }
        // The meat is built after the boxes, 1.5 above the heap's centre.
        heap._food = Fruit("Meat", Food.FoodKind.Meat, heap.gameObject, 0, 1.5f);

        Gravel gravel = Kit.Go("Gravel", null, -178, 2).AddComponent<Gravel>();
        // Both the gravel and the bridge get three kinematic stones from Stones, each group under
        // its own parent.
        gravel.m_Gravel = Stones("GravelStone_", gravel.gameObject, 3);
        gravel.trigger = Kit.Go("GravelTrigger", null, -178, -2);
        Kit.Box(gravel.trigger, 1, 4, true);
        StoneBridge bridge = Kit.Go("StoneBridge", null, -172, -3).AddComponent<StoneBridge>();
        bridge.stones = Stones("BridgeStone_", bridge.gameObject, 3);
        bridge.terrainCollider = Kit.Go("BridgeTerrain", bridge.gameObject);
        Kit.Box(bridge.terrainCollider, 3, 0.5f);
        bridge.dropTrigger = Kit.Go("BridgeDropTrigger", bridge.gameObject, 0, 1);
        Kit.Box(bridge.dropTrigger, 3, 2, true);
        // The jump trigger starts hidden, two units left of the bridge's centre.
        bridge.jumpTrigger = Hidden(Kit.Go("BridgeJumpTrigger", bridge.gameObject, -2, 1));
        Kit.Box(bridge.jumpTrigger, 1, 2, true);

        // The tool the dinosaur's prefab can ride: scooters for 1 to 3, unicycles for 4 to 6; one per group (1/4, 2/5, 3/6).
        ScooterForDinosaur tools = Kit.Go("ScooterForDinosaur", null, -165, -2).AddComponent<ScooterForDinosaur>();
        // The threshold must match LiveDinosaur's num <= 3 test, which picks ScooterControl or
        // UnicycleControl for the same dinosaur.
        tools._dinosaurToolsKind = num <= 3 ? DinosaurToolsKind.StandScooter : DinosaurToolsKind.Unicycle;
        tools.tools = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            tools.tools[i] = Hidden(Kit.Sprite("Tool_" + (i + 1), tools.gameObject, 0, 0, 15));
            Kit.Box(tools.tools[i], 1.5f, 1.5f, true);
        }
        // The cordon is a separate root object at x = -157, hidden at first, not a child of the
        // tools.
        tools.toolsCordon = Hidden(Kit.Go("ToolsCordon", null, -157, -2));
        Kit.Box(tools.toolsCordon, 1, 4, true);
    }

    // A hanging food (or the heap's meat) with its tap target as first child.
    static Food Fruit(string name, Food.FoodKind kind, GameObject parent, float x, float y)
    {
        // Each food is clickable twice: on its own 0.8 box, and on a clickable trigger sprite with
        // a 1.2 box.
        GameObject go = Tagged(Kit.Sprite(name, parent, x, y, 20), "Clickable");
        Kit.Box(go, 0.8f, 0.8f);
        Tagged(Kit.Sprite(name + "Trigger", go, 0, 0, 22), "Clickable");
        // This fetches child 0 and expects it to be the trigger sprite made just above. Anything
        // parented to go before that line would make this box land on the wrong object.
        Kit.Box(go.transform.GetChild(0).gameObject, 1.2f, 1.2f, true);
        // A kinematic body with mass 5, so the food hangs in place until a script changes it.
        Body(go, true, 5);
        TweenScale breathe = go.AddComponent<TweenScale>();
        breathe.to = Vector3.one * 1.1f;
        breathe.style = UITweener.Style.PingPong;
        // Every food except Meat breathes between its scale and 1.1×. The meat's tween is added
        // but disabled.
        breathe.enabled = kind != Food.FoodKind.Meat;
        // Only the apple also gets a rotation tween, swinging between -15° and 15° every 0.25 s.
        if (kind == Food.FoodKind.Apple)
        {
            TweenRotation swing = Kit.Off(go.AddComponent<TweenRotation>());
            swing.from = new Vector3(0, 0, -15);
            swing.to = new Vector3(0, 0, 15);
            swing.duration = 0.25f;
            swing.style = UITweener.Style.PingPong;
        }
        Food food = go.AddComponent<Food>();
        food._foodKind = kind;
        return food;
    }

    static GameObject[] Stones(string name, GameObject parent, int count)
    {
        GameObject[] stones = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // Stones go one unit apart around the parent. With count 3 they sit at local x = -1, 0
            // and 1.
            stones[i] = Kit.Sprite(name + (i + 1), parent, -1 + i, 0, 12);
            Body(stones[i], true);
        }
        return stones;
    }

    // The car that brought the dinosaur (dino_CarObj): the child on board, its wheels and centre of mass.
    static GameObject SceneCar(string car, int num)
    {
        // Tagged "Car", with a 3 × 1.5 box and a non-kinematic body of mass 10.
        GameObject go = Tagged(Kit.Sprite("Dino" + car, null, 0, 0, 30), "Car");
        Kit.Box(go, 3, 1.5f);
        Body(go, false, 10);
        DinosaurSceneCar c = go.AddComponent<DinosaurSceneCar>();
        c._sA = Spine("CarChild", go, 0, 0.8f);
        // num is 1-based (i + 1 in Walk), in the garage's numbering.
        c.EngineAudioNum = num;
        Kit.Go("COM", go, 0, -0.3f);
        // Both wheels have their own bodies with rotation frozen.
        Body(Kit.Sprite("FrontWheel", go, 1, -0.7f, 31), false).freezeRotation = true;
        Body(Kit.Sprite("BackWheel", go, -1, -0.7f, 31), false).freezeRotation = true;
        return go;
    }

    // The prefab "d_<name>": the disabled Dinosaur on its skeleton, its tool controls and the ToolsTrigger two levels down.
    static GameObject LiveDinosaur(string name, int num)
    {
        GameObject go = Kit.Go("d_" + name);
        Kit.Box(go, 2, 2);
        // A physics body with mass 2 and drag 1 carries the box above.
        Body(go, false, 2).drag = 1;
        Dinosaur dino = Kit.Off(go.AddComponent<Dinosaur>());
        dino._sA = Spine("Skeleton", go, 0, 0.5f, "daiji");
        DinosaurAnimationName a = go.AddComponent<DinosaurAnimationName>();
        a.Idle = "daiji";
        a.IdleOther = new[] { "daiji2", "daiji3" };
        a.Walk = "zou";
        a.Eat = "chi";
        a.JumpUp = "tiaoqi";
        a.Dropping = "xialuo";
        a.DropDown = "luodi";
        a.HappyShout = "kaixin";
        a.Knock = "zhuang";
        // The ToolsTrigger object sits under an intermediate Triggers object, one unit square.
        Kit.Box(Kit.Go("ToolsTrigger", Kit.Go("Triggers", go)), 1, 1, true);
        if (num <= 3)
        {
            ScooterControl s = go.AddComponent<ScooterControl>();
            s._scooterAnimation = new DinosaurScooterAnimation { car_idle = "huaban_daiji", car_downhill = "huaban_xiapo", car_brake = "huaban_shache", car_uphill = "huaban_hua" };
            // Only scooter riders get these two wheels, hidden at local x = ±0.6 and y = -0.9,
            // plus a dust particle system behind them.
            s.wheels = new[] { Hidden(Kit.Sprite("ScooterWheel_1", go, 0.6f, -0.9f, 25)).transform, Hidden(Kit.Sprite("ScooterWheel_2", go, -0.6f, -0.9f, 25)).transform };
            s.wheelParticle = Kit.Go("BrakeDust", go, -0.6f, -1).AddComponent<ParticleSystem>();
        }
        else
        {
            UnicycleControl u = go.AddComponent<UnicycleControl>();
            u._unicycleAnimation = new DinosaurUnicycleAnimation { cycle_geton = "dulun_shang", cycle_idle = "dulun_daiji", cycle_forward = "dulun_qian", cycle_getoff = "dulun_xia" };
            // Unicycle riders, dinosaurs 4 to 6, get no wheel objects, only the animation set and
            // a push power of 40.
            u.pushPower = 40;
        }
        // Spring shoes on the raptor only: it starts out hopping.
        go.AddComponent<SpringShoesControl>().enabled = num == 6;
        return go;
    }

    // The prefab "dc_<family>_<member>": a companion at the reunion, skeleton first, then its heart particles.
    static GameObject Companion(string family, int member)
    {
        GameObject go = Kit.Go("dc_" + family + "_" + member);
        Kit.Off(Spine("Skeleton", go, 0, 0.5f, "daiji"));
        Kit.Go("HeartParticlePosition", go, 0, 2).AddComponent<ParticleSystem>();
        DinosaurHappy happy = go.AddComponent<DinosaurHappy>();
        happy.shoutAnim = "kaixin";
        // Member 1 shouts with family + "Audio", the same audio as the skeleton prefab. Members 2
        // and 3 both use family + "Audio2".
        happy.shoutAudioName = family + (member == 1 ? "Audio" : "Audio2");
        return go;
    }
}
