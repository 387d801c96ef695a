/*
 * Tests the tutorial's bot-match intro. The constructor loads the game data and sets up the avatar
 * loader that the player cards call. Card and Step build an HTHPlayerPrefab and a tutorial step by
 * hand. The test checks that both cards are filled on enable and that the price counts from 0 to
 * 100 over half a second. It then checks that the tutorial moves from MATCHING_PREPAIR to
 * MATCHING_START half a second after the count ends.
 */
using Bowling.GUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : GameTest
{
    public TutorialTests()
    {
        LoadGameData();
        // As Connector.OnConnectorAwake sets it up: the avatar loader the player cards call.
        Connector.ava_worker = new GameObject("Avatars").AddComponent<Managers.NetworkAvatarManager>();
        Connector.ava_worker.Init();
    }

    static HTHPlayerPrefab Card(string name)
    {
        var card = new GameObject(name).AddComponent<HTHPlayerPrefab>();
        card.avatar = new GameObject("Avatar").AddComponent<RawImage>();
        card.username = new GameObject("Name").AddComponent<Text>();
        card.lvl = new GameObject("Level").AddComponent<Text>();
        card.circle = new GameObject("Circle").AddComponent<Image>();
        card.star = new GameObject("Star").AddComponent<Image>();
        return card;
    }

    static TutorialManager.Step Step(TutorialManager.TutorialSteps type)
    {
        var canvas = new GameObject(type.ToString()).AddComponent<Canvas>();
        // Step canvases start inactive, so the one that SetStep activates can be told apart.
        canvas.gameObject.SetActive(false);
        return new TutorialManager.Step { typeOfStep = type, stepCanvas = canvas };
    }

    [Fact]
    public void BotMatchIntroCountsThePriceUpAndMovesTheTutorialOn()
    {
        var tutorial = new GameObject("Tutorial").AddComponent<TutorialManager>(); // OnEnable registers _instance
        tutorial.steps = new[] { Step(TutorialManager.TutorialSteps.MATCHING_PREPAIR), Step(TutorialManager.TutorialSteps.MATCHING_START) };
        tutorial.SetStep(TutorialManager.TutorialSteps.MATCHING_PREPAIR);
        // This level is what the player's card shows, as "1".
        TutorialManager.lvl = 1;

        var go = new GameObject("TutorialMatch");
        // Kept inactive until the cards and the price text are set, since OnEnable reads them.
        go.SetActive(false);
        var match = go.AddComponent<TutorialMatch>();
        match.player1 = Card("You");
        match.player2 = Card("Bot");
        match.price = new GameObject("Price").AddComponent<Text>();
        go.SetActive(true); // OnEnable fills both cards

        Assert.Equal("1", match.player1.lvl.text);
        Assert.Equal(TutorialManager.BOTNAME, match.player2.username.text);
        Assert.Equal("0", match.price.text);

        match.StartTexting();
        PlayerHost.Frames(15); // a quarter of a second of the half-second count
        // At 60 frames a second, 15 frames are about 0.25 s, half the count, so the price is near
        // 50.
        Assert.InRange(int.Parse(match.price.text), 40, 60);
        PlayerHost.Frames(20);
        // 35 frames in all, past the half second, so the count has reached its end value.
        Assert.Equal("100", match.price.text);
        Assert.Equal(TutorialManager.TutorialSteps.MATCHING_PREPAIR, tutorial.currentStep.typeOfStep);

        PlayerHost.Frames(31); // Finish is invoked half a second after the count ends
        Assert.Equal(TutorialManager.TutorialSteps.MATCHING_START, tutorial.currentStep.typeOfStep);
        Assert.False(tutorial.steps[0].stepCanvas.gameObject.activeSelf);
        Assert.True(tutorial.steps[1].stepCanvas.gameObject.activeSelf);
    }
}
