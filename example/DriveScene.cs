// The six drive levels: the car and the child, the road's hazards, pickups and animals, day and night, the dinosaur heads.
using UnityEngine;
using Spine.Unity;

/// <summary>
/// Builds the drive level in code and registers the same builder under six level names, so those
/// levels share one layout. Build sets up the camera, the car templates, the car spawn and
/// CarSceneManage. It then creates the child and links it and the manager to each other, before
/// calling Road for the hazards, pickups and animals, and DayAndNight for the colour triggers.
/// DayAndNight finds the "Ground" object that Road creates, so Road must run first. One
/// collect-effect template is shared by every ChildToy. Helpers such as Grow, Loop, Prop and Body
/// make objects and return them, so construction can chain in single expressions.
/// </summary>
public static class DriveScene
{
    /// <summary>
    /// Both tables come from other classes, so car indices match Kit.Cars and dinosaur indices
    /// match DinoScenes.Names.
    /// </summary>
    static readonly string[] Cars = Kit.Cars;
    static readonly string[] Dinos = DinoScenes.Names;
    /// <summary>
    /// Parallel to Dinos: Heads gives entry i to dinosaur i's portrait, so it needs one inner array
    /// per dinosaur (six). The inner arrays may differ in length, from one to three clips.
    /// </summary>
    static readonly string[][] Voices =
    {
        new[] { "dino1_4", "dino1_5" }, new[] { "dino2_4" }, new[] { "dino3_5" },
        new[] { "dino4_5" }, new[] { "dino5_6", "dino5_7" }, new[] { "dino6_4", "dino6_5", "dino6_6" },
    };

    public static void Register()
    {
        foreach (string level in new[] { "gobi_e_01", "hill_e_01", "desert_e_01", "gobi_e_02", "hill_e_02", "desert_E_02" })
        {
            // Every listed name maps to the same Build delegate. Keys are matched exactly,
            // including their case.
            Engine.Scenes[level] = Build;
        }
    }

    static void Build()
    {
        // Run first so the chosen car is settled before the car templates are made.
        Kit.ChosenCar();

        GameObject cam = Kit.Camera(-206, 2);
        FollowTarget follow = cam.AddComponent<FollowTarget>();
        // The child's jump turns following on; until then the camera stays at the start, x = -206.
        follow.isFollow = false;
        follow.deviation = new Vector2(3, 2);

        // Made once and passed through Road to Toy, so every pickup refers to this single effect
        // template.
        GameObject effect = Engine.Asset(() => Fx("CollectEffect", null).gameObject);
        GameObject[] cars = new GameObject[Cars.Length];
        for (int i = 0; i < Cars.Length; i++)
        {
            // Loop-local copy so each deferred MakeCar call gets its own index. Capturing i would
            // give all of them Cars.Length.
            int n = i;
            cars[i] = Engine.Asset(() => MakeCar(n));
        }

        // The car's touch area (the car is tapped here), with the spawn points and the jump trigger.
        GameObject spawn = Kit.Go("CarSpawn", null, -206, 0);
        // The car is tapped through this 4 × 2.5 box on the spawn, centred on the camera's
        // starting x of -206.
        Kit.Box(spawn, 4, 2.5f);
        foreach (string car in Cars)
        {
            // One empty child per car, named after it. Nothing else is set on these objects here.
            Kit.Go(car, spawn);
        }
        // The jump trigger sits 2.3 left of the spawn. The child starts at -210, left of it.
        GameObject jump = Kit.Go("JumpTrigger", spawn, -2.3f, 0);
        Kit.Box(jump, 0.5f, 2, true);

        GameObject manage = Kit.Go("CarSceneManage");
        CarSceneManage csm = manage.AddComponent<CarSceneManage>();
        csm.carobj = cars;
        csm.carSpawn = spawn.transform;
        csm.fingerTip = FingerHint(spawn);
        // The z of -10 does not affect 2D placement. x = -25 is also where Heads puts the row of
        // heads.
        csm.digPosition = new Vector3(-25, 2, -10);
        csm.dinosaurHead = Heads();

        GameObject child = Kit.Go("Child", null, -210, -0.3f);
        GameObject skeleton = Kit.Go("ChildSkeleton", child);
        skeleton.AddComponent<SkeletonAnimation>();
        // Sorting order 30 draws the child above layers below 30 and below the car at 40.
        skeleton.AddComponent<MeshRenderer>().sortingOrder = 30;
        Kit.Circle(child, 0.5f);
        Kit.Box(child, 0.8f, 1.6f);
        // The child has both a circle and a box on one default, non-kinematic body.
        child.AddComponent<Rigidbody2D>();
        child.AddComponent<FingerDownDetector>();
        child.AddComponent<FingerUpDetector>();
        Kit.Go("BagPosition", child, 0.3f, 0.6f);
        Character character = child.AddComponent<Character>();
        character.m_Skeleton = skeleton;
        character.jumpTrigger = jump;
        // The manager and the character point at each other. Both links are set here, after both
        // exist.
        character._carSceneManage = csm;
        csm._child = character;

        GameObject guide = Kit.Go("GuideButton", cam, 4, -3, "UI");
        Kit.Box(guide, 1.5f, 1.5f);
        character._guideButton = guide.AddComponent<GuideButton>();

        // Road must run before DayAndNight, which looks up the "Ground" object Road creates.
        Road(effect);
        DayAndNight();
    }

