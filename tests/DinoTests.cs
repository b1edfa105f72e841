// The dig, assembly and dinosaur scenes (jobs 10 to 15) through typed commands, then the rules they rest on.
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the dig, bone-assembly and dinosaur scenes with host command lines and checks the printed
/// trace, where Play.At gives the time of a sound or scene line and show lines carry an object's
/// state. Each test opens with Play.Run; More and As only run further lines and collect what they
/// print, so they act on whatever game the previous call left. Drop turns a bone drag into screen
/// touches through the main camera, and BoxedFirst and OnPoint read the current hierarchy to pick
/// which bone to move.
/// </summary>
public class DinoTests
{
    /// <summary>
    /// Name of the landed dinosaur object in Gobi_E_05, used to read its Dinosaur component.
    /// </summary>
    const string D = "d_JianL(Clone)";
    // Gobi_E_05 with dinosaur 1 and the Jeep: the car leaves, the dinosaur lands and is the player's.
    const string Land = "wait 6\nexit CarSpawn DinoJeep(Clone)\nunseen DinoJeep(Clone)\nwait 1.5\n";
    /// <summary>
    /// Loads Gobi_E_05 and plays the landing, so the scripts that follow start with the dinosaur on
    /// the ground.
    /// </summary>
    const string Arrive = "load Gobi_E_05\n" + Land;
    /// <summary>
    /// Taps the fruit trigger, places the fruit at world (-205, -3) and reports it striking
    /// Terrain, leaving it on the ground for a later tap of FruitTrigger.
    /// </summary>
    const string Eat = "tap FruitTrigger\nwait 1\nput Fruit -205 -3\nhit Fruit Terrain\n";

    static string More(string script)
    {
        StringBuilder printed = new StringBuilder();
        // The handler is swapped before any line runs, so the result holds only this script's
        // lines; it is not restored afterwards.
        Engine.Output = line => printed.AppendLine(line);
        foreach (string line in script.Split('\n'))
        {
            Host.Exec(line);
        }
        return printed.ToString();
    }

    // The drive level's head would have chosen this dinosaur.
    static string As(int dino, string script)
    {
        Play.Run("");
        App.MgrData.m_DinosaurNum = dino;
        // dino is 1-based: dino 4 sets the name Names[3].
        App.MgrData.m_DinosaurName = DinoScenes.Names[dino - 1];
        return More(script);
    }

    // Drags a bone from its point by (dx, dy) world units from its shadow, lets the shadow touch it, and lets go.
    static string Drop(string bone, string shadow, float dx = 0, float dy = 0, string place = null)
    {
        // With place given, the drag aims at place's shadow while the stay line still names
        // shadow, so a bone can be dropped at one spot while touching a different shadow.
        Vector3 at = Host.Find("SkeletonShadow/" + (place ?? shadow)).transform.position + new Vector3(dx, dy, 0);
        // The move command takes screen pixels, so the world target is projected through the main
        // camera.
        Vector3 px = Camera.main.WorldToScreenPoint(at);
        // Invariant culture writes the pixel values with a decimal point on any machine.
        return string.Format(System.Globalization.CultureInfo.InvariantCulture,
            "press {0}\nmove {1} {2}\nstay {0} SkeletonShadow/{3}\nrelease\nwait 1\n", bone, px.x, px.y, shadow);
    }


    static int Count(string printed, string what)
    {
        // Counts occurrences anywhere in the text, not whole lines: splitting "a x b x" on "x"
        // gives three pieces, so two; "sound dino1_" therefore matches every dino1 clip.
        return printed.Split(what).Length - 1;
    }

