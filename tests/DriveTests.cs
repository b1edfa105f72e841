// The drive level (jobs 4 to 9) through typed commands, then the car's, the child's and the road's rules.
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the drive level through command scripts and checks the printed trace, then reads car, body
/// and collider state directly for the rule tests. Board loads gobi_e_01 and has the child board;
/// Then runs it through Play.Run and passes the rest to More, which points Engine.Output at a new
/// printed buffer and runs each line in the same game. Get and Jeep find objects by name every time
/// they are read, so they follow the objects of the current game.
/// </summary>
public class DriveTests
{
    /// <summary>
    /// The 3 s wait covers the jump, landing and engine start that Job4 times.
    /// </summary>
    const string Board = "load gobi_e_01\nwait 1\ntap Child\nwait 3\n";

    /// <summary>
    /// Replaced by each More call; the handler set there keeps appending to it until the next call.
    /// </summary>
    static StringBuilder printed;

    // Boards the Jeep, then runs more commands in the same game; the lines printed from then on.
    static string Then(string script)
    {
        Play.Run(Board);
        return More(script);
    }

    static string More(string script)
    {
        printed = new StringBuilder();
        Engine.Output = line => printed.AppendLine(line);
        foreach (string line in script.Split('\n'))
        {
            Host.Exec(line);
        }
        return printed.ToString();
    }

    static T Get<T>(string name) where T : Component
    {
        // Host.Find gives null for a missing name, so this throws a NullReferenceException there
        // rather than returning null.
        return Host.Find(name).GetComponent<T>();
    }

    static Car Jeep => Get<Car>("Jeep(Clone)");

    [Fact]
    public void Job4_TheChildBoardsTheCar()
    {
        // The first show finds the hint; after a touch and 0.7 s the second finds none.
        string o = Play.Run("load gobi_e_01\nwait 1\nshow FingerTip\ntouch 400 600\nwait 0.3\nrelease\nwait 0.4\nshow FingerTip\ntap Child\nwait 3\n");
        Assert.Contains("FingerTip active=True", o);
        Assert.Contains("no object FingerTip", o);
        float jump = Play.At(o, "sound character-jump_1");
        Assert.True(jump > 1);
        Assert.True(Play.At(o, "sound dino_land") > jump);
        Assert.True(Play.At(o, "sound m_aha_3") > Play.At(o, "sound dino_land"));
        // Order: jump, landing, aha voice, and engine drive after engine start.
        Assert.True(Play.At(o, "sound engine_drive_2") > Play.At(o, "sound engine_start"));
        Vector3 seat = Host.Find("CharacterPosition").transform.position;
        // The child ends on the seat within 0.01.
        Assert.True(Vector3.Distance(seat, Host.Find("Child").transform.position) < 0.01f);
        // The camera runs 3 units ahead of the Jeep's x.
        Assert.Equal(Host.Find("Jeep(Clone)").transform.position.x + 3, Camera.main.transform.position.x, 2);
        Assert.True(Host.Find("GuideButton").activeSelf);
    }

    [Fact]
    public void Job5_DriveToTheEnd()
    {
        // Drives forward, floats with WeightlessMove for 1 s, touches left to brake, hits the
        // border, then enters Destination and End and waits 7 s.
        string o = Then("touch 900 400\nwait 0.5\nshow FrontWheel\nrelease\nsend Jeep(Clone) WeightlessMove 1\nwait 1\n"
            + "send Jeep(Clone) WeightlessMoveStop\nshow Jeep(Clone)\ntouch 100 400\nrelease\nhit carBorder Border\n"
            + "enter Jeep(Clone) Destination\nwait 1\nenter Jeep(Clone) End\nwait 7\n");
        // Driving forward shows a negative wheel spin.
        Assert.Matches(@"FrontWheel .* spin=-\d", o);
        Assert.Matches(@"sound cartoon_brake_\d", o);
        Assert.Contains("sound player_hit", o);
        Assert.True(Play.At(o, "sound engine_stop") > 0);
        Assert.Matches(@"sound m_aha_[26]", o);
        // Six box-appear_1 lines follow End within the 7 s wait.
        Assert.Equal(6, o.Split("sound box-appear_1").Length - 1);
        // The camera settles at x = -25 to one decimal.
        Assert.Equal(-25, Camera.main.transform.position.x, 1);
    }