    static GameObject MakeCar(int i)
    {
        GameObject car = Kit.Sprite(Cars[i], null, 0, 0, 40);
        car.tag = "Car";
        Kit.Box(car, 3, 1.2f);
        Rigidbody2D body = car.AddComponent<Rigidbody2D>();
        // Car body mass 20, with a 3 × 1.2 box. The carBorder child's box is slightly larger, 3.2
        // × 1.4.
        body.mass = 20;
        Car c = car.AddComponent<Car>();
        c.carBody = car;
        c.EngineAudioNum = i + 1;
        // The centre-of-mass marker sits 0.3 below the car's origin.
        c.cOMofCar = Kit.Go("COM", car, 0, -0.3f);
        c.carBorder = Kit.Go("carBorder", car);
        Kit.Box(c.carBorder, 3.2f, 1.4f);
        // Front wheel at x = 1.1, back at -1.1, each with its own body and a circle of radius
        // 0.45. Each has a smoke system at the same x, one unit down.
        c.wheel = new[] { Wheel("FrontWheel", car, 1.1f), Wheel("BackWheel", car, -1.1f) };
        c.wheelSmoke = new[] { Fx("FrontSmoke", car, 1.1f, -1), Fx("BackSmoke", car, -1.1f, -1) };
        Kit.Go("CharacterPosition", car, -0.2f, 0.5f);
        // The car's underside: landing on "Terrain" plays the fall sound.
        Kit.Box(Kit.Go("LandSensor", car, 0, -1.1f), 3, 0.2f, true).gameObject.AddComponent<AudioTrigger>();

        // A Thorn holder inside a "Thorn" child. Its two spikes start at zero scale and only
        // appear when their tweens play.
        Thorn thorn = Kit.Go("CactusThorn", Kit.Go("Thorn", car)).AddComponent<Thorn>();
        thorn.thornTween = new[] { Grow("Spike1", thorn.gameObject, -0.8f, 0.6f, 1), Grow("Spike2", thorn.gameObject, 0.8f, 0.6f, 1) };

        // Extras depend on the car's index. Indices 0 to 3 and 5 each get one extra part. Any
        // other index gets none.
        switch (i)
        {
            case 0:
                CarrotFlame carrot = Kit.Sprite("CarrotFlame", car, -1.7f, 0, 39).AddComponent<CarrotFlame>();
                carrot.gameObject.AddComponent<Animator>();
                // The flame gets the car's own body, created above.
                carrot.m_Rigidbody = body;
                // The flame starts at zero scale and grows to 0.7 when its tween plays.
                Grow(carrot.gameObject, 0.7f);
                break;
            case 1:
                Kit.Sprite("JeepLight", car, 2.6f, 0.2f, 41);
                break;
            case 2:
                GameObject mars = Kit.Sprite("MarsCarFlame", car, -1.7f, 0, 39);
                mars.AddComponent<Animator>();
                mars.AddComponent<MarsCarFlame>().m_Rigidbody = body;
                break;
            case 3:
                // The pop template is made lazily by Engine.Asset and handed to POPSpawn, 1.2
                // behind and 0.8 above the car's centre.
                Kit.Go("POPSpawn", car, -1.2f, 0.8f).AddComponent<POPSpawn>().m_Pop = Engine.Asset(() => Kit.Sprite("Pop", null, 0, 0, 38));
                break;
            case 5:
                TractorSmoke smoke = Fx("TractorSmoke", car, 0.6f, 1.2f).gameObject.AddComponent<TractorSmoke>();
                smoke.m_Rigidbody = body;
                // These three values are only stored on TractorSmoke. They have no effect in this
                // file.
                smoke.slNum = 0.03f;
                smoke.ssNum = 0.1f;
                smoke.erNum = 0.5f;
                break;
        }
        return car;
    }