    [Fact]
    public void Job10_TheBoxComesAndGoesToAssembly()
    {
        string o = Play.Run("load Gobi_E_03\nwait 1\nshow Box\nshow NightBackground\nshow DigJianL(Clone)\ntap DigButton\nwait 2\n");
        // A time of 0 or more means the line was printed; these tests treat -1 as absent.
        Assert.True(Play.At(o, "sound appear_1") >= 0);
        Assert.Contains("Box active=True pos=(0, -7) scale=(1, 1) rot=0 color=(0.7, 0.7, 0.7, 1)", o);
        Assert.Contains("NightBackground active=True", o);
        Assert.Contains("DigJianL(Clone) active=True", o);
        float leave = Play.At(o, "sound appear_2");
        // The box's leaving sound must come after 1 s, and the next scene at least 0.8 s after
        // that.
        Assert.True(leave > 1);
        Assert.True(Play.At(o, "scene Gobi_E_04") >= leave + 0.8f);
    }

    // The three bones on the points first, the one still in the bag (it comes out after the first snap) last.
    static string[] BoxedFirst()
    {
        string[] bones = { "Head", "Back", "Tail", "Legs" };
        // False sorts before true, so bones whose parent is not SkeletonItems come first;
        // Array.Sort is unstable, so the order among those three is not fixed and the tests reach
        // them only through this array.
        System.Array.Sort(bones, (a, b) => (Host.Find(a + "Bone").transform.parent.name == "SkeletonItems").CompareTo(Host.Find(b + "Bone").transform.parent.name == "SkeletonItems"));
        return bones;
    }

    [Fact]
    public void Job11_TheBonesGoTogetherAndTheDinosaurLives()
    {
        Play.Run("load Gobi_E_04\nwait 2.5\n");
        string[] b = BoxedFirst();
        // The first drop lands 3 right and 3 down of its shadow, about 4.24 away, so that bone
        // goes back once with funnysfx; the four exact drops after it give four confirms.
        string o = More(Drop(b[0] + "Bone", b[0], 3, -3) + "wait 0.5\n" + Drop(b[0] + "Bone", b[0]) + Drop(b[1] + "Bone", b[1])
            + Drop(b[2] + "Bone", b[2]) + Drop(b[3] + "Bone", b[3]) + "wait 9\n");
        Assert.Equal(1, Count(o, "sound funnysfx_"));
        Assert.Equal(4, Count(o, "sound game-confirm_1"));
        Assert.True(Play.At(o, "sound item_jump") > Play.At(o, "sound game-confirm_1"));
        float cheers = Play.At(o, "sound end_cheers");
        // The box leaves at the same instant as the cheers.
        Assert.True(cheers > 0 && Play.At(o, "sound appear_2") == cheers);
        Assert.Contains("sound dino1_", o);
        // The dinosaur scene follows more than 7 s after the cheers, inside the 9 s wait.
        Assert.True(Play.At(o, "scene Gobi_E_05") > cheers + 7);
    }

    [Fact]
    public void Job12_TheDinosaurArrives()
    {
        // JeepIcon is shown before the landing and 1 s after it, so the two positions asserted
        // below are its start and where it has moved to.
        string o = Play.Run("load Gobi_E_05\nshow JeepIcon\n" + Land + "wait 1\nshow JeepIcon\nshow GuideButton\nshow d_JianL(Clone)\n");
        // The drive sound starts about 0.02 s in; the last argument is the number of decimals
        // compared.
        Assert.Equal(0.02f, Play.At(o, "sound engine_drive_2"), 2);
        // Any one of three voices may play, at 3 s or later.
        Assert.True(Play.At(o, "sound m_aha_2") >= 3 || Play.At(o, "sound m_aha_4") >= 3 || Play.At(o, "sound m_aha_6") >= 3);
        Assert.True(Play.At(o, "sound dino_land") > 6);
        Assert.Contains("JeepIcon active=True pos=(-204.33", o);
        Assert.Contains("JeepIcon active=True pos=(-202.83", o);
        Assert.Contains("GuideButton active=True", o);
        Assert.Contains("d_JianL(Clone) active=True pos=(-207, -2) scale=(1, 1) rot=0 color=(1, 1, 1, 1) anim=daiji", o);
        // The camera ends centred on the dinosaur's x of -207.
        Assert.Equal(-207, Camera.main.transform.position.x, 2);
    }

