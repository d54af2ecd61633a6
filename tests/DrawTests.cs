/*
 * Checks drawing in Painter rooms and on the offline tutorial canvas by moving p1's cursor over a
 * plane and counting painted pixels. Round sets up a named room that the other devices find by a
 * lower-case search. Stroke and Drag press, move and release the cursor with short waits. Painted
 * and Picture read the pixel count and the picture line from a device's screen.
 */
using System.Text.RegularExpressions;
using Xunit;

public class DrawTests
{
    // a Painter room made by p1 and found by the others, its round started by the host
    static Run Round(int count)
    {
        Run run = new Run(count);
        run.Do("p1 call GameManager.BTLobby", "run 1", "p1 call GameManager.BTOpenCR", "p1 type serverName Art", "p1 call GameManager.BTCreate", "run 1");
        // Searching art finds the room made as Art, so the search ignores case.
        for (int i = 2; i <= count; i++) run.Do("p" + i + " call GameManager.BTLobby", "run 1", "p" + i + " type serverNameFind art", "p" + i + " call GameManager.BTFind", "run 1");
        run.Do("p1 call GameManager.BTStart", "run 8");
        return run;
    }

    static void Stroke(Run run, string plane, string from, string to)
    {
        run.Do("p1 aim " + plane + " " + from, "p1 press", "run 0.5", "p1 aim " + plane + " " + to, "run 0.2", "p1 release", "run 0.1");
    }

    // a shape's preview dragged through a bigger one before it is let go
    static void Drag(Run run, string plane, string from, string via, string to)
    {
        // Passing through via draws a bigger preview first, so an unchanged count proves that
        // previews leave nothing behind.
        run.Do("p1 aim " + plane + " " + from, "p1 press", "run 0.5", "p1 aim " + plane + " " + via, "run 0.2", "p1 aim " + plane + " " + to, "run 0.2", "p1 release", "run 0.1");
    }

    static int Painted(Run run, int device, string plane)
    {
        return int.Parse(Regex.Match(run.Show(device, plane), @"painted (\d+)").Groups[1].Value);
    }

    static string Picture(Run run, int device, string plane)
    {
        return Regex.Match(run.Show(device, plane), @"picture .*").Value;
    }

    [Fact]
    public void StrokeReachesTheOthersAndUndoRedoToggleIt()
    {
        using (Run run = Round(2))
        {
            Stroke(run, "Plane0", "0.2 0.2", "0.8 0.8");
            string line = Picture(run, 1, "Plane0");
            // From 0.2 to 0.8 spans about 29 pixels on each axis of a 48-pixel plane, so more than
            // 29 means the whole diagonal was drawn.
            Assert.True(Painted(run, 1, "Plane0") > 29);
            run.Do("run 14");
            Assert.Equal(line, Picture(run, 2, "Plane0"));
            run.Do("p1 call GameManager.IUndo");
            Assert.Equal(0, Painted(run, 1, "Plane0"));
            // X redoes the stroke, bringing back the very same picture.
            run.Do("p1 key X", "run 0.1");
            Assert.Equal(line, Picture(run, 1, "Plane0"));
        }
    }

    [Fact]
    public void ToolsByButtonsAndKeysLeaveTheirShapes()
    {
        using (Run run = Round(1))
        {
            run.Do("p1 call GameManager.Ibox");
            Stroke(run, "Plane0", "0.2 0.2", "0.6 0.6");
            int box = Painted(run, 1, "Plane0");
            // A box from 0.2 to 0.6 has sides of about 19 pixels, so its outline alone passes 50.
            Assert.True(box > 50);
            run.Do("p1 call GameManager.BTYesClearImage");
            Drag(run, "Plane0", "0.2 0.2", "0.8 0.8", "0.6 0.6");
            Assert.Equal(box, Painted(run, 1, "Plane0"));
            run.Do("p1 key Alpha4", "p1 call GameManager.SelectColor red");
            Stroke(run, "Plane0", "0.4 0.4", "0.4 0.4");
            int filled = Painted(run, 1, "Plane0");
            // The inside of that box holds about 17 by 17 pixels, well above the 100 required.
            Assert.True(filled > box + 100 && filled < 48 * 48, "the fill stops at the box");
            run.Do("p1 call GameManager.BTYesClearImage", "p1 key Alpha6");
            Stroke(run, "Plane0", "0.2 0.2", "0.8 0.8");
            Assert.True(Painted(run, 1, "Plane0") > 40);
            run.Do("p1 call GameManager.BTYesClearImage", "p1 call GameManager.Iline");
            Stroke(run, "Plane0", "0.1 0.5", "0.9 0.5");
            // A line from 0.1 to 0.9 covers 0.8 of 48, about 38 pixels.
            Assert.InRange(Painted(run, 1, "Plane0"), 35, 40);
            run.Do("p1 key Alpha3");
            Stroke(run, "Plane0", "0.3 0.5", "0.3 0.5");
            Assert.InRange(Painted(run, 1, "Plane0"), 33, 38);
            run.Do("p1 call Draw.Type Bomb", "p1 press", "run 1", "p1 release");
            // One press and release must play the fxBomb sound exactly once.
            Assert.Single(Regex.Matches(run.Show(1), "play fxBomb"));
        }
    }

