// Tests of the menu jobs (1 title, 2 map, 3 garage, 16 unlock) and the rules they rest on.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the title, map, garage and unlock scenes through command scripts and checks times and
/// states in the printed trace. Count matches lines by their ending, Show parses one number from a
/// field of the last show line for a name, Active reads that line's flag, and Xs applies Show to
/// each such line in order. Title sets LC_ALL for one run and puts the old value back. Some tests
/// call App managers or Engine directly, catching output by pointing Engine.Output at their own
/// buffer.
/// </summary>
public class MenuTests
{
    // The map row after its slide-in, then map 0 (gobi) picked and its garage opened.
    const string ToGobiGarage = "load selectmap\nwait 1.6\ntap Map0\nwait 5.5\n";
    // A finger on the garage's strip, off the centred car, dragging the ring 12 units right.
    const string DragRing = "touch 60 269\nmove 367 269\nmove 674 269\nmove 981 269\nrelease\n";
    /// <summary>
    /// A touch and release at the garage's centre, where the centred car sits.
    /// </summary>
    const string TapCentre = "touch 512 269\nrelease\n";

    static int Count(string printed, string what)
    {
        // Matches only lines ending in a space and what, after dropping a \r: "2.1 sound
        // stage_click" counts for "sound stage_click", "2.1 sound stage_click_2" does not.
        return printed.Split('\n').Count(l => l.TrimEnd('\r').EndsWith(" " + what));
    }

    // The world x (and y, scale x, alpha) of NAME's last `show` line.
    static float Show(string printed, string name, string field = "pos", int index = 0)
    {
        // Last throws when no line shows this name, so a missing show fails the test here.
        string line = printed.Split('\n').Last(l => l.Contains(" " + name + " active="));
        // a is the index just after "field=(": the field's position plus its length plus two for
        // "=(".
        int a = line.IndexOf(field + "=(") + field.Length + 2;
        // Takes the text up to the next ')' and splits on ", ": pos=(-170, 1) gives -170 and 1, so
        // index 1 is y.
        string[] parts = line.Substring(a, line.IndexOf(')', a) - a).Split(", ");
        return float.Parse(parts[index], CultureInfo.InvariantCulture);
    }

    static bool Active(string printed, string name)
    {
        // Reads only the last matching line, so a later show overrides an earlier one.
        return printed.Split('\n').Last(l => l.Contains(" " + name + " active=")).Contains("active=True");
    }

    // The title by the machine's language: the Spine title with its crack sound, or the tweened Chinese title.
    static string Title(string language, string script)
    {
        // old may be null; setting null afterwards removes the variable, leaving the environment
        // as before.
        string old = Environment.GetEnvironmentVariable("LC_ALL");
        Environment.SetEnvironmentVariable("LC_ALL", language);
        try
        {
            return Play.Run(script);
        }
        finally
        {
            // Restored even if the run throws, so later tests see the previous value.
            Environment.SetEnvironmentVariable("LC_ALL", old);
        }
    }

    [Fact]
    public void Job1_TitleStartsTheMapOnceOnTheFirstTap()
    {
        string p = Title("en_US.UTF-8", "wait 2\ntap StartButton\nwait 1.1\ntap StartButton\nwait 2");
        // English title: the loop sound starts at 0, the crack between 1.1 and 1.2 s, and the
        // first tap after 2 s opens the map 1.2 to 1.6 s later; the second tap adds nothing.
        Assert.Equal(0f, Play.At(p, "sound loop1_bright-spark"), 2);
        Assert.InRange(Play.At(p, "sound rock_crack"), 1.1f, 1.2f);
        float tap = Play.At(p, "sound indextouch");
        Assert.True(tap > 2);
        Assert.InRange(Play.At(p, "scene selectmap") - tap, 1.2f, 1.6f);
        Assert.Equal(1, Count(p, "scene selectmap"));
        Assert.Equal(1, Count(p, "sound indextouch"));

        string zh = Title("zh_CN.UTF-8", "wait 2\nshow Title1\nwait 2.5\nshow Father\nshow Child");
        // Chinese title: no crack sound, and Title1 shown at y = 2500/768, about 3.26.
        Assert.Equal(-1f, Play.At(zh, "sound rock_crack"));
        Assert.True(Active(zh, "Title1"));
        Assert.Equal(250 * 10f / 768, Show(zh, "Title1", "pos", 1), 2);
        Assert.Matches("Father active=True .* anim=animation4", zh);
        Assert.Matches("Child active=True .* anim=animation[456]", zh);
    }