    static GameObject Wheel(string name, GameObject car, float x)
    {
        GameObject wheel = Kit.Sprite(name, car, x, -0.6f, 41);
        wheel.tag = "Wheel";
        Kit.Circle(wheel, 0.45f);
        wheel.AddComponent<Rigidbody2D>();
        return wheel;
    }

    static ParticleSystem Fx(string name, GameObject parent, float x = 0, float y = 0)
    {
        return Kit.Go(name, parent, x, y).AddComponent<ParticleSystem>();
    }

    // A tween that is off until a script plays it: scale from 0 to `to`, starting at 0.
    static TweenScale Grow(GameObject go, float to, float duration = 0.3f)
    {
        // The tween is added and then passed through Kit.Off.
        TweenScale t = Kit.Off(go.AddComponent<TweenScale>());
        t.from = Vector3.zero;
        t.to = Vector3.one * to;
        t.duration = duration;
        // Scale is set to zero right away, so the object stays invisible until a script plays the
        // tween.
        go.transform.localScale = Vector3.zero;
        return t;
    }

    static TweenScale Grow(string name, GameObject parent, float x, float y, float to)
    {
        return Grow(Kit.Sprite(name, parent, x, y, 42), to);
    }

    static T Loop<T>(GameObject go, UITweener.Style style) where T : UITweener
    {
        T t = Kit.Off(go.AddComponent<T>());
        t.style = style;
        // Every looping tween made here runs 0.8 s per cycle.
        t.duration = 0.8f;
        return t;
    }

    static GameObject FingerHint(GameObject spawn)
    {
        GameObject tip = Kit.Go("FingerTip", spawn);
        FingerTip ft = tip.AddComponent<FingerTip>();
        // The whole hint starts at zero scale and grows to full size when played.
        Grow(tip, 1);
        ft.finger = Kit.Sprite("Finger", tip, 0.3f, -0.4f, 51);
        // The finger pulses toward 0.9 of its scale, back and forth.
        Loop<TweenScale>(ft.finger, UITweener.Style.PingPong).to = Vector3.one * 0.9f;
        // The array initializer also stores each ring in its FingerTip field as it is created.
        GameObject[] rings = { ft.fingerPoint = Kit.Sprite("FingerPoint", tip, 0, 0, 50),
            ft.circular1 = Kit.Sprite("Circular1", tip, 0, 0, 50), ft.circular2 = Kit.Sprite("Circular2", tip, 0, 0, 50) };
        foreach (GameObject ring in rings)
        {
            TweenScale s = Loop<TweenScale>(ring, UITweener.Style.Loop);
            s.from = Vector3.one * 0.5f;
            s.to = Vector3.one * 1.5f;
            // Each ring gets two looping tweens: one grows it from 0.5× to 1.5×, and one fades it
            // toward alpha 0.
            Loop<TweenAlpha>(ring, UITweener.Style.Loop).to = 0;
        }
        return tip;
    }

    static GameObject[] Heads()
    {
        // The row is centred on x = -25, the same x as csm.digPosition.
        GameObject row = Kit.Go("DinosaurHeads", null, -25, 0);
        GameObject[] heads = new GameObject[Dinos.Length];
        for (int i = 0; i < heads.Length; i++)
        {
            // Heads are spaced two units apart at x = -5, -3, -1, 1, 3 and 5. i % 2 * 1.5 raises
            // the odd indices to 1.5, giving a zigzag.
            GameObject head = heads[i] = Kit.Sprite("Head_" + Dinos[i], row, -5 + 2 * i, i % 2 * 1.5f, 45);
            Kit.Circle(head, 0.8f);
            // Each head grows from zero over 0.4 s with a bounce.
            Grow(head, 1, 0.4f).method = UITweener.Method.BounceOut;
            DinosaurHeadPortrait portrait = head.AddComponent<DinosaurHeadPortrait>();
            portrait._sA = Kit.Off(head.AddComponent<SkeletonAnimation>());
            // Portraits use 1-based dinosaur numbers and take their name and voice clips from the
            // matching index.
            portrait.dinosaurNum = i + 1;
            portrait.dinosaurName = Dinos[i];
            portrait.dinoAudio = Voices[i];
            portrait._headPortraitAnim = new DinosaurHeadPortrait.HeadPortraitAnimation
            {
                idle = "daiji", happy = "kaixin", wait = new[] { "dengdai1", "dengdai2" },
            };
        }
        return heads;
    }