    [Fact]
    public void Job13_WalkFeedAndPlay()
    {
        // One run walks right, feeds, enters the heap and a gift box, places and taps both toys,
        // crosses the gravel and leaves the bridge trigger, each step checked by its sound.
        string o = Play.Run(Arrive + "touch 900 300\nwait 1\nrelease\n" + Eat + "touch 900 300\ntap FruitTrigger\nwait 1.2\n"
            + "enter WoodBoxHeap d_JianL(Clone)\nwait 1\nenter GiftBox_1 d_JianL(Clone)\nwait 1.5\nput ToyPlane -190 -3\nput ToyBall -190 -3\n"
            + "enter ToyPlane Terrain\nenter ToyBall Terrain\ntap ToyPlane\ntap ToyBall\nwait 3\nenter GravelTrigger d_JianL(Clone)\n"
            + "exit BridgeDropTrigger d_JianL(Clone)\nwait 1\n");
        // The eaten fruit no longer exists.
        Assert.Null(Host.Find("Fruit"));
        Assert.True(Play.At(o, "sound wooden_damage_1") > 0 || Play.At(o, "sound wooden_damage_2") > 0 || Play.At(o, "sound wooden_damage_3") > 0);
        Assert.True(Play.At(o, "sound mud_splat_cake") > 0);
        Assert.True(Play.At(o, "sound item_collect_1") > Play.At(o, "sound mud_splat_cake"));
        // The aha voice must be the very next line after item_collect_1, allowing a Windows line
        // end.
        Assert.Matches(@"sound item_collect_1\r?\n[\d.]+ sound m_aha_", o);
        Assert.Contains("sound rock_crack", o);
        Assert.Contains("sound Rocks_hit", o);

        // A fruit eaten before its delayed redraw is simply gone.
        o = Play.Run(Arrive + "tap FruitTrigger\nput Fruit -205 -3\nhit Fruit Terrain\ntouch 900 300\ntap FruitTrigger\nwait 1\n");
        Assert.Null(Host.Find("Fruit"));
        Assert.DoesNotContain("exception", o);
    }

    [Fact]
    public void Job14_RideTheScooterToTheCordon()
    {
        // Moves the dinosaur beside the tool, lets it take Tool_1, rides right, touches left to
        // brake and reaches the cordon, after which Tool_1 shows again.
        string o = Play.Run(Arrive + "put d_JianL(Clone) -167 -2\nenter Tool_1 ToolsTrigger\nwait 1.6\nshow Tool_1\ntouch 1000 300\nwait 1\n"
            + "show ScooterWheel_1\ntouch 10 300\nwait 0.3\nshow d_JianL(Clone)\nrelease\nenter ToolsCordon ToolsTrigger\nwait 1.2\nshow d_JianL(Clone)\nshow Tool_1\n");
        Assert.Contains("Tool_1 active=False", o);
        Assert.True(Play.At(o, "sound kid-scooter-loop1") > 0);
        // A rotation starting with a nonzero digit shows the wheel has turned.
        Assert.Matches(@"ScooterWheel_1 active=True .* rot=[1-9]", o);
        Assert.Contains("anim=huaban_shache", o);
        Assert.Contains("sound cartoon_brake_", o);
        // After the brake the dinosaur idles with zero velocity.
        Assert.Contains("anim=daiji vel=(0, 0)", o);
        Assert.Contains("Tool_1 active=True", o);
    }

    [Fact]
    public void Job15_TheFamilyReunion()
    {
        // Shows both relatives, walks into Brand, DinosaurReunite and then ReunitePoint, leaving 8
        // s for the ending.
        string o = Play.Run(Arrive + "show dc_JianL_2(Clone)\nshow dc_JianL_3(Clone)\nput d_JianL(Clone) -150 -2\nenter Brand d_JianL(Clone)\n"
            + "wait 1\nshow JeepIcon\nenter DinosaurReunite d_JianL(Clone)\nwait 1\nshow dc_JianL_3(Clone)\nenter ReunitePoint d_JianL(Clone)\nwait 8\n");
        Assert.Contains("dc_JianL_2(Clone) active=True pos=(-124, -2)", o);
        Assert.Contains("dc_JianL_3(Clone) active=True pos=(-120, -2)", o);
        Assert.Contains("JeepIcon active=True pos=(-141.", o);
        // The second relative ends at its place playing huxi.
        Assert.Contains("dc_JianL_3(Clone) active=True pos=(-120, -2) scale=(1, 1) rot=0 anim=huxi", o);
        Assert.True(Play.At(o, "sound bright-spark_15s") > 0);
        Assert.Equal(2, Count(o, "sound dino1_"));
        // The map scene comes 8 to 8.5 s after the sparkle sound.
        Assert.InRange(Play.At(o, "scene selectmap") - Play.At(o, "sound bright-spark_15s"), 8, 8.5f);
    }