    [Fact]
    public void Job2_AFreeMapIsChosenOnceAndItsGarageLoads()
    {
        string p = Play.Run("load selectmap\nwait 1.6\ntap Map0\nshow Map0\ntap Map1\nwait 2.5\ndata");
        float click = Play.At(p, "sound stage_click");
        Assert.True(click > 1.5f);
        // Map0 is tapped, then Map1, but only one stage_click prints, so the second choice is
        // dropped.
        Assert.Equal(1, Count(p, "sound stage_click"));
        Assert.Contains("Map0 active=True", p);
        Assert.Contains("anim=happy", p);
        float voice = Math.Max(Play.At(p, "sound dino1_4"), Play.At(p, "sound dino1_5"));
        // The dinosaur voice, either clip, comes 0.65 to 0.8 s after the click, and the garage 2
        // to 2.4 s after it.
        Assert.InRange(voice - click, 0.65f, 0.8f);
        Assert.InRange(Play.At(p, "scene selectcar_gobi") - click, 2f, 2.4f);
        Assert.Contains("scene=gobi_e_01", p);
    }

    [Fact]
    public void Job3_TheCentredFreeCarIsChosenAndItsLevelLoads()
    {
        string p = Play.Run(ToGobiGarage + "show CarrotCar\n" + TapCentre + "data\nwait 4\n");
        Assert.True(Play.At(p, "sound door_opening") > 0);
        // Show with index 0 reads CarrotCar's first colour value, expected 0.5.
        Assert.Equal(0.5f, Show(p, "CarrotCar", "color"), 2);
        float horn = Math.Max(Play.At(p, "sound cartoon_horn_1"), Play.At(p, "sound cartoon_horn_5"));
        Assert.True(horn > 0);
        // Either free car may be centred; the trace is the failure message.
        Assert.True(p.Contains("data car=2 Jeep scene= ") || p.Contains("data car=5 PramCar scene= "), p);
        // The door closes 0.38 to 0.45 s after the horn and the level loads 3.3 to 3.7 s after it.
        Assert.InRange(Play.At(p, "sound door_closing") - horn, 0.38f, 0.45f);
        Assert.InRange(Play.At(p, "scene gobi_e_01") - horn, 3.3f, 3.7f);
    }

    [Fact]
    public void Job16_LockedMapAndCarAreRefusedWhileUnpaid()
    {
        string p = Play.Run("load selectmap\nwait 1.6\ntap Map2\nwait 2.5\nshow Lock2\n" +
            "load selectcar_gobi\nwait 3\n" + DragRing + "wait 1\n" + TapCentre + "wait 4\ndata\nshow CarLock0");
        Assert.True(Play.At(p, "sound stage_click") > 0);
        // A tap on locked Map2 clicks but loads no desert garage, and Lock2 stays shown.
        Assert.Equal(-1f, Play.At(p, "scene selectcar_desert"));
        Assert.True(Active(p, "Lock2"));
        // In the garage, after the 12-unit drag, one horn sounds but no door closes and no car is
        // chosen, so data stays empty and CarLock0 stays shown.
        Assert.Equal(1, p.Split('\n').Count(l => l.Contains("sound cartoon_horn_")));
        Assert.Equal(-1f, Play.At(p, "sound door_closing"));
        Assert.Contains("data car=0  scene= dinosaur=0  unlocked=False", p);
        Assert.True(Active(p, "CarLock0"));
    }

