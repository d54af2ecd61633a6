/*
 * Checks menu panels on fresh devices: the gallery of saved screenshots, the skin shop paid for
 * with diamonds, and options that must survive a restart. Screenshot writes a 48 by 48 PNG
 * straight into p1's device folder, and Theme reads the gallery's theme text from p1's screen.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BigGustave;
using Xunit;

public class MenuPanelsTests
{
    static void Screenshot(Run run, string name)
    {
        string folder = Path.Combine(run.Folder, "p1");
        Directory.CreateDirectory(folder);
        PngBuilder png = PngBuilder.Create(48, 48, true);
        // Every pixel is white except index 49, at x 1 and y 1, whose green is 0, so the gallery
        // should count one painted pixel.
        for (int i = 0; i < 48 * 48; i++) png.SetPixel(new Pixel(255, (byte)(i == 49 ? 0 : 255), 255, 255, false), i % 48, i / 48);
        File.WriteAllBytes(Path.Combine(folder, name), png.Save());
    }

    static string Theme(Run run) { return Regex.Match(run.Show(1, "ThemeGallery"), "ThemeGallery: (.*)").Groups[1].Value; }

    [Fact]
    public void GalleryShowsWrapsRoundAndDeletes()
    {
        using (Run run = new Run(1))
        {
            // With no pictures yet, paging and the trash button must not throw or open the delete
            // panel.
            run.Do("p1 call GameManager.BTGallery", "run 0.1", "p1 call GameManager.NextPics", "p1 call GameManager.PreviousPics", "p1 call GameManager.BTTrash");
            string empty = run.Show(1, "GalleryPlane", "DeleteImagePanel");
            Assert.DoesNotContain("Exception", empty);
            Assert.Contains("DeleteImagePanel (hidden)", empty);
            run.Do("p1 call GameManager.BTBackFromGallery");
            Screenshot(run, "scr-1-3-2026-12-01_10-00-00.png");
            Screenshot(run, "scr-2-0-2026-12-02_10-00-00.png");
            run.Do("p1 call GameManager.BTGallery", "run 0.1");
            string first = Theme(run);
            Assert.Contains(first, new[] { "\"apple\"", "\"banana\"" });
            Assert.Contains("painted 1", run.Show(1, "GalleryPlane"));
            run.Do("p1 call GameManager.NextPics");
            Assert.NotEqual(first, Theme(run));
            run.Do("p1 call GameManager.NextPics");
            // With two pictures, two steps forward or two back return to the first, so paging
            // wraps round.
            Assert.Equal(first, Theme(run));
            run.Do("p1 call GameManager.PreviousPics", "p1 call GameManager.PreviousPics");
            Assert.Equal(first, Theme(run));
            // Either picture may come first, so the likes shown may be 0 or 3.
            Assert.Matches("LikesGallery: \"[03]\"", run.Show(1, "LikesGallery"));
            run.Do("p1 call GameManager.BTTrash");
            Assert.Contains("DeleteImagePanel\n", run.Show(1, "DeleteImagePanel"));
            run.Do("p1 call GameManager.BTDelete");
            // Deleting removes one of the two files, and the plane then shows the trash picture.
            Assert.Single(Directory.GetFiles(Path.Combine(run.Folder, "p1"), "*.png"));
            Assert.Contains("picture trash", run.Show(1, "GalleryPlane"));
        }
    }

    [Fact]
    public void GalleryAfterAGameUsesTheAfterGamePlane()
    {
        using (Run run = new Run(1))
        {
            Screenshot(run, "scr-3-1-2026-12-01_10-00-00.png");
            run.Do("p1 call GameManager.BTPlay", "run 2", "p1 call GameManager.BTEsc", "run 2", "p1 call GameManager.BTGallery", "run 0.1");
            // Opening the gallery after leaving a room goes through the AfterGame scene.
            Assert.Contains("== p1 AfterGame ==", run.Show(1));
            Assert.Contains("GalleryPlane: picture", run.Show(1, "GalleryPlane"));
            Assert.Contains("ThemeGallery: \"cherry\"", run.Show(1, "ThemeGallery"));
        }
    }

    [Fact]
    public void WonDiamondBuysTheSecondSkinUsedInRoomsAndShownInTheGallery()
    {
        using (Run run = new Run(4))
        {
            for (int i = 1; i <= 4; i++) run.Do("p" + i + " call GameManager.BTPlay", "run 1");
            run.Do("run 270");
            for (int i = 1; i <= 4; i++) run.Do("p" + i + " aim LobbyPlane1 0.5 0.5");
            // After 270 seconds, three devices vote for LobbyPlane1 and p2 votes for LobbyPlane0;
            // the test then expects p2 to have won a diamond.
            run.Do("p2 aim LobbyPlane0 0.5 0.5", "all press", "run 1", "all release", "run 20", "p2 call GameManager.BTEsc", "run 2");
            string word = Regex.Match(run.Show(2, "Theme"), "Theme: (.*)").Groups[1].Value;
            run.Do("p2 call GameManager.BTGallery", "run 0.1");
            // The gallery shows the theme p2 played, read from the room's Theme text.
            Assert.Contains("ThemeGallery: " + word, run.Show(2, "ThemeGallery"));
            run.Do("p2 call GameManager.BTBackFromGallery", "p2 call GameManager.BTShop", "p2 call GameManager.NextSkin", "p2 call GameManager.BuySkin");
            Assert.Contains("DiamondsTextM: \"0\"", run.Show(2, "MenuPanel"));
            run.Do("p2 call GameManager.BTShop");
            string shop = run.Show(2, "ShopPanel");
            Assert.Contains("skinName: \"Pirate\"", shop);
            // A visible buttonSelect after the purchase shows the skin is owned.
            Assert.Contains("buttonSelect\n", shop);
            run.Do("p2 call GameManager.BuySkin", "p2 call GameManager.SelectSkin", "p2 call GameManager.BTPlay", "run 3");
            Assert.Contains("\"0\"", run.Show(2, "DiamondsTextM"));
            Assert.Contains("Player2(Clone): (look 1)", run.Show(2));
        }
    }

    [Fact]
    public void TooFewDiamondsBuysNothingAndPulsesTheDiamondText()
    {
        using (Run run = new Run(1))
        {
            // Stepping back from the first skin wraps round to Robot, which costs 3 of p1's 0
            // diamonds.
            run.Do("p1 call GameManager.BTShop", "p1 call GameManager.PreviousSkin", "p1 call GameManager.BuySkin", "run 0.3");
            string shop = run.Show(1, "ShopPanel");
            Assert.Contains("skinName: \"Robot\"", shop);
            Assert.Contains("Cost: \"3\"", shop);
            // 0.3 seconds after the failed purchase, the diamond text is mid pulse, at a size in
            // the 40s.
            Assert.Matches("DiamondsText: \"0\" \\(size 4[0-9]\\)", shop);
            run.Do("p1 call GameManager.BTBackFromShop");
            Assert.Contains("playerMenu: picture Classic", run.Show(1, "playerMenu"));
        }
    }

    [Fact]
    public void LanguageVolumesAndTouchSpeedAreKept()
    {
        using (Run run = new Run(1))
        {
            run.Do("p1 call GameManager.PreviousLanguage");
            // Stepping back from English wraps round to Japanese.
            Assert.Contains("\"日本語\"", run.Show(1, "languageText"));
            // Two steps forward from Japanese, through English, reach Russian.
            run.Do("p1 call GameManager.NextLanguage", "p1 call GameManager.NextLanguage", "p1 call Volume/Slider.value 0.2", "p1 call tSensSlider/Slider.value 0.7", "p1 call tSpeedSlider/Slider.value 3");
            // The restart must read the language, the volume and the slider values back from the
            // device's saved prefs.
            run.Devices.Start(1);
            string shown = run.Show(1, "OptionsPanel", "MenuPanel");
            Assert.Contains("\"ЛОББИ\"", shown);
            Assert.Contains("languageText (hidden): \"РУССКИЙ\"", shown);
            Assert.Contains("Volume (hidden): = 0.2", shown);
            Assert.Contains("tSensSlider (hidden): = 0.7", shown);
            Assert.Contains("play menu theme (Music source, volume 0.2)", shown);
            run.Do("p1 call GameManager.BTPlay", "run 3");
            Assert.Contains("(look 3)", run.Show(1));
            run.Do("p1 call tSpeedSlider/Slider.value 5");
            // Moving the speed slider inside a room changes the look value at once, from 3 to 5.
            Assert.Contains("(look 5)", run.Show(1));
        }
    }
}