    [Fact]
    public void ABoneSnapsOnlyOntoItsOwnShadowWithinOneAndGoesBackOtherwise()
    {
        Play.Run("load Gobi_E_04\nwait 2.5\n");
        string[] b = BoxedFirst();
        // point keeps the bone's starting parent, so the test can check the bone went back to it.
        Transform bone = Host.Find(b[0] + "Bone").transform, point = bone.parent;
        // Another bone's shadow, at this bone's place and at its own; then its own shadow just over 1 away.
        string o = More(Drop(bone.name, b[1], 0, 0, b[0]) + "wait 0.5\n" + Drop(bone.name, b[1]) + "wait 0.5\n" + Drop(bone.name, b[0], 1.05f, 0) + "wait 0.5\n");
        Assert.Equal(0, Count(o, "game-confirm_1"));
        Assert.Equal(3, Count(o, "funnysfx_"));
        Assert.Equal(point, bone.parent);
        // Back on its point at local (0, 0, 0), to two decimals.
        Assert.Equal(0, bone.localPosition.magnitude, 2);
        // An offset of (0.6, 0.75) lies about 0.96 from the shadow, just inside 1, so this drop
        // snaps where 1.05 did not.
        o = More(Drop(bone.name, b[0], 0.6f, 0.75f));
        Assert.Equal(1, Count(o, "game-confirm_1"));
        Assert.Equal(0, Count(o, "funnysfx_"));
        // Once snapped the bone hangs under a child of SkeletonShadow instead of its point.
        Assert.Equal("SkeletonShadow", bone.parent.parent.name);
    }

    static string OnPoint(int i)
    {
        // Child 0 of Point_i is its current bone; its shadow has the same name without Bone, so
        // HeadBone gives Head.
        string bone = Host.Find("SkeletonBox/Point_" + i).transform.GetChild(0).name;
        return Drop(bone, bone.Replace("Bone", ""));
    }

    [Fact]
    public void TheBoxLeavesOnlyWhenEveryPointIsEmpty()
    {
        // Point k keeps its bone to the last; the bag's bone comes out onto the first point emptied.
        for (int k = 0; k < 3; k++)
        {
            Play.Run("load Gobi_E_04\nwait 2.5\n");
            // The More calls run in turn, so the second OnPoint reads the point after the first
            // drop; for k = 0 this empties point 1, then the bag's bone that came onto it, then
            // point 2, leaving point 0 filled.
            string o = More(OnPoint((k + 1) % 3)) + More(OnPoint((k + 1) % 3)) + More(OnPoint((k + 2) % 3) + "wait 2\n");
            Assert.Equal(3, Count(o, "game-confirm_1"));
            Assert.DoesNotContain("appear_2", o);
            // While point k still holds its bone the box stays at y = -7.
            Assert.Equal(-7, Host.Find("SkeletonBox").transform.position.y, 2);
            o = More(OnPoint(k) + "wait 0.5\n");
            Assert.Contains("sound appear_2", o);
            Assert.Contains("sound end_cheers", o);
            // Emptying the last point sends the box down to y = -11.
            Assert.Equal(-11, Host.Find("SkeletonBox").transform.position.y, 2);
        }
    }

