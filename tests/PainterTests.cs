/*
 * Tests a Painter room from the first round to the next: drawing, voting with coins, ties, a fifth
 * picture in a later set, players who leave or join, and host keys. QuickRoom fills one room by
 * quick play, DrawRound waits out the countdown and the drawing while each device marks its plane,
 * and Vote gives each device's coin to a chosen lobby plane. Lobby planes are indexed from 0, and
 * the asserted names show that plane 0 carries p1's picture and plane 1 carries p2's.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class PainterTests
{
    // players who quick-play one after another into one Painter room
    static Run QuickRoom(int count)
    {
        Run run = new Run(count);
        // One simulated second between joins lets each device see the room the previous one opened
        // before the next quick play starts.
        for (int i = 1; i <= count; i++) run.Do("p" + i + " call GameManager.BTPlay", "run 1");
        return run;
    }

    // waits out the countdown and the drawing time; every player makes a dot on their plane first
    static void DrawRound(Run run, int count)
    {
        run.Do("run 22");
        for (int i = 1; i <= count; i++) run.Do("p" + i + " aim Plane" + (i - 1) + " 0.5 0.5");
        // The press is held for 1 s so the dot is drawn, and 246 s more pass before any vote is
        // cast.
        run.Do("all press", "run 1", "all release", "run 246");
    }

    // each device gives its coin to the given lobby plane
    static void Vote(Run run, params int[] planes)
    {
        // Device i+1 aims at LobbyPlane planes[i]; for example, Vote(run, 1, 0, 1, 1) sends p1, p3
        // and p4 to plane 1 and p2 to plane 0. Clearing all aims afterwards stops a later press
        // from landing on a stale target.
        for (int i = 0; i < planes.Length; i++) run.Do("p" + (i + 1) + " aim LobbyPlane" + planes[i] + " 0.5 0.5");
        run.Do("all press", "run 1", "all release", "all aim none");
    }

    [Fact]
    public void RoundGivesTheWinnerADiamondAndSavesEveryScreenshot()
    {
        using (Run run = QuickRoom(4))
        {
            DrawRound(run, 4);
            run.Show(1);
            // LobbyPlane1 holds p2's own picture, so no coin effect may appear: a vote for
            // yourself is refused.
            run.Do("p2 aim LobbyPlane1 0.5 0.5", "p2 press", "run 1", "p2 release", "run 0.1");
            Assert.DoesNotContain("fxCoin", run.Show(1));
            Vote(run, 1, 0, 1, 1);
            run.Do("run 12");
            // p2 got three coins and is expected to win one diamond, while p1 has its single coin
            // from p2 and no diamond.
            string winner = run.Show(3, "WinnerPanel");
            Assert.Contains("WinnerText: \"Phone-p2\"", winner);
            Assert.Contains("DiamondsText (hidden): \"1\"", run.Show(2, "DiamondsText"));
            Assert.Contains("DiamondsText (hidden): \"0\"", run.Show(1, "DiamondsText"));
            Assert.Contains("scoreFinal: \"+3\"", run.Show(2, "ScoreFinalPanel"));
            Assert.Contains("scoreFinal: \"+1\"", run.Show(1, "ScoreFinalPanel"));
            run.Do("run 6");
            // Each of the four devices has exactly one screenshot file, and in p2's file name the
            // field after the first number is 3, matching its +3.
            for (int i = 1; i <= 4; i++) Assert.Single(Directory.GetFiles(Path.Combine(run.Folder, "p" + i), "scr-*-*-*.png"));
            Assert.Matches(@"scr-\d+-3-", Directory.GetFiles(Path.Combine(run.Folder, "p2"), "scr-*.png")[0]);
            run.Do("run 6");
            // Six seconds later the next round's countdown is expected in MSG.
            Assert.Contains("Next round in", run.Show(1, "MSG"));
        }
    }

    [Fact]
    public void TieSendsTheTiedPicturesToANewVote()
    {
        using (Run run = QuickRoom(4))
        {
            DrawRound(run, 4);
            // Plane 1 (p2) gets coins from p1 and p4 and plane 0 (p1) from p2 and p3, a 2-2 tie,
            // so only those two pictures return and LobbyPlane2 is hidden.
            Vote(run, 1, 0, 0, 1);
            run.Do("run 14");
            string planes = run.Show(1, "Lobby4Planes");
            Assert.Contains("Name: \"Phone-p1\"", planes);
            Assert.Contains("Name: \"Phone-p2\"", planes);
            Assert.Contains("LobbyPlane2 (hidden)", planes);
        }
    }

    [Fact]
    public void FifthPlayersPictureComesInTheNextSet()
    {
        using (Run run = QuickRoom(5))
        {
            DrawRound(run, 5);
            // With five players only four pictures fit in the first set, so p5 is left out of it.
            Assert.DoesNotContain("Phone-p5", run.Show(1, "Lobby4Planes"));
            // p2 chooses plane 0 and the other four devices choose plane 1, p2's picture.
            Vote(run, 1, 0, 1, 1, 1);
            run.Do("run 15");
            Assert.Contains("Name: \"Phone-p5\"", run.Show(1, "Lobby4Planes"));
            // p2 against p5; p1's coin from the first set is counted once
            run.Do("p3 aim LobbyPlane1 0.5 0.5", "p3 press", "run 1", "p3 release", "run 10");
            Assert.Contains("WinnerText: \"Phone-p2\"", run.Show(1, "WinnerText"));
            Assert.Contains("scoreFinal: \"+1\"", run.Show(1, "scoreFinal"));
        }
    }

    [Fact]
    public void PlayerWhoLeavesIsNoLongerInTheVote()
    {
        using (Run run = QuickRoom(4))
        {
            // p4 leaves 30 s into the round, and the vote that follows lists p3 but not p4.
            run.Do("run 30", "p4 call GameManager.BTEsc", "run 240");
            string planes = run.Show(1, "Lobby4Planes");
            Assert.Contains("Name: \"Phone-p3\"", planes);
            Assert.DoesNotContain("Phone-p4", planes);
            // p3 leaves with p2's coin and after giving one to p1; p1's coin for p3's picture is lost
            run.Do("p2 aim LobbyPlane2 0.5 0.5", "p3 aim LobbyPlane0 0.5 0.5", "p2 press", "p3 press", "run 1", "p2 release", "p3 release", "p3 call GameManager.BTEsc", "run 1");
            run.Do("p1 aim LobbyPlane2 0.5 0.5", "p1 press", "run 1", "p1 release", "run 10");
            // p1 is expected to win, and no exception text may appear in p1's output.
            Assert.Contains("WinnerText: \"Phone-p1\"", run.Show(2, "WinnerText"));
            Assert.DoesNotContain("Exception", run.Show(1));
        }
    }

    [Fact]
    public void JoinerSeesTheThemeAndGetsAFreePlaneAfterTheMasterLeaves()
    {
        using (Run run = new Run(5))
        {
            for (int i = 1; i <= 4; i++) run.Do("p" + i + " call GameManager.BTPlay", "run 1");
            // The master p1 leaves 2 s after the room fills, and p5 joins in its place.
            run.Do("run 2", "p1 call GameManager.BTEsc", "run 2", "p5 call GameManager.BTPlay", "run 25");
            // The whole quoted theme that p2 sees is kept so the same text can be looked for on
            // p5; NotEqual stops an empty match from letting Contains pass.
            string theme = Regex.Match(run.Show(2, "Theme"), "Theme: \"\\w+\"").Value;
            Assert.NotEqual("", theme);
            Assert.Contains(theme, run.Show(5, "Theme"));
            string planes = run.Show(5, "Plane0", "Plane1", "Plane2", "Plane3");
            // p2 to p5 each hold one of the four planes, so p5 got the plane p1 left free.
            for (int i = 2; i <= 5; i++) Assert.Contains("Name: \"Phone-p" + i + "\"", planes);
        }
    }

    [Fact]
    public void JoinDuringTheCountdownStartsItAgain()
    {
        using (Run run = QuickRoom(5))
        {
            // After p5 leaves and 12 s pass the countdown is in single digits, and p5's return is
            // expected to restart it in the teens.
            run.Do("p5 call GameManager.BTEsc", "run 12");
            Assert.Matches(@"Next round in [0-9]\b", run.Show(1, "MSG"));
            run.Do("p5 call GameManager.BTPlay", "run 2");
            Assert.Matches(@"Next round in 1[0-9]", run.Show(1, "MSG"));
        }
    }

    [Fact]
    public void HostChangesThemeAndVisibilityBeforeTheStart()
    {
        using (Run run = new Run(2))
        {
            run.Do("p1 call GameManager.BTLobby", "run 1", "p1 call GameManager.BTOpenCR", "p1 type serverName Art", "p1 call GameManager.BTCreate", "run 2");
            // The whole theme line is kept so the value after pressing T can be compared with it.
            string theme = Regex.Match(run.Show(1, "Theme"), "Theme: .*").Value;
            run.Do("run 6", "p1 key T", "run 0.1");
            Assert.NotEqual(theme, Regex.Match(run.Show(1, "Theme"), "Theme: .*").Value);
            // R is expected to make the room private, and p2 refreshing its lobby then no longer
            // sees ART.
            run.Do("p1 key R", "run 0.1");
            Assert.Contains("ART (Private) 1/12", run.Show(1, "roomName"));
            Assert.Contains("PingView: (ping good)", run.Show(1, "PingView"));
            run.Do("p2 call GameManager.BTLobby", "run 2", "p2 call GameManager.BTRefresh");
            Assert.DoesNotContain("ART", run.Show(2, "LobbyPanel"));
        }
    }
}