    [Fact]
    public void ClearEmptiesTheHistory()
    {
        using (Run run = Round(1))
        {
            Stroke(run, "Plane0", "0.2 0.2", "0.8 0.8");
            // C asks to clear, Return confirms, and Z then has nothing to undo.
            run.Do("p1 key C", "run 0.1", "p1 key Return", "run 0.1", "p1 key Z", "run 0.1");
            Assert.Equal(0, Painted(run, 1, "Plane0"));
        }
    }

    [Fact]
    public void NewStrokeAfterUndoDropsTheRedonePart()
    {
        using (Run run = Round(1))
        {
            Stroke(run, "Plane0", "0.1 0.1", "0.1 0.1");
            Stroke(run, "Plane0", "0.2 0.2", "0.2 0.2");
            run.Do("p1 call GameManager.IUndo");
            Stroke(run, "Plane0", "0.3 0.3", "0.3 0.3");
            run.Do("p1 call GameManager.IRedo");
            // Undo leaves one dot and the new dot makes two; the undone dot is gone, so redo
            // changes nothing.
            Assert.Equal(2, Painted(run, 1, "Plane0"));
        }
    }

    [Fact]
    public void HistoryKeepsTwentyPictures()
    {
        using (Run run = Round(1))
        {
            for (int i = 0; i < 22; i++) Stroke(run, "Plane0", "0." + (10 + i * 2) + " 0.5", "0." + (10 + i * 2) + " 0.5");
            for (int i = 0; i < 25; i++) run.Do("p1 call GameManager.IUndo");
            // The 22 dots sit at x from 0.10 to 0.52; twenty kept pictures hold 3 to 22 dots, so
            // undo stops at 3 however often it is called.
            Assert.Equal(3, Painted(run, 1, "Plane0"));
        }
    }

    [Fact]
    public void TutorialCanvasDrawsOfflineAndKeepsThirteenPictures()
    {
        using (Run run = new Run(1))
        {
            run.Do("p1 type tutorName Ann", "run 0.1");
            for (int i = 0; i < 15; i++) Stroke(run, "TutorialPlane", "0." + (10 + i * 2) + " 0.5", "0." + (10 + i * 2) + " 0.5");
            Assert.Equal(15, Painted(run, 1, "TutorialPlane"));
            for (int i = 0; i < 20; i++) run.Do("p1 call DrawLocal.Undo");
            // Thirteen kept pictures hold 3 to 15 dots, so 20 undos stop at 3 and one redo gives
            // 4.
            Assert.Equal(3, Painted(run, 1, "TutorialPlane"));
            run.Do("p1 call DrawLocal.Redo");
            Assert.Equal(4, Painted(run, 1, "TutorialPlane"));
            run.Do("p1 call DrawLocal.Bomb", "p1 call DrawLocal.SetToolSize 2", "p1 call DrawLocal.Type Box");
            Stroke(run, "TutorialPlane", "0.2 0.2", "0.5 0.5");
            int box = Painted(run, 1, "TutorialPlane");
            run.Do("p1 call DrawLocal.Bomb");
            Drag(run, "TutorialPlane", "0.2 0.2", "0.7 0.7", "0.5 0.5");
            // The same count after a drag through 0.7 shows the box preview leaves nothing on this
            // canvas too.
            Assert.Equal(box, Painted(run, 1, "TutorialPlane"));
            run.Do("p1 call DrawLocal.Type Voiting", "p1 call DrawLocal.canVote true", "p1 press", "run 0.5", "p1 release");
            // Only checks that voting on this canvas throws no exception.
            Assert.DoesNotContain("Exception", run.Show(1));
        }
    }
}