    static GameObject Prop(string name, float x, float y, float size = 1, GameObject parent = null)
    {
        GameObject go = Kit.Sprite(name, parent, x, y, 5);
        // Size 0 or less skips the collider, and is used for purely visual props. Otherwise the
        // prop gets a size × size box, with true passed.
        if (size > 0) Kit.Box(go, size, size, true);
        return go;
    }

    static GameObject Body(GameObject go, bool kinematic = true)
    {
        // Kinematic by default. Pass false for bodies that physics should move.
        go.AddComponent<Rigidbody2D>().isKinematic = kinematic;
        return go;
    }

    static void Road(GameObject effect)
    {
        // The ground is 200 wide around x = -120, covering x = -220 to -20. It is tagged "Terrain"
        // and put on layer 12.
        GameObject ground = Kit.Sprite("Ground", null, -120, -1.6f);
        ground.tag = "Terrain";
        ground.layer = 12;
        Kit.Box(ground, 200, 1);
        ground.AddComponent<Ferr2DT_PathTerrain>();
        // A 1 × 20 box at x = -214, left of the car spawn at -206.
        Kit.Box(Kit.Go("Border", null, -214, 0), 1, 20);
        Kit.Box(Kit.Go("Water", null, -120, -1, "Water"), 6, 2, true);
        Kit.Box(Kit.Go("Soil", null, -112, -1, "Soil"), 6, 2, true);
        // Near the end of the level, Destination sits at -60 and End at -32.
        Kit.Box(Kit.Go("Destination", null, -60, 0), 1, 10, true);
        Kit.Box(Kit.Go("End", null, -32, 0), 1, 10, true);

        DarkCloud cloud = Prop("DarkCloud", -190, 3, 4).AddComponent<DarkCloud>();
        cloud.frontCloud = Kit.Go("FrontCloud", cloud.gameObject, 0, 3);
        cloud.backCloud = Kit.Go("BackCloud", cloud.gameObject, 1, 3.5f);
        cloud.frontCloudSon = Kit.Sprite("FrontCloudSon", cloud.frontCloud, 0, 0, 21);
        cloud.backCloudSon = Kit.Sprite("BackCloudSon", cloud.backCloud, 0, 0, 20);
        foreach (GameObject part in new[] { cloud.frontCloud, cloud.backCloud })
        {
            TweenPosition slide = Kit.Off(part.AddComponent<TweenPosition>());
            slide.from = part.transform.localPosition;
            // Each cloud part slides three units down from where it was placed. The front cloud,
            // for example, moves from local (0, 3) to (0, 0).
            slide.to = slide.from - new Vector3(0, 3, 0);
        }
        foreach (GameObject part in new[] { cloud.frontCloudSon, cloud.backCloudSon })
        {
            Kit.Off(part.AddComponent<TweenAlpha>()).from = 0;
            // The sons start fully transparent, matching their alpha tweens, which start from 0.
            part.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        }
        cloud.lightning = Kit.Sprite("Lightning", cloud.gameObject, 0, -2, 22);
        cloud.light_1 = Kit.Sprite("Light1", cloud.gameObject, -1, -1, 22);
        cloud.light_2 = Kit.Sprite("Light2", cloud.gameObject, 1, -1, 22);
        // All three lightning parts start inactive.
        foreach (GameObject part in new[] { cloud.lightning, cloud.light_1, cloud.light_2 }) part.SetActive(false);
        cloud._particleSystem = Fx("Rain", cloud.gameObject);
        cloud.limitTrigger = Prop("CloudLimit", -180, 0, 0);
        // The cloud's limit trigger is 24 wide around x = -180, covering about x = -192 to -168.
        Kit.Box(cloud.limitTrigger, 24, 10, true);

        Gravel gravel = Kit.Go("Gravel", null, -175, 4).AddComponent<Gravel>();
        // Two kinematic rocks with no colliders of their own, since Prop is given size 0.
        gravel.m_Gravel = new[] { Body(Prop("Rock1", -0.5f, 0, 0, gravel.gameObject)), Body(Prop("Rock2", 0.5f, 0.3f, 0, gravel.gameObject)) };
        // The gravel hangs at y = 4. Its trigger sits at local y = -4, so it lies at ground
        // height, y = 0.
        gravel.trigger = Prop("GravelTrigger", 0, -4, 2, gravel.gameObject);

        GameObject cactus = Prop("Cactus", -168, 0, 1.5f);
        cactus.AddComponent<SkeletonAnimation>();
        Cactus c = cactus.AddComponent<Cactus>();
        c.thornName = "CactusThorn";
        c._particleSystem = Fx("CactusDust", cactus);

        Spring spring = Kit.Go("Spring", null, -160, -1).AddComponent<Spring>();
        spring.board = Kit.Sprite("SpringBoard", spring.gameObject, 0, 1.5f, 6);
        Kit.Box(spring.board, 3, 0.3f);
        spring.floor = Kit.Sprite("SpringFloor", spring.gameObject, 0, 0, 6);
        Kit.Box(spring.floor, 3, 0.3f);
        // The floor's spring joint keeps a distance of 1.5, the height the board is placed at.
        spring.floor.AddComponent<SpringJoint2D>().distance = 1.5f;
        spring.bar = new[] { Kit.Sprite("Bar1", spring.gameObject, -1, 0.5f), Kit.Sprite("Bar2", spring.gameObject, -1, 1) };
        spring.bar2 = new[] { Kit.Sprite("Bar3", spring.gameObject, 1, 0.5f), Kit.Sprite("Bar4", spring.gameObject, 1, 1) };
        spring.aNum = 20;
        spring.eNum = 0.2f;

        // The box itself has a body that physics moves. Its two planks are kinematic children.
        WoodBox box = Body(Prop("WoodBox", -152, 0, 1.2f), false).AddComponent<WoodBox>();
        box.wood = new[] { Body(Prop("Plank1", -0.3f, 0, 0, box.gameObject)), Body(Prop("Plank2", 0.3f, 0, 0, box.gameObject)) };

        GameObject wallet = Body(Prop("Wallet", -146, 0.5f));
        // The wallet's Animator is created and passed through Kit.Off.
        Kit.Off(wallet.AddComponent<Animator>());
        Wallet w = wallet.AddComponent<Wallet>();
        w.walletGlitter = Prop("WalletGlitter", 0, 0, 0, wallet);
        w.coin = new GameObject[3];
        for (int i = 0; i < w.coin.Length; i++)
        {
            // Three coins inside the wallet, each a ChildToy sharing the single effect. All start
            // inactive.
            w.coin[i] = Toy("Coin", wallet, 0, 0, effect);
            w.coin[i].SetActive(false);
        }

        GameObject toy = Toy("Toy", null, -140, 0.5f, effect);
        Kit.Box(toy, 1, 1, true);
        // The bob goes on the sprite child, so the toy's 1 × 1 box stays fixed while the picture
        // moves up to 0.3.
        TweenPosition bob = toy.GetComponent<ChildToy>().spriteObject.AddComponent<TweenPosition>();
        bob.to = new Vector3(0, 0.3f, 0);
        bob.style = UITweener.Style.PingPong;
        toy.GetComponent<ChildToy>().glitter = Prop("ToyGlitter", 0, 0, 0, toy);

        StreetLamp lamp = Prop("StreetLamp", -134, 1, 2).AddComponent<StreetLamp>();
        lamp.closeLamp = Prop("LampOff", 0, 1, 0, lamp.gameObject);
        lamp.openLamp = Prop("LampOn", 0, 1, 0, lamp.gameObject);
        // Only the off-lamp object is active at the start.
        lamp.openLamp.SetActive(false);

        Prop("Bridge", -128, 0, 2).AddComponent<BridgeAudio>();

        Animals();
    }