    [Fact]
    public void Job6_HazardsAndPickups()
    {
        // One run passes each hazard and pickup in turn; each is checked by its sound, the wood
        // box by its removal, the lamp by LampOn and Spike1 by its x scale of 1.
        string o = Then("enter DarkCloud Jeep(Clone)\nwait 2\nexit CloudLimit Jeep(Clone)\nenter GravelTrigger Jeep(Clone)\nwait 1\n"
            + "enter Cactus Jeep(Clone)\nhit SpringBoard SpringFloor\nhit SpringBoard FrontWheel\nhit SpringBoard BackWheel\nwait 1\n"
            + "show Jeep(Clone)\nstay WoodBox Ground\nenter Wallet Jeep(Clone)\nwait 2\nenter Toy Jeep(Clone)\nwait 2\n"
            + "enter StreetLamp Jeep(Clone)\nenter Bridge Jeep(Clone)\nenter LandSensor Ground\nwait 2\n");
        Assert.Matches(@"sound lightning_[12]", o);
        Assert.Contains("sound rock_crack", o);
        Assert.Contains("sound rocks_hit", o);
        Assert.Matches(@"sound m_disapoint_[27]", o);
        Assert.Matches(@"sound woosh_appear_[123]", o);
        Assert.Contains("sound spring_release", o);
        Assert.Contains("sound coin_magic", o);
        Assert.Contains("sound item_click_3", o);
        Assert.Contains("sound item_collect_1", o);
        Assert.Contains("sound bridge_light", o);
        Assert.Contains("sound player_hit", o);
        Assert.Contains("sound car_falldown_hit", o);
        Assert.True(Host.Find("WoodBox") == null);
        Assert.True(Host.Find("LampOn").activeSelf);
        Assert.Equal(1, Host.Find("Spike1").transform.localScale.x, 2);
    }

    [Fact]
    public void Job7_AnimalsAndSky()
    {
        string o = Then("enter Bird1Trigger Jeep(Clone)\nput Jeep(Clone) -90 0\nexit Bird2Trigger Jeep(Clone)\nseen HedgehogBody\n"
            + "enter Hedgehog Jeep(Clone)\nseen Camel\nseen Sheep\nwait 12\n");
        Assert.Contains("sound wing_flaps", o);
        Assert.Matches(@"sound bird_jojo_[123]", o);
        Assert.Contains("sound cartoon_appear_whoosh_1", o);
        Assert.Matches(@"sound (camel_[12]|dog-drinking_loop)", o);
        Assert.Matches(@"sound sheep[234]", o);
        // Bird2 is flipped to face the other way.
        Assert.Equal(-1, Host.Find("Bird2").transform.localScale.x);
        // Within 12 s the cloud drifts left past x = -150.
        Assert.True(Host.Find("Cloud").transform.position.x < -150);
    }

    [Fact]
    public void Job8_DayAndNight()
    {
        // The dusk trigger tints hills and ground (1, 0.7, 0.5) within 1 s and lights the Jeep.
        string o = Then("enter DuskTrigger Jeep(Clone)\nwait 1\nshow Hills\nshow Ground\nshow JeepLight\n");
        Assert.Contains("Hills active=True pos=(-170, 1) scale=(1, 1) rot=0 color=(1, 0.7, 0.5, 1)", o);
        // The search starts at Ground's line, so the tint must appear there or later, not only on
        // Hills' line, which is printed first.
        Assert.Contains("color=(1, 0.7, 0.5, 1)", o.Substring(o.IndexOf("Ground active")));
        Assert.Matches(@"JeepLight active=True .* color=\(1, 1, 1, 1\)", o);
    }

    [Fact]
    public void Job9_ChooseADinosaur()
    {
        string o = Play.Run(Board + "enter Jeep(Clone) End\nwait 7\nseen Head_BaoL\nwait 1\ntap Head_BaoL\nwait 1\ndata\nwait 3\n");
        Assert.Contains("sound menu_select_1", o);
        Assert.Contains("sound dino3_5", o);
        // data reports the Jeep as car 2 and BaoL as dinosaur 3.
        Assert.Matches("data car=2 Jeep .* dinosaur=3 BaoL", o);
        // The next scene waits more than 2.5 s after the selection sound.
        Assert.True(Play.At(o, "scene Gobi_E_03") > Play.At(o, "sound menu_select_1") + 2.5f);
        Assert.False(Host.Find("Head_BaoL") != null);

        // The press and its release are one tap: one voice of the three.
        o = Play.Run(Board + "enter Jeep(Clone) End\nwait 7\nseen Head_XunMengL\nwait 1\ntap Head_XunMengL\nwait 1\n");
        // Regex.Matches finds every dino6_ line; Single demands exactly one.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(o, "sound dino6_"));
    }

