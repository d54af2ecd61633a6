/*
 * Checks the lobby friend list: adding the name typed into AddFriendField, online and offline
 * status with its online-over-total count, and removal. It also checks that empty and repeated
 * names are refused, that online friends come first, and that the list is kept over a restart.
 */
using Xunit;

public class FriendTests
{
    static Run Lobby(int count)
    {
        Run run = new Run(count);
        for (int i = 1; i <= count; i++) run.Do("p" + i + " call GameManager.BTLobby", "run 1");
        run.Do("p1 call FriendManager.BTOpenF", "run 1");
        return run;
    }

    static void Add(Run run, string name)
    {
        // AddFriend is called with the field's name as its argument.
        run.Do("p1 type AddFriendField " + name, "p1 call FriendManager.AddFriend AddFriendField", "run 0.5");
    }

    [Fact]
    public void FriendShowsOnlineThenOfflineAndCanBeRemoved()
    {
        using (Run run = Lobby(2))
        {
            Add(run, "Phone-p2");
            // 16 seconds pass before the status is read, and again after p2 leaves.
            run.Do("run 16");
            string list = run.Show(1, "FriendList");
            Assert.Contains("Phone-p2\n      FriendName: \"Phone-p2\"\n      Status: \"online\"", list);
            // The count reads online over total: 1/1 here and 0/1 once p2 has left.
            Assert.Contains("FriendsCountText: \"1/1\"", list);
            run.Do("p2 call GameManager.BTEsc", "run 16");
            Assert.Contains("Status: \"offline\"", run.Show(1, "FriendList"));
            Assert.Contains("FriendsCountText: \"0/1\"", run.Show(1, "FriendList"));
            run.Do("p1 call FriendManager.RemoveFriend Phone-p2", "run 1");
            Assert.DoesNotContain("Phone-p2", run.Show(1, "FriendList"));
            Add(run, "Phone-p2");
            Assert.Contains("FriendName: \"Phone-p2\"", run.Show(1, "FriendList"));
        }
    }

    [Fact]
    public void EmptyAndRepeatedNamesAreNotAdded()
    {
        using (Run run = Lobby(1))
        {
            Add(run, "");
            Add(run, "Zed");
            Add(run, "Zed");
            string list = run.Show(1, "FriendList");
            Assert.Contains("LogText: \"Already has added this friend.\"", list);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(list, "FriendName: \"Zed\""));
            // The empty name was not added, and Zed matches no device and is offline, so the count
            // is 0 of 1.
            Assert.Contains("FriendsCountText: \"0/1\"", list);
        }
    }

    [Fact]
    public void OnlineFriendsComeFirstAndTheListIsKept()
    {
        using (Run run = Lobby(2))
        {
            Add(run, "Ghost");
            Add(run, "Phone-p2");
            string list = run.Show(1, "PanelList");
            Assert.True(list.IndexOf("Phone-p2") < list.IndexOf("Ghost"));
            // ChangeOnlineFirst drops the online-first order, leaving Ghost, added first, ahead.
            run.Do("p1 call FriendManager.ChangeOnlineFirst");
            list = run.Show(1, "PanelList");
            Assert.True(list.IndexOf("Ghost") >= 0 && list.IndexOf("Ghost") < list.IndexOf("Phone-p2"));
            // Restarting p1 from its folder must bring both friends back.
            run.Devices.Start(1);
            run.Do("p1 call GameManager.BTLobby", "run 2", "p1 call FriendManager.BTOpenF");
            list = run.Show(1, "PanelList");
            Assert.Contains("FriendName: \"Ghost\"", list);
            Assert.Contains("FriendName: \"Phone-p2\"", list);
        }
    }
}