    [Fact]
    public void MgrUnlock_APaidAnswerUnlocksAndIsRemembered()
    {
        // With paid set, the second tap on Map2 unlocks it, the desert garage loads and its car
        // lock is lifted.
        string p = Play.Run("load selectmap\nwait 1.6\ntap Map2\nwait 2.5\nshow Lock2\ntap Map2\nwait 2.5\ndata\nshow CarLock0\nshow CarrotCar", paid: true);
        Assert.False(Active(p, "Lock2"));
        Assert.Equal(1, Count(p, "scene selectcar_desert"));
        Assert.Contains("scene=desert_e_01 dinosaur=0  unlocked=True", p);
        Assert.False(Active(p, "CarLock0"));
        Assert.Equal(1f, Show(p, "CarrotCar", "color"), 2);

        // Remembered: with the store back to refusing, another locked map works at once.
        AppStore.ResetForTests();
        StringBuilder later = new StringBuilder();
        Engine.Output = line => later.AppendLine(line);
        // Host.RunScript continues the same game without Play.Run, and its output goes to later
        // through the handler set just above.
        Host.RunScript(new System.IO.StringReader("load selectmap\nwait 1.6\nshow Lock3\ntap Map3\nwait 2.5\ndata"));
        string q = later.ToString();
        Assert.False(Active(q, "Lock3"));
        Assert.Equal(1, Count(q, "scene selectcar_gobi"));
        Assert.Contains("scene=gobi_e_02", q);
    }

    [Fact]
    public void MgrAudio_PlayLeavesAPlayingClipAndMultPlayOverlaps()
    {
        // Two presses on the garage within the clip's second: one touch-train; a press later: another.
        string p = Play.Run(ToGobiGarage + "touch 60 269\nrelease\ntouch 60 269\nrelease\nwait 1.2\ntouch 60 269\nrelease\nwait 1\n" + TapCentre + "wait 2.5");
        Assert.Equal(2, Count(p, "sound touch-train"));
        // Each line starts with its time, parsed up to the first space.
        float[] thuds = p.Split('\n').Where(l => l.TrimEnd('\r').EndsWith(" sound door_close"))
            .Select(l => float.Parse(l.Substring(0, l.IndexOf(' ')), CultureInfo.InvariantCulture)).ToArray();
        Assert.Equal(4, thuds.Length);
        // All four door_close lines fall within 1.4 s, so the plays overlap.
        Assert.True(thuds[3] - thuds[0] < 1.4f);
    }

    [Fact]
    public void MgrLevel_IgnoresASecondLoadAndCanWaitForFadeIn()
    {
        Play.Run("wait 0.1");
        StringBuilder p = new StringBuilder();
        Engine.Output = line => p.AppendLine(line);
        // The first load starts with a 0.2 s delay; the second, issued while it is pending, prints
        // no scene line.
        App.MgrLevel.Load("selectmap", 0.2f, LoadType.LoadingCacheStreamFadeAsync);
        App.MgrLevel.Load("selectcar_gobi", 0, LoadType.LoadingCacheStreamFadeAsync);
        Engine.Run(1.5f);
        Assert.Equal(1, Count(p.ToString(), "scene selectmap"));
        Assert.Equal(0, Count(p.ToString(), "scene selectcar_gobi"));
        SpriteRenderer fade = GameObject.Find("FadeScene").GetComponent<SpriteRenderer>();
        // With the plain fade type the screen is clear again after the load.
        Assert.Equal(0f, fade.color.a, 2);

        // The FadeIn type loads but leaves the fade opaque until FadeScene.FadeIn clears it within
        // 0.5 s.
        App.MgrLevel.Load("selectcar_gobi", 0, LoadType.LoadingCacheStreamFadeInAsync);
        Engine.Run(1.5f);
        Assert.Equal(1, Count(p.ToString(), "scene selectcar_gobi"));
        Assert.Equal(1f, fade.color.a, 2);
        FadeScene.FadeIn();
        Engine.Run(0.5f);
        Assert.Equal(0f, fade.color.a, 2);
    }

