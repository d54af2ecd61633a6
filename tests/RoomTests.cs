/*
 * Tests rooms: listing in the lobby, regions, creating rooms with taken names, private rooms found
 * by name, joining from the list, quick play and players who leave. Lobby names the devices Dev1
 * onward and opens the lobby on each, and Create fills in and submits the create-room form for one
 * device. Room names are expected upper-cased with a count out of 12, and a taken name is retried
 * with an "(hh:mm)" prefix taken from the clock, which is why one test waits for a fresh minute.
 */
using System;
using System.Threading;
using Xunit;

public class RoomTests
{
    // devices named Dev1.., each in the lobby
    static Run Lobby(int count)
    {
        Run run = new Run(count);
        // Each device types its name into tutorName and opens the lobby, and 2 s pass for the
        // lobby to load.
        for (int i = 1; i <= count; i++) run.Do("p" + i + " type tutorName Dev" + i, "p" + i + " call GameManager.BTLobby");
        run.Do("run 2");
        return run;
    }

    static void Create(Run run, int device, string name, int mode = 0, bool visible = true)
    {
        string p = "p" + device;
        // The mode is the dropdown index; mode 1 leads to the same Croc scene as BTPlayCroc.
        run.Do(p + " call GameManager.BTOpenCR", p + " call mode/Dropdown.value " + mode, p + " type serverName " + name);
        // The visibility toggle is set to false only for a room that must be private.
        if (!visible) run.Do(p + " call cVisible/Toggle.isOn false");
        run.Do(p + " call GameManager.BTCreate", "run 2");
    }

    [Fact]
    public void LobbyListsOpenRoomsWithCountAndCrocImage()
    {
        using (Run run = Lobby(3))
        {
            Create(run, 1, "Art");
            Create(run, 2, "Guess", 1);
            run.Do("p3 call GameManager.BTRefresh");
            string lobby = run.Show(3, "LobbyPanel");
            // Both rooms are expected upper-cased with one player out of 12, and three devices
            // counted online.
            Assert.Contains("Label: \"ART (1/12)\"", lobby);
            Assert.Contains("Label: \"GUESS (1/12)\"", lobby);
            Assert.Contains("CrocImage: (croc)", lobby);
            Assert.Contains("online: 3", lobby);
        }
    }

    [Fact]
    public void AnotherRegionShowsThatRegionsRooms()
    {
        using (Run run = Lobby(2))
        {
            // p1 switches to region 1 and waits 5 s; p2, still in its first region, must not see
            // FAR until it switches too.
            run.Do("p1 call region/Dropdown.value 1", "run 5");
            Create(run, 1, "Far");
            run.Do("p2 call GameManager.BTRefresh");
            Assert.DoesNotContain("FAR", run.Show(2, "LobbyPanel"));
            run.Do("p2 call region/Dropdown.value 1", "run 5", "p2 call GameManager.BTRefresh");
            string lobby = run.Show(2, "LobbyPanel");
            Assert.Contains("region: = us", lobby);
            Assert.Contains("FAR (1/12)", lobby);
        }
    }

    [Fact]
    public void CreateRetriesATakenNameWithTheTimeThenShowsErrorName()
    {
        using (Run run = Lobby(3))
        {
            Create(run, 1, "Art");
            Assert.Contains("roomName: \"ART (Public) 1/12\"", run.Show(1, "roomInfo"));
            // the retried names carry the minute: start them in a fresh one when this one is nearly over
            DateTime now = DateTime.Now;
            // If 50 s or more of the minute have passed, the sleep runs to the next minute; for
            // example, at 52.300 s it sleeps 8 s minus 300 ms, 7.7 s.
            if (now.Second >= 50) Thread.Sleep(TimeSpan.FromSeconds(60 - now.Second) - TimeSpan.FromMilliseconds(now.Millisecond));
            // "art" clashes with the existing ART regardless of case, so the room is retried as
            // "(hh:mm) DEV2" from the player name.
            Create(run, 2, "art");
            Assert.Matches(@"roomName: ""\(\d\d:\d\d\) DEV2 \(Public\) 1/12""", run.Show(2, "roomInfo"));
            // p3 takes the name Dev2, so its time-stamped retry matches p2's room and the error
            // text is expected.
            run.Do("p3 type PlayerName Dev2");
            Create(run, 3, "Art", 1);
            Assert.Contains("errorName\n  tErrorName: \"This name is already taken\"", run.Show(3, "errorName"));
        }
    }

    [Fact]
    public void PrivateRoomIsNotListedButIsFoundByName()
    {
        using (Run run = Lobby(3))
        {
            Create(run, 1, "Hidden", 1, false);
            run.Do("p2 call GameManager.BTRefresh");
            Assert.DoesNotContain("HIDDEN", run.Show(2, "LobbyPanel"));
            // A lowercase search padded with spaces finds the private room, yet p3 still does not
            // see it listed.
            run.Do("p2 type serverNameFind  hidden ", "p2 call GameManager.BTFind", "run 2", "p3 call GameManager.BTRefresh");
            Assert.Contains("roomName: \"HIDDEN (Private) 2/12\"", run.Show(2, "roomInfo"));
            Assert.Contains("== p2 Croc ==", run.Show(2));
            Assert.DoesNotContain("HIDDEN", run.Show(3, "LobbyPanel"));
        }
    }