    static GameObject Toy(string name, GameObject parent, float x, float y, GameObject effect)
    {
        GameObject toy = Kit.Go(name, parent, x, y);
        ChildToy ct = toy.AddComponent<ChildToy>();
        ct.spriteObject = Kit.Sprite(name + "Sprite", toy, 0, 0, 35);
        ct.effect = effect;
        return toy;
    }

    static void Animals()
    {
        // Each bird is a child of a perch at y = 2. Its 6-unit trigger sits at the perch's x on
        // the ground.
        Bird_1 bird1 = Prop("Bird1", 0, 0, 0, Kit.Go("Bird1Perch", null, -100, 2)).AddComponent<Bird_1>();
        bird1.gameObject.AddComponent<Animator>();
        bird1.trigger = Prop("Bird1Trigger", -100, 0, 6);
        Bird_2 bird2 = Prop("Bird2", 0, 0, 0, Kit.Go("Bird2Perch", null, -94, 2)).AddComponent<Bird_2>();
        bird2.trigger = Prop("Bird2Trigger", -94, 0, 6);

        GameObject camel = Prop("Camel", -88, 0.5f, 0);
        camel.AddComponent<Animator>();
        camel.AddComponent<Camel>()._par = Fx("CamelDust", camel);

        Hedgehog hedgehog = Prop("Hedgehog", -82, -0.6f, 3).AddComponent<Hedgehog>();
        hedgehog.m_hedgehog = Prop("HedgehogBody", -3, 0, 0, hedgehog.gameObject);
        Kit.Off(hedgehog.m_hedgehog.AddComponent<Animator>());

        GameObject pasture = Kit.Go("Pasture", null, -76, 0);
        Sheep sheep = Prop("Sheep", 0, 0, 0, pasture).AddComponent<Sheep>();
        sheep.gameObject.AddComponent<Animator>();
        // The sheep's A and B points sit two units either side of the pasture, at world x = -78
        // and -74.
        sheep.A = Kit.Go("SheepA", pasture, -2, 0).transform;
        sheep.B = Kit.Go("SheepB", pasture, 2, 0).transform;

        for (int i = 0; i < 2; i++)
        {
            // Two clouds: "Cloud" at (-150, 7) and "CloudEast" at (-140, 6). Both are bounded
            // between x = -215 and -20, close to the ground's span.
            Cloud cloud = Prop(i == 0 ? "Cloud" : "CloudEast", -150 + 10 * i, 7 - i, 0).AddComponent<Cloud>();
            // Index 0 and 1 are cast to MoveDirection, so the clouds take the enum's first two
            // values.
            cloud._moveDirection = (Cloud.MoveDirection)i;
            cloud.leftPositionX = -215;
            cloud.rightPositionX = -20;
        }
    }

