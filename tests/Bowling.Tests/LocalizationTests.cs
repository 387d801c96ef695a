/*
 * Checks three localization paths against the game data loaded in the constructor. A LocationText
 * label fills its Text from a key when it is enabled and wraps it in a color tag. SpriteTextHelper
 * looks keys up and falls back for unknown and null keys. The minimum-level popup puts a level
 * number into its localized message.
 */
using System;
using Bowling.GUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : GameTest
{
    // TxtLoader's static constructor reads the localization asset from the scene's DataObject.
    public LocalizationTests() => LoadGameData();

    [Fact]
    public void LocationTextFillsItsLabelFromTheLocalizationTableOnEnable()
    {
        var go = new GameObject("Label");
        // The object stays inactive while Key and ColorText are set, so the label's enable step
        // sees both values; activating it afterwards triggers the fill.
        go.SetActive(false);
        var text = go.AddComponent<Text>();
        var label = go.AddComponent<LocationText>();
        label.Key = "You_need_to_Level_up";
        label.ColorText = "ffcc00";

        go.SetActive(true);

        string value = "You need [n] more strength for this ball." + Environment.NewLine + "Level up to gain strength.";
        Assert.Equal(value, label.Value);
        Assert.Equal("<color=#ffcc00>" + value + "</color>", text.text);
    }

    [Fact]
    public void SpriteTextHelperFallsBackToTheKeyAndGivesEmptyForNull()
    {
        Assert.Equal("Strike!", SpriteTextHelper.GetTextFromXMLByKey("fun_state_msg_Strike"));
        Assert.Equal("no_such_key", SpriteTextHelper.GetTextFromXMLByKey("no_such_key"));
        Assert.Equal(string.Empty, SpriteTextHelper.GetTextFromXMLByKey(null));
    }

    [Fact]
    public void MinLevelPopupShowsTheLevelTheLockedItemNeeds()
    {
        var popups = Popups(pc => SceneUI.Wire(pc.minLevel = PopupPrefab<PopupMinLevel>()));
        popups.CreateMinLevel(4);
        Assert.Equal("You need level 4 for this.", Assert.IsType<PopupMinLevel>(Assert.Single(popups.PopupList)).txt.text);
    }
}
