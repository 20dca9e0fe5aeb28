/*
 * Checks the GameMenu and ChooseLevel scenes. The menu logs analytics and picks a background, and
 * escape quits the game from the menu. Level numbers typed in ChooseLevel are capped at the
 * unlocked MaxLevel and saved, and escape or back from ChooseLevel returns to the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuShowsARandomBackgroundLogsItsScreenAndQuitsOnEscape()
    {
        Save("level", 4);
        string log = Play("load GameMenu");
        Assert.Contains("Analytics: screen GameMenu", log);
        Assert.Contains("Analytics: screen Level 4", log);
        // The sprite is picked at random, so the test only requires it to be one of the
        // ChangeBackGround component's sprites.
        Assert.Contains(Get<Image>("BackGround").sprite, Get<ScriptsChangeBackGround>("ChangeBackGround").sprites);
        Assert.Equal(0, Get<SpriteRenderer>("BackGroundBlack").color.a);

        log = Play("key escape");
        Assert.True(Engine.quit);
        Assert.Contains("Analytics: stop session", log);
        Assert.Contains("Analytics: event Setting Setting Setting 1", log);
    }

    [Fact]
    public void ChooseLevelCutsATypedLevelToTheUnlockedMaxAndPlaysIt()
    {
        Save("MaxLevel", 3);
        Assert.Contains("txtBetweenLevel: 1 - 3", Play("load ChooseLevel", "show"));

        // With MaxLevel 3, typing 12 shows 3 in the field and saves the device id plus 3 under
        // "level".
        Assert.Contains("inputLevel: 3", Play("type inputLevel 12", "show"));
        Assert.Equal(id + 3, Saved("level"));
        Play("type inputLevel 2");
        Assert.Equal(id + 2, Saved("level"));

        Play("click btnChooseLevel", "wait 1");
        Assert.Equal("GamePlay", Application.loadedLevelName);
        Assert.Equal("2", Get<Text>("txtLevel").text);
    }

    [Fact]
    public void AnEmptyFieldDoesNothingAndBackOrEscapeReturnToTheMenu()
    {
        Save("level", 2);
        // Typing nothing leaves the field empty. The click then neither changes scene nor
        // overwrites the saved level 2.
        Play("load ChooseLevel", "type inputLevel", "click btnChooseLevel", "wait 1");
        Assert.Equal("ChooseLevel", Application.loadedLevelName);
        Assert.Equal(id + 2, Saved("level"));

        Play("click btnBack", "wait 1");
        Assert.Equal("GameMenu", Application.loadedLevelName);
        Play("load ChooseLevel", "key escape");
        Assert.Equal("GameMenu", Application.loadedLevelName);
        // Escape from ChooseLevel only changes scene, unlike on the menu, where it sets the quit
        // flag.
        Assert.False(Engine.quit);
    }
}