    [Fact]
    public void FindWithEmptyOrUnknownNameShowsItsError()
    {
        using (Run run = Lobby(1))
        {
            run.Do("p1 call GameManager.BTFind");
            // An empty search shows errorNEmpy at once, while an unknown name shows errorFind
            // after 1 s.
            Assert.Contains("errorNEmpy\n", run.Show(1, "errorNEmpy"));
            run.Do("p1 type serverNameFind nope", "p1 call GameManager.BTFind", "run 1");
            Assert.Contains("errorFind\n", run.Show(1, "errorFind"));
        }
    }

    [Fact]
    public void ListItemJoinsTheRoomInItsMode()
    {
        using (Run run = Lobby(3))
        {
            Create(run, 1, "Art");
            Create(run, 2, "Guess", 1);
            // Join is called on the list item labelled GUESS, which puts p3 into that room's Croc
            // scene.
            run.Do("p3 call GameManager.BTRefresh", "p3 call GUESS/RoomJoiner.Join", "run 2");
            Assert.Contains("== p3 Croc ==", run.Show(3));
            Assert.Contains("roomPlayersHeader: \"Players 2/12\"", run.Show(2, "roomInfo"));
        }
    }

    [Fact]
    public void QuickPlayJoinsAnOpenRoomOfTheModeOrCreatesOne()
    {
        using (Run run = new Run(3))
        {
            // p1's Croc room is not taken by p2's plain quick play, which creates PHONE-P2; p3
            // then joins that room.
            run.Do("p1 call GameManager.BTPlayCroc", "run 2", "p2 call GameManager.BTPlay", "run 2", "p3 call GameManager.BTPlay", "run 2");
            Assert.Contains("== p1 Croc ==", run.Show(1));
            Assert.Contains("roomName: \"PHONE-P2 (Public) 2/12\"", run.Show(3, "roomInfo"));
        }
    }

    [Fact]
    public void QuickPlaySkipsAFullRoom()
    {
        using (Run run = new Run(13))
        {
            // The first 12 devices fill one room, and the 13th is expected to create its own.
            for (int i = 1; i <= 13; i++) run.Do("p" + i + " call GameManager.BTPlay", "run 1");
            Assert.Contains("Players 12/12", run.Show(12, "roomInfo"));
            Assert.Contains("roomName: \"PHONE-P13 (Public) 1/12\"", run.Show(13, "roomInfo"));
        }
    }

    [Fact]
    public void QuickPlayRetriesATakenNameWithTheTime()
    {
        using (Run run = Lobby(1))
        {
            run.Devices.Start(2);
            Create(run, 1, "Phone-p2", 1);
            // p2's default room name is already used by p1's started room, so quick play retries
            // it with the time prefix.
            run.Do("p1 call GameManager.BTStart", "run 1", "p2 call GameManager.BTPlayCroc", "run 3");
            Assert.Matches(@"roomName: ""\(\d\d:\d\d\) PHONE-P2 \(Public\) 1/12""", run.Show(2, "roomInfo"));
        }
    }

    [Fact]
    public void MasterWhoLeavesHandsOverAndTheLeaverIsBackInTheMenu()
    {
        using (Run run = Lobby(2))
        {
            Create(run, 1, "Art");
            run.Do("p2 type serverNameFind art", "p2 call GameManager.BTFind", "run 2");
            // The hidden entry is removed first, so the assertion fails only if the theme button
            // is shown to p2, who is not the master.
            Assert.DoesNotContain("ServerBTChangeTHM", run.Show(2, "GamePanel").Replace("ServerBTChangeTHM (hidden)", ""));
            // When p1 leaves, p2 is expected to take over as master and get the theme button
            // labelled "New theme (T)".
            run.Do("p1 call GameManager.BTEsc", "run 2");
            Assert.Contains("== p1 AfterGame ==", run.Show(1));
            Assert.Contains("MenuPanel", run.Show(1));
            string game = run.Show(2, "GamePanel");
            Assert.Contains("roomPlayersHeader: \"Players 1/12\"", game);
            Assert.Contains("Label: \"New theme (T)\"", game);
        }
    }

    [Fact]
    public void QuitterLeavesTheRoomAndTheOnlineCount()
    {
        using (Run run = Lobby(3))
        {
            Create(run, 1, "Art");
            // p2 joins and then quits, which is expected to leave the room with one player and the
            // online count at 2.
            run.Do("p2 type serverNameFind art", "p2 call GameManager.BTFind", "run 2", "p2 call GameManager.BTExit", "run 1", "p3 call GameManager.BTRefresh");
            Assert.Contains("roomPlayersHeader: \"Players 1/12\"", run.Show(1, "roomInfo"));
            Assert.Contains("online: \"online: 2\"", run.Show(3, "online"));
        }
    }
}