    static void DayAndNight()
    {
        // These three colours go to both the sprite changers and the terrain changer, so the
        // backdrop and ground tint together.
        Color cloudy = new Color(0.8f, 0.8f, 0.85f), dusk = new Color(1, 0.7f, 0.5f), night = new Color(0.3f, 0.3f, 0.5f);
        foreach (string name in new[] { "Hills", "Trees" })
        {
            SpriteColorChange sprite = Prop(name, name == "Hills" ? -170 : -150, 1, 0).AddComponent<SpriteColorChange>();
            sprite.CloudyDayColor = cloudy;
            sprite.DuskColor = dusk;
            sprite.NightColor = night;
        }
        // Looks up the object Road named "Ground". If Road has not run, Find returns null and the
        // AddComponent call throws.
        TerrainColorChange terrain = GameObject.Find("Ground").AddComponent<TerrainColorChange>();
        terrain.CloudyDayColor = cloudy;
        terrain.DuskColor = dusk;
        terrain.NightColor = night;
        string[] lights = { "CloudyTrigger", "DuskTrigger", "NightTrigger" };
        SceneColorManage manage = Kit.Go("SceneColorManage").AddComponent<SceneColorManage>();
        manage.colorTriggers = new SceneColorManage.ColorTrigger[lights.Length];
        for (int i = 0; i < lights.Length; i++)
        {
            // Triggers stand at x = -190, -150 and -110, one 10-unit-tall strip each.
            GameObject trigger = Kit.Go(lights[i], null, -190 + 40 * i, 0);
            Kit.Box(trigger, 1, 10, true);
            // colorState is i + 1, so the three triggers use ColorState values 1, 2 and 3. Value 0
            // is never assigned by a trigger here.
            manage.colorTriggers[i] = new SceneColorManage.ColorTrigger { trigger = trigger, colorState = (SpriteColorChange.ColorState)(i + 1) };
        }
    }
}