    // The x of every `show NAME` line, in order.
    static float[] Xs(string printed, string name)
    {
        // Each line is handed to Show alone, whose Last then finds that line itself.
        return printed.Split('\n').Where(l => l.Contains(" " + name + " active=")).Select(l => Show(l, name)).ToArray();
    }

    [Fact]
    public void Garage_RingWrapsAroundAndCentresTheNearestCar()
    {
        // Six snapshots of both cars, 0.06 s apart, starting 4.2 s after the release (2 s plus 2.2
        // s).
        string pulse = string.Concat(Enumerable.Repeat("wait 0.06\nshow POPCar\nshow MarsCar\n", 6));
        string p = Play.Run("load selectcar_gobi\nwait 3\n" + DragRing + "wait 2\n" +
            string.Concat(Enumerable.Range(0, 6).Select(i => "show Point" + i + "\n")) + "show POPCar\nshow MarsCar\nwait 2.2\n" + pulse);
        // Sorted so the gaps between neighbours can be checked.
        float[] xs = Enumerable.Range(0, 6).Select(i => Show(p, "Point" + i)).OrderBy(x => x).ToArray();
        // Wrapped into the window [-18, 18], still 6 apart, one point in the middle (the one on the limit may sit at either end).
        Assert.InRange(xs[0], -18.01f, -11.99f);
        // Six points spaced 6 span 30 of the window's 36 units, so with one at 0 the lowest lies
        // between -18 and -12.
        for (int i = 1; i < 6; i++) Assert.Equal(6f, xs[i] - xs[i - 1], 1);
        Assert.Contains(xs, x => Math.Abs(x) < 0.05f);
        // A 12-unit drag centres POPCar (from Jeep) or MarsCar (from PramCar); it pulses 4 s after the release.
        string car = Math.Abs(Xs(p, "POPCar")[0]) < 0.1f ? "POPCar" : "MarsCar";
        Assert.Equal(0f, Xs(p, car)[0], 1);
        float[] scales = p.Split('\n').Where(l => l.Contains(" " + car + " active=")).Select(l => Show(l, car, "scale")).ToArray();
        // Its first snapshot, before the pulse, has scale 0.9; during the pulse it peaks between
        // 0.93 and 0.961.
        Assert.Equal(0.9f, scales[0], 2);
        Assert.InRange(scales.Max(), 0.93f, 0.961f);
    }

    [Fact]
    public void MapRow_SpringsBackToItsBordersAndStopsFourPast()
    {
        string p = Play.Run("load selectmap\nwait 1.6\nshow Maps\npress Map1\nmove 900 384\nshow Maps\nrelease\nwait 0.5\nshow Maps\n" +
            "press Map1\nmove 200 384\nrelease\nwait 0.5\nshow Maps\npress Map4\nmove 300 384\nshow Maps\nrelease\nwait 0.5\nshow Maps");
        float[] x = Xs(p, "Maps");
        // 16.5 - 20/3 is about 9.83.
        float border = 16.5f - 20f / 3;
        // Rest at border; dragged right it stops 4 past (13.83); released it springs back; a left
        // drag ends somewhere inside; dragged from Map4 it stops 4 past the other border (-13.83)
        // and springs back to -9.83.
        float[] expected = { border, border + 4, border, x[3], -border - 4, -border };
        for (int i = 0; i < 6; i++) Assert.Equal(expected[i], x[i], 1);
        // The free position must lie at least 1 inside each border, within ±8.83.
        Assert.InRange(x[3], -border + 1, border - 1);
    }
}
