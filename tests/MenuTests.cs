using System.Linq;
using P8Core;
using UnityEngine;
using Xunit;

/// <summary>The game from its start through play's scenes: the logo, the main menu, its first run and its sections.</summary>
[Collection("Engine")]
public class MenuTests
{
    /// <summary>
    /// Returns null for objects that exist but are hidden, which the asserts below count as not
    /// shown.
    /// </summary>
    static GameObject Active(string name)
    {
        return Engine.Scene().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    [Fact]
    public void TheLogoInThePhonesLanguageLeadsToTheMainMenu()
    {
        Levels.FreshSave();
        // With no scene named, play starts at the logo.
        Play.Start(new string[0]);
        Play.Wait(0.5f);
        Assert.Equal("logo_western", Active("Logo").GetComponent<Renderer>().material.name);
        Assert.NotNull(Active("Tagline"));   // shown in English
        // The main menu is not up while the logo shows.
        Assert.Null(Active("MenuIni"));

        Play.Wait(2f);
        Assert.Null(Active(Menus.LOGO));
        Assert.NotNull(Active(Menus.MAIN));
        Assert.Equal(Menus.MENU, Core.SINGLETON.CurrentScene);

        // The machine's language is restored in finally, so later tests in the collection see it
        // again even if an assert fails.
        SystemLanguage machine = Application.systemLanguage;
        Application.systemLanguage = SystemLanguage.Chinese;
        try
        {
            Play.Start(new string[0]);
            Play.Wait(0.5f);
            Assert.Equal("logo_chinese", Active("Logo").GetComponent<Renderer>().material.name);
            Assert.Null(Active("Tagline"));
            // The localization server follows the phone's language too.
            Assert.Equal("任务", LocalizationServer.SINGLETON["MISSION"]);
        }
        finally { Application.systemLanguage = machine; }
    }

    [Fact]
    public void WithThreeStarsGalleryAndShopSwitchSectionsAndTheBackKeyReturnsToTheMainMenu()
    {
        Levels.FreshSave();
        Play.Start(new string[0]);
        // Clearing the first-run flag skips the intro, so the main menu is reached directly.
        ConfigServer.SINGLETON.PersistentBoard.SetBool(GLOBALS.FIRST_TIME_PLAYING, false);
        // Three stars are what these sections need here.
        ConfigServer.SINGLETON.PersistentBoard.SetInt(GLOBALS.TOTAL_STARS, 3);
        Play.Wait(2.5f);
        Play.Key("Escape");   // the main menu's OnEscape keeps the player there
        Assert.NotNull(Active(Menus.MAIN));

        Play.Tap("GALLERY");
        Play.Wait(2f);
        Assert.NotNull(Active(Gallery.SECTION));
        Assert.Null(Active(Menus.MAIN));
        // The camera moves sideways per section: the gallery at x = -100, the shop at +100.
        Assert.Equal(-100f, Active("MainCamera").transform.position.x, 2);
        Play.Key("Escape");
        Play.Wait(2f);
        Assert.NotNull(Active(Menus.MAIN));
        Assert.Null(Active(Gallery.SECTION));

        Play.Tap("SHOP");
        Play.Wait(2f);
        Assert.NotNull(Active(Shop.SECTION));
        Assert.Equal(100f, Active("MainCamera").transform.position.x, 2);

        ConfigServer.SINGLETON.LightBoard[GLOBALS.MAIN_SECTION] = Gallery.SECTION;   // straight from the shop to the gallery
        Play.Wait(1f);
        Assert.Equal(-100f, Active("MainCamera").transform.position.x, 2);
    }
}