    [Fact]
    public void CarTouchRules()
    {
        Play.Run(Board);
        // Pressing GuideButton does not drive: the car coasts in Inertia.
        More("press GuideButton\nwait 0.2");
        Assert.Equal(Car.CarState.Inertia, Jeep._carState);
        // A touch at x 900 drives forward, release coasts, and x 100 reverses.
        More("release\ntouch 900 400");
        Assert.Equal(Car.CarState.Forward, Jeep._carState);
        More("release");
        Assert.Equal(Car.CarState.Inertia, Jeep._carState);
        More("touch 100 400");
        Assert.Equal(Car.CarState.Back, Jeep._carState);
        // After a weightless float a left touch brakes with a brake sound instead of reversing,
        // and release keeps Brake with the first wheel smoke playing.
        More("release\nsend Jeep(Clone) WeightlessMove 1\nwait 1\nsend Jeep(Clone) WeightlessMoveStop");
        Assert.Matches(@"sound cartoon_brake_\d", More("touch 100 400"));
        Assert.Equal(Car.CarState.Brake, Jeep._carState);
        More("release");
        Assert.Equal(Car.CarState.Brake, Jeep._carState);
        Assert.True(Jeep.wheelSmoke[0].isPlaying);
    }

    [Fact]
    public void WaterAndSoilDragAndRestore()
    {
        Play.Run(Board);
        Rigidbody2D body = Get<Rigidbody2D>("Jeep(Clone)");
        // The drag before any ground, compared after each exit.
        float drag = body.drag;
        foreach (string ground in new[] { "Water", "Soil" })
        {
            // Water and soil both set drag to 5 and report InWater; leaving either restores the
            // starting drag and OnLand, and the second pass shows the first exit left nothing
            // behind.
            More("stay Jeep(Clone) " + ground);
            Assert.Equal(5, body.drag);
            Assert.Equal(Car.GroundStyle.InWater, Jeep._groundStyle);
            More("exit Jeep(Clone) " + ground);
            Assert.Equal(drag, body.drag);
            Assert.Equal(Car.GroundStyle.OnLand, Jeep._groundStyle);
        }
    }

    [Fact]
    public void DestinationDrivesOnAndEndStops()
    {
        Play.Run(Board);
        // After Destination the car is under system control, so the left touch changes nothing: it
        // keeps coasting with the front wheel turning forward.
        More("enter Jeep(Clone) Destination\nwait 1\ntouch 100 400\nrelease");
        Assert.Equal(Car.ControlState.SystemControl, Jeep._controlState);
        Assert.Equal(Car.CarState.Inertia, Jeep._carState);
        Assert.True(Get<Rigidbody2D>("FrontWheel").angularVelocity < 0);
        // Destination's collider is disabled once passed.
        Assert.False(Get<Collider2D>("Destination").enabled);
        // End takes control away, brakes and stops the engine.
        string o = More("enter Jeep(Clone) End\nwait 2");
        Assert.Equal(Car.ControlState.LoseControl, Jeep._controlState);
        Assert.Equal(Car.CarState.Brake, Jeep._carState);
        Assert.Contains("sound engine_stop", o);
    }

    [Fact]
    public void ChildWalksToTheTouchedSideAndJumpsOnlyAfterItsGuard()
    {
        // No Board: the child is tapped and meets the jump trigger within 0.5 s, and no jump sound
        // follows.
        string o = Play.Run("load gobi_e_01\ntap Child\nenter Child JumpTrigger\nwait 0.5\ntouch 400 600\nwait 1\n");
        Assert.Equal(-1, Play.At(o, "sound character-jump_1"));
        Transform child = Host.Find("Child").transform;
        // The touch at x 400 walks it right of -209 facing right (x scale 1); the one at x 50 then
        // walks it left of -209.5 and flips the scale to -1.
        Assert.True(child.position.x > -209 && child.localScale.x == 1);
        More("release\ntouch 50 600\nwait 1");
        Assert.True(child.position.x < -209.5f && child.localScale.x == -1);
        // Entering the trigger again after those walks now jumps.
        Assert.Contains("sound character-jump_1", More("release\nenter Child JumpTrigger\nwait 1"));
    }

    [Fact]
    public void SpringLaunchesOnlyWithBothWheelsOnTheBoard()
    {
        Play.Run(Board);
        // The spring floor and front wheel alone give only spring_hit; the back wheel's contact
        // releases it and sends the Jeep upward.
        string o = More("hit SpringBoard SpringFloor\nhit SpringBoard FrontWheel\nwait 1");
        Assert.Contains("sound spring_hit", o);
        Assert.DoesNotContain("spring_release", o);
        Assert.Contains("sound spring_release", More("hit SpringBoard BackWheel\nwait 0.5"));
        Assert.True(Get<Rigidbody2D>("Jeep(Clone)").velocity.y > 0);
    }
}
