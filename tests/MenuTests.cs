/*
 * Checks everything outside a fight: boot and the save it reads, menu panels, buying worlds,
 * choosing levels, ad scheduling and rewards, the sound setting and the tutorial. Each test sets
 * PlayerPrefs before Boot, so the GameController loads them as a saved game. It then clicks named
 * buttons, lets time pass with Host.Run, and reads the GameController, saved keys, UI objects and
 * the active scene.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void BootReadsTheSaveOpensTheFirstWorldAndLoadsTheMenu()
    {
        // Gold and Sound set before boot reach the GameController. Boot also opens world 0 (W0 =
        // 1) and its first level (W0L0 = 0).
        PlayerPrefs.SetInt("Gold", 40);
        PlayerPrefs.SetInt("Sound", 0);
        Boot();
        Assert.Equal("MainMenu", Scene);
        Assert.Same(GameController.instance, Find<GameController>());
        Assert.Equal(40, GameController.instance.player.gold);
        Assert.False(GameController.instance.sound);
        Assert.Equal(1, PlayerPrefs.GetInt("W0"));
        Assert.Equal(0, PlayerPrefs.GetInt("W0L0", -1));

        // A second boot leaves an existing level score alone.
        PlayerPrefs.SetInt("W0L0", 3);
        Boot();
        Assert.Equal(3, PlayerPrefs.GetInt("W0L0"));
    }

    [Fact]
    public void MainMenuShowsItsPanelsAndLeaves()
    {
        PlayerPrefs.SetInt("Gold", 25);
        Boot();
        MainMenuBehaviour menu = Find<MainMenuBehaviour>();
        Click("Play");
        Assert.True(menu.world.activeSelf);
        Assert.False(menu.main.activeSelf);
        Assert.Equal("$25", menu.goldText.text);
        Click("Forest");
        // Going back to worlds clears a chosen world and removes the Worlds-tagged level panel.
        GameController.instance.database.world = new World();
        Click("BackToWorlds0");
        Assert.Null(GameObject.FindGameObjectWithTag("Worlds"));
        Assert.Null(GameController.instance.database.world);
        Assert.True(menu.world.activeSelf);
        Click("BackToMain");
        Click("AboutButton");
        Assert.True(menu.about.activeSelf);
        Click("Back");
        Click("ShopButton");
        Assert.True(menu.shop.activeSelf);
        bool quit = false;
        // Quit is observed through Application.quitting.
        Application.quitting += () => quit = true;
        Click("Quit");
        Assert.True(quit);
        Click("TutorialButton");
        Assert.Equal("Tutorial", Scene);
    }

    [Fact]
    public void BuyingAWorldTakesItsCostAndOpensIt()
    {
        // With 350 gold, Desert shows its $300 price. Buying it leaves 50, saves W1 and W1L0 and
        // relabels the button with the world's name; a second click opens the Levels1 panel.
        PlayerPrefs.SetInt("Gold", 350);
        Boot();
        Click("Play");
        Assert.Equal("Forest", GameObject.Find("Forest").GetComponentInChildren<Text>().text);
        Assert.Equal("$300", GameObject.Find("Desert").GetComponentInChildren<Text>().text);
        Click("Desert");
        Assert.Equal(50, GameController.instance.player.gold);
        Assert.Equal(1, PlayerPrefs.GetInt("W1"));
        Assert.Equal(0, PlayerPrefs.GetInt("W1L0", -1));
        Assert.Equal("$50", Find<MainMenuBehaviour>().goldText.text);
        Assert.Equal("Desert", GameObject.Find("Desert").GetComponentInChildren<Text>().text);
        Click("Desert");
        Assert.Equal("Levels1", GameObject.FindGameObjectWithTag("Worlds").name);
    }

    [Fact]
    public void TooLittleGoldBuysNothing()
    {
        // 100 gold is short of 300, so gold, save, label and panels all stay as they were.
        PlayerPrefs.SetInt("Gold", 100);
        Boot();
        Click("Play");
        Click("Desert");
        Assert.Equal(100, GameController.instance.player.gold);
        Assert.Equal(-1, PlayerPrefs.GetInt("W1", -1));
        Assert.Equal("$300", GameObject.Find("Desert").GetComponentInChildren<Text>().text);
        Assert.Null(GameObject.FindGameObjectWithTag("Worlds"));
    }

    [Fact]
    public void LevelButtonsShowTheSaveAndOnlyOpenLevelsLoad()
    {
        // Level 1 is saved as 2 and level 2 is opened at 0; level 3 has no entry.
        PlayerPrefs.SetInt("W0L0", 2);
        PlayerPrefs.SetInt("W0L1", 0);
        Boot();
        Click("Play");
        WorldSelectionButton forest = GameObject.Find("Forest").GetComponent<WorldSelectionButton>();
        Click("Forest");
        LevelSelectionButton first = GameObject.Find("1").GetComponent<LevelSelectionButton>();
        // The first button shows its number, its enemy's 60 hp and forest.stars[3].
        Assert.Equal("1", first.Id.text);
        Assert.Equal("60", first.hp.text);
        Assert.Same(forest.stars[3], first.GetComponent<Image>().sprite);
        // An unopened level shows no hp, and clicking it leaves the menu in place.
        Assert.Equal("", GameObject.Find("3").GetComponent<LevelSelectionButton>().hp.text);
        Click("3");
        Assert.Equal("MainMenu", Scene);
        // Level 2 loads scene Level2 with zero-based index 1, the sword resource path and an 80 hp
        // enemy.
        Click("2");
        Assert.Equal("Level2", Scene);
        Assert.Equal(1, GameController.instance.database.currentLevel);
        Assert.Equal("Weapons/Sword", GameController.instance.player.weapon);
        Assert.Equal(80, GameController.instance.enemy.hp);
    }

    [Fact]
    public void AdsAreRequestedOnScheduleShownInOrderAndPayOnce()
    {
        Boot();
        AdControl ads = Find<AdControl>();
        // No interstitial exists at 1.9 s. By 2.1 s the rewarded video is loaded, but
        // interstitial_15 comes only later, by 7.1 s.
        Host.Run(1.9f);
        Assert.Null(Field(ads, "interstitial"));
        Host.Run(0.2f);
        Assert.True(ads.RewardedLoaded());
        Assert.Null(Field(ads, "interstitial_15"));
        Host.Run(5);
        InterstitialAd first = (InterstitialAd)Field(ads, "interstitial_15"), second = (InterstitialAd)Field(ads, "interstitial");
        // TryShowAd uses interstitial_15 first, then interstitial; within 10 s both are loaded
        // again.
        ads.TryShowAd();
        Assert.False(first.IsLoaded());
        Assert.True(second.IsLoaded());
        ads.TryShowAd();
        Assert.False(second.IsLoaded());
        Host.Run(10);
        Assert.True(((InterstitialAd)Field(ads, "interstitial_15")).IsLoaded());
        Assert.True(((InterstitialAd)Field(ads, "interstitial")).IsLoaded());

        // The rewarded video pays its 25 once; showing it again adds nothing.
        ads.ShowRewardedVideo(25);
        Assert.Equal(25, GameController.instance.player.gold);
        RewardBasedVideoAd.Instance.Show();
        Assert.Equal(25, GameController.instance.player.gold);
    }

    [Fact]
    public void SoundSettingMutesSourcesAndEffects()
    {
        Boot();
        SoundButton button = Find<SoundButton>();
        // Turning sound off saves Sound = 0 and swaps the sprite. In a level the music still plays
        // a clip from Audios/Music at volume 0, and swish and roll sounds stay silent until
        // ChangeSound turns sound back on.
        Click("Sound");
        Assert.False(GameController.instance.sound);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound", 1));
        Assert.Same(button.soundOff, button.btn.sprite);
        PlayerCombatBehaviour player = Level(1);
        AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
        Assert.Equal(0, music.volume);
        Assert.Contains(music.clip, Resources.LoadAll<AudioClip>("Audios/Music"));
        Assert.True(music.isPlaying);
        AudioSource audio = player.GetComponent<AudioSource>();
        player.PlaySwishSound();
        player.PlayRollSound();
        Assert.Empty(audio.played);
        GameController.instance.ChangeSound();
        Assert.Equal(1, music.volume);
        player.PlaySwishSound();
        Assert.Single(audio.played);
    }

    [Fact]
    public void TutorialPromptsEachStepAndCountsOnlyThePromptedOne()
    {
        Boot();
        Click("TutorialButton");
        TutorialInputCheck check = Find<TutorialInputCheck>();
        PlayerCombatBehaviour player = Find<PlayerCombatBehaviour>();
        // The first prompt shows between 0.9 and 1.1 s. A right swipe there is not counted; a left
        // one counts, rolls and hides the prompt.
        Host.Run(0.9f);
        Assert.False(check.actions[0].UI.activeSelf);
        Host.Run(0.2f);
        Assert.True(check.actions[0].UI.activeSelf);
        Swipe(200, 0);
        Assert.Equal(0, check.actionId);
        Swipe(-200, 0);
        Assert.Equal(1, check.actionId);
        Assert.True(Trigger(player, "Roll_L"));
        Assert.False(check.actions[0].UI.activeSelf);
        // A right swipe before the next prompt is not counted. At 1.55 s steps, right, back and up
        // swipes are taken in turn, and the fifth prompt asks for the V stroke.
        Swipe(200, 0);
        Assert.Equal(1, check.actionId);
        Host.Run(1.55f);
        Swipe(200, 0);
        Host.Run(1.55f);
        Swipe(0, -200);
        Host.Run(1.55f);
        Swipe(0, 200);
        Host.Run(1.55f);
        Assert.True(check.actions[4].UI.activeSelf);
        Draw(V);
        Assert.Equal(5, check.actionId);
        Assert.True(Trigger(player, "DoMagic"));
        Assert.True(Trigger(player, "Fire"));
        // The tutorial returns to MainMenu between 4.9 and 5.1 s after the spell.
        Host.Run(4.9f);
        Assert.Equal("Tutorial", Scene);
        Host.Run(0.2f);
        Assert.Equal("MainMenu", Scene);
    }
}
