/*
 * Plays Croc rounds on four devices and checks the guessing rules in Chat. The painter's device,
 * as master client, accepts only the first matching line from another player. The guesser is paid
 * and draws next, and a timed-out word wins nothing. CrocRound puts every test in the same
 * starting state, and Say types one chat line the way a player does.
 */
using System.Text.RegularExpressions;
using Xunit;

public class CrocTests
{
    // four players quick-play into a Croc room; p1 paints, picks the second word and the round begins
    static Run CrocRound(out string word)
    {
        Run run = new Run(4);
        for (int i = 1; i <= 4; i++) run.Do("p" + i + " call GameManager.BTPlayCroc", "run 1");
        run.Do("run 6");
        // The second choice is read from p1's screen, so the test knows the word before p1 picks
        // it.
        word = Regex.Match(run.Show(1, "BtSelect2"), "BtSelect2.*: \"(.*)\"").Groups[1].Value;
        run.Do("p1 call GameManager.BTCROCSelect2", "run 16");
        return run;
    }

    static void Say(Run run, int device, string text)
    {
        run.Do("p" + device + " key Return", "run 0.1", "p" + device + " type KeyBoardChat " + text, "run 0.2");
    }

    [Fact]
    public void RightGuessWinsForAllAndTheGuesserDrawsNextWithADiamond()
    {
        using (Run run = CrocRound(out string word))
        {
            run.Do("p1 aim CrocPlane 0.2 0.2", "p1 press", "run 1", "p1 aim CrocPlane 0.8 0.8", "run 1", "p1 release", "run 1");
            string picture = Regex.Match(run.Show(1, "CrocPlane"), "picture .*").Value;
            Assert.Contains("painted", picture);
            Assert.Contains(picture, run.Show(2, "CrocPlane"));
            // Padding and upper case still win, since the line is trimmed when sent and compared
            // ignoring case.
            Say(run, 3, " " + word.ToUpper() + " ");
            for (int i = 1; i <= 4; i++)
            {
                string panel = run.Show(i, "PanelWinner");
                Assert.Contains("Winner: \"Phone-p3\"", panel);
                Assert.Contains("Painter: \"Phone-p1\"", panel);
            }
            run.Do("run 11");
            // Handing the master client to the guesser makes p3 the next to choose a word.
            Assert.Contains("BtSelect1", run.Show(3, "PanelSelectThm"));
            Assert.Contains("DiamondsText (hidden): \"1\"", run.Show(3, "DiamondsText"));
            Assert.Contains("scoreFinal: \"+10\"", run.Show(3, "ScoreFinalPanel"));
            Assert.Contains("ad: interstitial would show", run.Show(2));
            run.Devices.Start(3);
            // The 10 points were saved at the guess, so the restarted p3 reads them back.
            Assert.Contains("scoreText (hidden): \"10\"", run.Show(3, "scoreText"));      // behind the name panel of a first start
        }
    }

    [Fact]
    public void WrongGuessOwnLineAndSecondGuessGiveNothing()
    {
        using (Run run = CrocRound(out string word))
        {
            Say(run, 2, "nothing-like-it");
            // The painter's own line never counts, even with the right word.
            Say(run, 1, word);
            Assert.DoesNotContain("Winner: ", run.Show(2, "PanelWinner"));
            Say(run, 4, word);
            // Once p4 has won, the guess check is off, so p2's right word is only a chat line.
            Say(run, 2, word);
            Assert.Contains("Winner: \"Phone-p4\"", run.Show(2, "PanelWinner"));
            Assert.Contains("Phone-p2: " + word, run.Show(1, "Messages"));
        }
    }

    [Fact]
    public void TimeOutShowsTheWordAndHandsTheDrawingOnAndTheWordWinsNothing()
    {
        using (Run run = CrocRound(out string word))
        {
            // 181 seconds outlast the round, so it ends with the word shown to everyone.
            run.Do("run 181");
            Assert.Contains("NobodyText: \"The word was: " + word + "\"", run.Show(3, "PanelNobody"));
            Assert.Contains("The word was: " + word, run.Show(4, "Messages"));
            run.Do("run 11");
            Assert.Contains("BtSelect1", run.Show(2, "PanelSelectThm"));
            Assert.DoesNotContain("DiamondFinalPanel\n", run.Show(2, "DiamondFinalPanel"));
            // SystemLine turns the guess check off, so once the second round also times out,
            // typing the shown word gives no winner.
            run.Do("run 197");
            string shown = Regex.Match(run.Show(3, "PanelNobody"), "The word was: (.*)\"").Groups[1].Value;
            Say(run, 3, shown);
            Assert.DoesNotContain("Winner: ", run.Show(3, "PanelWinner"));
        }
    }

    [Fact]
    public void PainterWhoLeavesShowsTheLeavePanel()
    {
        using (Run run = CrocRound(out string word))
        {
            run.Do("p1 call GameManager.BTEsc", "run 1");
            Assert.Contains("Leaver: \"Phone-p1 has left the game\"", run.Show(3, "PanelLeave"));
        }
    }

    [Fact]
    public void ChatLineGoesToTheRoomAndKeysWaitWhileItIsOpen()
    {
        using (Run run = new Run(2))
        {
            run.Do("p1 call GameManager.BTPlay", "run 1", "p2 call GameManager.BTPlay", "run 2");
            // F is ignored while the chat is open; Send gives control back, so the second F shows
            // RIList.
            run.Do("p2 key Return", "run 0.1", "p2 key F", "run 0.1");
            Assert.Contains("RIList (hidden)", run.Show(2, "RIList"));
            run.Do("p2 type KeyBoardChat hello all", "run 0.2");
            Assert.Contains("Messages: \"Phone-p2: hello all", run.Show(1, "Messages"));
            Assert.Contains("KeyBoardChat: []", run.Show(2, "KeyBoardChat"));
            run.Do("p2 key F", "run 0.1");
            Assert.DoesNotContain("(hidden)", run.Show(2, "RIList"));
        }
    }
}
