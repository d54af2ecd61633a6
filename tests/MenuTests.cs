/*
 * Tests the menu flow on one device: the first-start name panel, the sign-in and sign-up forms,
 * the menu buttons and the frame counter. Each test opens a fresh Run, sends script lines such as
 * "p1 type", "p1 call", "p1 key" and "run <seconds>" through Do, and looks for object names and
 * quoted values in the text Show returns. Where a test calls Devices.Start again on a device and
 * then asserts on its menu, it is checking what the earlier session left behind.
 */
using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstStartOpensNamePanelAndLaterStartsTheMenu()
    {
        using (Run run = new Run(1))
        {
            string first = run.Show(1);
            Assert.Contains("NamePanel", first);
            Assert.Contains("tutorName: [Phone-p1]", first);
            // A "run" line without a number of seconds is expected to be rejected with exactly
            // this reply, which Run.Do passes back unchanged for a single line.
            Assert.Equal("unknown command: run\n", run.Do("run"));
            // Entering a name, waiting 0.2 s and pressing SKIP is expected to bypass the tutorial
            // and land on the menu with the Classic picture.
            run.Do("p1 type tutorName Ann", "run 0.2", "p1 click SKIP", "run 0.1");
            string skipped = run.Show(1);
            Assert.DoesNotContain("TutorialPanel", skipped);
            Assert.Contains("MenuPanel", skipped);
            Assert.Contains("playerMenu: picture Classic", skipped);
            // Starting device 1 again should skip NamePanel, because the name Ann from the first
            // session is kept.
            run.Devices.Start(1);
            string menu = run.Show(1);
            Assert.DoesNotContain("NamePanel", menu);
            Assert.Contains("Name: \"Ann\"", menu);
            Assert.Contains("scoreText: \"0\"", menu);
            Assert.Contains("tLobby: \"LOBBY\"", menu);
            Assert.Contains("playerMenu: picture Classic", menu);
        }
    }

    [Fact]
    public void NameFallsBackToTheDeviceModelCutTo13()
    {
        using (Run run = new Run(1))
        {
            // The model name has 18 characters; only the first 13, "VeryLongPhone", are expected
            // in the name field.
            run.Devices.Start(1, "VeryLongPhoneModel");
            Assert.Contains("tutorName: [VeryLongPhone]", run.Show(1));
            // The last line overwrites PlayerName with the text after the field name, and the
            // restart below expects the cut model name rather than Bob.
            run.Do("p1 type tutorName Bob", "p1 call GameManager.BTEnterName", "p1 type PlayerName  *' ");
            run.Devices.Start(1, "VeryLongPhoneModel");
            Assert.Contains("Name: \"VeryLongPhone\"", run.Show(1));
        }
    }

    [Fact]
    public void NameIsTrimmedCutSavedAndOpensTheTutorial()
    {
        using (Run run = new Run(1))
        {
            // The name is padded in the typed text; after trimming, "Bartholomew Longname" has 20
            // characters and is cut to the first 13, "Bartholomew L". The tutorial opens without
            // SKIP being pressed.
            run.Do("p1 type tutorName *'Bartholomew Longname' ", "run 0.1");
            string shown = run.Show(1);
            Assert.Contains("TutorialPanel", shown);
            Assert.Contains("TutorialPlane", shown);
            run.Devices.Start(1);
            Assert.Contains("Name: \"Bartholomew L\"", run.Show(1));
        }
    }

    [Fact]
    public void SignInNeedsALoginOf3AndAPasswordOf4()
    {
        using (Run run = new Run(1))
        {
            // A 2-letter login with a 4-letter password must leave BTLogin disabled.
            run.Do("p1 call GameManager.BTSinIn", "p1 type tLogInS ab", "p1 type tPas1S abcd");
            Assert.Contains("(disabled)", run.Show(1, "BTLogin"));
            // The login field is expected to read [abc] after this input, and a 3-letter password
            // keeps the button disabled until the password reaches 4.
            run.Do("p1 type tLogInS 'abc*", "p1 type tPas1S abc");
            Assert.Contains("tLogInS: [abc]", run.Show(1, "tLogInS"));
            Assert.Contains("(disabled)", run.Show(1, "BTLogin"));
            run.Do("p1 type tPas1S abcd");
            Assert.DoesNotContain("(disabled)", run.Show(1, "BTLogin"));
        }
    }

    [Fact]
    public void SignUpRefusesAShortNameAndADifferentConfirm()
    {
        using (Run run = new Run(1))
        {
            // A 2-letter login on the sign-up form is expected to show the regD1 marker.
            run.Do("p1 call GameManager.BTSinUp", "p1 type tlogIn al");
            Assert.Contains("regD1: (regD1)", run.Show(1, "SingUpPanel"));
            // Confirmations that differ only in letter case count as different, so regD3 shows and
            // BTRegistration stays disabled.
            run.Do("p1 type tlogIn alice", "p1 type tPas1 secret", "p1 type tPas2 secreT");
            string panel = run.Show(1, "SingUpPanel");
            Assert.Contains("regD3: (regD3)", panel);
            Assert.Contains("BTRegistration: (disabled)", panel);
            // A matching confirmation is expected to swap regD3 for regL3 and leave no control of
            // the panel disabled.
            run.Do("p1 type tPas2 secret");
            panel = run.Show(1, "SingUpPanel");
            Assert.Contains("regL3: (regL3)", panel);
            Assert.DoesNotContain("(disabled)", panel);
        }
    }

    [Fact]
    public void MenuButtonsChangePanelsAndReturnOnTheEscWindowLeavesTheRoom()
    {
        using (Run run = new Run(1))
        {
            run.Do("p1 call GameManager.BTOptions");
            Assert.Contains("OptionsPanel\n", run.Show(1, "OptionsPanel"));
            run.Do("p1 call GameManager.BTBackToMenu", "p1 call GameManager.BTControllOpen");
            Assert.Contains("ControllPanel\n", run.Show(1, "ControllPanel"));
            run.Do("p1 call GameManager.BTControllClose", "p1 call GameManager.BTLink");
            string menu = run.Show(1);
            Assert.Contains("MenuPanel", menu);
            Assert.Contains("> OpenURL https://", menu);
            // After quick play and 2 s in the room, Tab is expected to open OptionsPanel inside
            // the game.
            run.Do("p1 call GameManager.BTPlay", "run 2", "p1 key Tab", "run 0.1");
            Assert.Contains("OptionsPanel\n", run.Show(1, "OptionsPanel"));
            // Escape closes the options, and LeftShift is expected to show GamePanel together with
            // Help1.
            run.Do("p1 key Escape", "run 0.1", "p1 key LeftShift", "run 0.1");
            Assert.Contains("GamePanel\n", run.Show(1, "GamePanel"));
            Assert.Contains("Help1\n", run.Show(1, "Help1"));
            // Confirming the exit window with Return leaves the room, so after 1 s the device is
            // expected in the AfterGame scene.
            run.Do("p1 call GameManager.BTOpenEscPanel", "p1 key Return", "run 1");
            Assert.Contains("== p1 AfterGame ==", run.Show(1));
            run.Do("p1 call GameManager.BTExit");
            Assert.Contains("> Quit", run.Show(1));
        }
    }

    [Fact]
    public void FpsLabelShowsTheFrameRate()
    {
        using (Run run = new Run(1))
        {
            // After one simulated second the FPS label is expected to read 30.
            run.Do("run 1");
            Assert.Contains("GUI: FPS :30", run.Show(1));
        }
    }
}