    [Fact]
    public void TheDinosaurEatsOnlyWhileSteeredAndWalking()
    {
        // Before the car has gone it is the game's (system control); after eating it is happy, not walking.
        string o = Play.Run("load Gobi_E_05\nwait 1\n" + Eat + "tap FruitTrigger\nwait 1.2\n");
        Assert.NotNull(Host.Find("Fruit"));
        // Land hands the dinosaur to the player, and the next tap lets it eat the fruit still
        // lying there.
        More(Land + "tap FruitTrigger\nwait 1.2\n");
        Assert.Null(Host.Find("Fruit"));
        // Eating switches the dinosaur to HappyMove.
        Assert.Equal(Dinosaur.MoveState.HappyMove, Host.Find(D).GetComponent<Dinosaur>()._MoveStyle);
        // An apple dropped the same way is left uneaten while the dinosaur is in HappyMove.
        More("tap AppleTrigger\nwait 1.2\nput Apple -205 -3\nhit Apple Terrain\ntap AppleTrigger\nwait 1.2\n");
        Assert.NotNull(Host.Find("Apple"));
    }

    [Fact]
    public void TheGiftBoxKnocksBackOnlyANormalDinosaur()
    {
        string o = Play.Run(Arrive + "enter GiftBox_1 d_JianL(Clone)\nwait 0.4\nshow d_JianL(Clone)\nwait 1\n");
        // A normal dinosaur is pushed back to x = -208 and plays zhuang.
        Assert.Contains("d_JianL(Clone) active=True pos=(-208, -2) scale=(1, 1) rot=0 color=(1, 1, 1, 1) anim=zhuang", o);
        // After eating, the second gift box gives no knock-back and plays mud_splat_cake instead.
        o = More(Eat + "touch 900 300\ntap FruitTrigger\nwait 1.2\nenter GiftBox_2 d_JianL(Clone)\nwait 0.4\nshow d_JianL(Clone)\nwait 1\n");
        Assert.DoesNotContain("anim=zhuang", o);
        Assert.Contains("sound mud_splat_cake", o);
    }

    [Fact]
    public void TheHeapFallsOnlyForAHappyDinosaur()
    {
        // The heap is entered before eating, so nothing breaks; the same entry after eating
        // topples it.
        string o = Play.Run(Arrive + "enter WoodBoxHeap d_JianL(Clone)\nwait 1\n" + Eat + "touch 900 300\ntap FruitTrigger\nwait 1.2\n");
        Assert.DoesNotContain("wooden_damage", o);
        o = More("enter WoodBoxHeap d_JianL(Clone)\nwait 1\nshow WoodBoxHeap\n");
        Assert.Contains("sound wooden_damage_", o);
        Assert.Contains("sound item_jump", o);
        // The toppled heap lies at rot 270 and its Meat child is gone.
        Assert.Contains("WoodBoxHeap active=True pos=(-184, -2) scale=(1, 1) rot=270", o);
        Assert.Null(Host.Find("WoodBoxHeap/Meat"));
    }

    [Fact]
    public void EachDinosaurMeetsTheOtherTwoOfItsFamily()
    {
        for (int n = 1; n <= 6; n++)
        {
            As(n, "load Gobi_E_05\n");
            string family = "dc_" + DinoScenes.Names[n - 1] + "_";
            // own is the member in n's group, 1, 2, 3, 1, 2, 3 for n = 1 to 6; first and second
            // are the other two in rising order, so own 2 gives 1 and 3.
            int own = (n - 1) % 3 + 1, first = own == 1 ? 2 : 1, second = own == 3 ? 2 : 3;
            Assert.Equal(family + first + "(Clone)", Host.Find("CompanionPoint_1").transform.GetChild(0).name);
            Assert.Equal(family + second + "(Clone)", Host.Find("CompanionPoint_2").transform.GetChild(0).name);
        }
    }

    [Fact]
    public void EachGroupGetsItsOwnTool()
    {
        for (int n = 1; n <= 6; n++)
        {
            As(n, "load Gobi_E_05\n");
            for (int g = 1; g <= 3; g++)
            {
                // Only the tool numbered like the dinosaur's group is active: n = 5 keeps just
                // Tool_2.
                Assert.Equal(g == (n - 1) % 3 + 1, Host.Find("Tool_" + g).activeSelf);
            }
        }
    }
}
