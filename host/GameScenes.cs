using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's part of the engine: which root objects each scene holds and which component the
/// prefab of each panel carries. The scene files and prefabs themselves are not in the repo.
/// </summary>
public static class GameScenes
{
    /// <summary>Panel name -> the components its prefab carries (one line a panel).</summary>
    public static readonly Dictionary<string, Type[]> Panels = new Dictionary<string, Type[]>
    {
        { "MainPanel", new[] { typeof(MainUI), typeof(UpdateUserCurrency) } },
        { "RolesPanel", new[] { typeof(RolesUI) } },
        { "UpgradePanel", new[] { typeof(UpgradeUI) } },
        { "OneKeyFullLevelPanel", new[] { typeof(UpgradeMaxUI) } },
        { "GameRunPanel", new[] { typeof(GameRunUI), typeof(NormalTask) } },
        { "GamePausePanel", new[] { typeof(PauseUI) } },
        { "ResurrectPanel", new[] { typeof(ResurrectUI) } },
        { "GameOverPanel", new[] { typeof(GameOverUI) } },
        { "LoadGameScenePanel", new[] { typeof(LoadGameSceneUI) } },
        { "ExitGamePanel", new[] { typeof(ExitUI) } },
        { "SevenDayReward", new[] { typeof(SevenDayRewardUI) } },
        { "BackMainPanel", new[] { typeof(BackMenuUI) } },
        { "UseGamePropsPanel", new[] { typeof(UsePropUI) } },
        { "StorePanel", new[] { typeof(StoreUI) } },
        { "RankPanel", new[] { typeof(RankUI) } },
        { "NoNetworkAlertView", new[] { typeof(NoNetworkAlertViewUI), typeof(NetworkAlert) } },
        { "ExchangePanel", new[] { typeof(ExchangePanelUI) } },
        { "LotteryPanel", new[] { typeof(LotteryUI) } },
        { "InputCodeView", new[] { typeof(InputCodeUI) } },
        { "GifPanel", new[] { typeof(GifUI) } },
        { "HelpPanel", new[] { typeof(HelpUI) } },
        { "AboutPanel", new[] { typeof(ClosePanelUI) } },
        { "ActivityPanel", new[] { typeof(ClosePanelUI) } },
        { "SkipCGPanel", new[] { typeof(SkipCGUI) } },
        { "UpdateNicknamePanel", new[] { typeof(UpdateNicknameUI) } },
        { "BuyDiamondTipOnResurrection6Panel", new[] { typeof(BuyDiamondTipOnResurrectionUI) } },
        { "BuyDiamondTipOnResurrection12Panel", new[] { typeof(BuyDiamondTipOnResurrectionUI) } },
        { "ToyExchangePanel", new[] { typeof(ToyExchangeUI) } },
        { "RideChoosePanel", new[] { typeof(RideChooseUI) } },
        { "LoadingAllPetAssetPanel", new[] { typeof(LoadingAllPetAssetUI) } },
        { "TipTextFlyPannel", new[] { typeof(TipTextUI) } },
        { "BuyCoinAlertView", new[] { typeof(BuyCoinUI) } },
        { "BuyDiamondAlertView", new[] { typeof(BuyDiamondUI) } },
        { "RewardPanel", new[] { typeof(RewardUI) } },
        { "PayConfirmDialog", new[] { typeof(PayConfirmDialog) } },
        { "RiderLevelUpPanel", new[] { typeof(DriverUpdradeUI) } },
        { "NoticeSkillUI", new[] { typeof(NoticeSkillUI) } },
        { "NoticeLogoUI", new[] { typeof(NoticeLogoUI) } },
        { "NoticeUI", new[] { typeof(NoticeUI) } },
        { "PKBossPanel", new[] { typeof(PKBossUI) } },
        { "PKBossFailedPanel", new[] { typeof(PKBossFailUI) } },
        { "CardVipPurchasePanel", new[] { typeof(CardVipPurchasePanel) } },
        { "PetChoosePanel", new[] { typeof(PetChooseUI) } },
        { "DialogBoxPanel", new[] { typeof(DialogBox) } },
        { "TurnCardPanel", new[] { typeof(TurnCard) } },
        { "BuyItemTipPanel", new[] { typeof(BuyItemTipUI) } },
        { "LockRoleAlertView", new[] { typeof(LockRoleViewUI) } },
        { "LoadDriverAssetPanel", new[] { typeof(LoadDriverAssetUI) } },
        { "CancelLoadDriverPanel", new[] { typeof(CancelLoadDriverUI) } },
        { "VIPPurchasePanel", new[] { typeof(UI_VIPPurchasePanel) } },
        { "VIPShowPanel", new[] { typeof(UI_VIPShowPanel) } },
        { "ModelLevelResultPanel", new[] { typeof(UI_ModelLevelResultPanel) } },
        { "ModelLevelChanllegeFailedPanel", new[] { typeof(UI_ModelLevelChanllegeFailedPanel) } },
        { "ModelLevelListPanel", new[] { typeof(UI_ModelLevelListPanel), typeof(UI_Physical), typeof(UI_CurrencyPanel) } },
        { "ModelLevelShowPanel", new[] { typeof(UI_ModelLevelShowPanel) } },
        { "ModelLeveBuyPhysicalPanel", new[] { typeof(UI_ModelLeveBuyPhysicalPanel) } },
        { "ModelLevelGamePanel", new[] { typeof(UI_ModelLevelGamePanel) } },
        { "PetAtlasPanel", new[] { typeof(PetAtlasUI) } },
        { "LoadingPetModelPanel", new[] { typeof(PetloadModelUI) } },
        { "PetExchangeOKPanel", new[] { typeof(PetExchangeOKUI) } },
        { "OpenEggPanel", new[] { typeof(OpenEggUI) } },
        { "CheckPetPanel", new[] { typeof(CheckPetUI) } },
        { "EvolvePanel", new[] { typeof(EvolveUI) } },
        { "CancelLoadPetWarningPanel", new[] { typeof(CancelLoadPetWarningUI) } },
        { "LevelModelResultTipPanel", new[] { typeof(LevelModelResultTipUI) } },
        { "TestPetPanel", new[] { typeof(TestPet) } },
        { "TutorialPanel", new[] { typeof(TutorialUI) } },
    };

    /// <summary>Panels whose prefab arrays hold another number of slots than a placeholder array, as their code indexes them.</summary>
    public static readonly Dictionary<string, int> ArraySlots = new Dictionary<string, int>
    {
        { "StorePanel", 6 }, // StoreUI.PAGE_SIZE goods slots
        { "ModelLevelShowPanel", 3 }, // the level mode's panels: one slot a star
        { "ModelLevelGamePanel", 3 },
        { "ModelLevelChanllegeFailedPanel", 3 },
        { "ModelLevelResultPanel", 3 },
        { "ToyExchangePanel", 4 }, // ToyExchangeUI.vecID: the four toy cards
        { "LotteryPanel", 10 }, // LotteryUI.awards: the wheel's ten slots
    };

    /// <summary>The pets' and drivers' asset bundles on the local stand-in of the asset server: blank files (a bundle's models are placeholders).</summary>
    public static readonly string[] AssetServerFiles = { "u3d/231/pet2.unity3d", "u3d/231/pet3.unity3d", "u3d/231/pet4.unity3d", "u3d/231/pet5.unity3d",
        "u3d/231/driver2.unity3d", "u3d/231/driver3.unity3d" };

    /// <summary>Prefabs loaded by path that are not panels.</summary>
    public static readonly Dictionary<string, Type[]> Prefabs = new Dictionary<string, Type[]>
    {
        { "AlertTip", new[] { typeof(AlertTip) } },
        { "UI/ModelLevelUIPrefab/ModelLevelUI_RewardItem", new[] { typeof(UISprite) } },
        { "UI/RankListItem", new Type[0] }, // RankUI's row: its icon and labels are placeholder children
    };

    /// <summary>Game time the start runs before reading commands: the boot scene loads the menu.</summary>
    public const float BootSeconds = 3f;

    /// <summary>A new engine over the save folder with the game's scenes and prefabs; loads the boot scene.</summary>
    public static void Boot(string saveFolder)
    {
        Engine.Reset(saveFolder);
        foreach (string f in AssetServerFiles)
        {
            string path = System.IO.Path.Combine(WWW.serverFolder, f);
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            if (!System.IO.File.Exists(path)) System.IO.File.WriteAllBytes(path, new byte[0]);
        }
        int slots = Engine.PlaceholderArrayLength;
        foreach (var p in Panels)
        {
            Engine.PlaceholderArrayLength = ArraySlots.TryGetValue(p.Key, out int n) ? n : slots;
            Resources.RegisterPrefab(UIManager.UIPrefabPath + p.Key, p.Value);
        }
        Engine.PlaceholderArrayLength = slots;
        foreach (var p in Prefabs) Resources.RegisterPrefab(p.Key, p.Value);
        // Panels that have no line above have no prefab: ShowPanel of them changes nothing.
        Resources.PlaceholderFor = path => !path.StartsWith(UIManager.UIPrefabPath);
        // A prefab can't point into the menu scene: RolesUI finds "Start" itself.
        UnityEngine.Object.DestroyImmediate(Prefab<RolesUI>(RolesUI.Name).sceneCtrl.gameObject);
        // Nor can MainUI's: its placeholder would stand a second boat with models in the menu panel.
        UnityEngine.Object.DestroyImmediate(Prefab<MainUI>(PanelNames.MainPanel).sceneCtrl.gameObject);
        // The VIP panel's tier buttons stand where its Awake expects them: OnClickVIPLabel tells them apart by position.
        UI_VIPShowPanel vip = Prefab<UI_VIPShowPanel>(UI_VIPShowPanel.Name);
        vip.leftButton.localPosition = new Vector3(-135f, 345f, 0);
        vip.rightButton.localPosition = new Vector3(145f, 330f, 0);
        // TurnCard's prefab lists its six cards (a list, which placeholders leave empty); card 5 is the VIP card. Its reward dialogs start hidden.
        TurnCard turnCard = Prefab<TurnCard>(TurnCard.Name);
        turnCard.DialogRwdOne.SetActive(false);
        turnCard.DialogRwdAll.SetActive(false);
        turnCard.ArrCardItemObj = new List<GameObject>();
        for (int i = 0; i < 6; i++)
        {
            Transform card = turnCard.transform.Find("Card" + i);
            card.GetComponent<TurnCardItem>().index = i;
            turnCard.ArrCardItemObj.Add(card.gameObject);
        }
        // The joins that the prefabs make in the inspector: a tween, off until the code plays it, calls a method of its panel when it ends.
        TipTextUI tip = Prefab<TipTextUI>(TipTextUI.Name);
        OnFinished(tip.labelTextUp.GetComponent<TweenPosition>(), tip, "CheckList");
        OnFinished(tip.labelTextDown.GetComponent<TweenPosition>(), tip, "CheckList");
        PKBossFailUI bossFailed = Prefab<PKBossFailUI>(PKBossFailUI.Name);
        OnFinished(bossFailed.GetComponent<TweenScale>(), bossFailed, "onFinishBreathe");
        NormalTask task = Prefab<NormalTask>(PanelNames.GameRun);
        TweenPosition[] finishTarget = task.finishTarget.GetComponents<TweenPosition>();
        OnFinished(finishTarget[0], task, "FinishTargetTweenPos");
        OnFinished(finishTarget[1], task, "AfterTargetTweenPos");
        OnFinished(task.coinTweenPostion, task, "AfterCoinTweenPostion");
        OnFinished(task.coinTweenScale, task, "AfterCoinTweenScale");
        // The task's target panel moves in as it shows, waits, shrinks, and its icon moves to the bar.
        task.targetPanel.GetComponent<TweenPosition>().onFinished.Add(new EventDelegate(task, "TargetTweenPos"));
        OnFinished(task.frameScale, task, "PlayPositionMove");
        OnFinished(task.typeSprite.GetComponent<TweenPosition>(), task, "AfterTypeSpriteTPos");
        // A new best score's texts slide in one after the other from the fourth, then its reward button.
        GameOverUI gameOver = Prefab<GameOverUI>(PanelNames.GameOver);
        OnFinished(gameOver.scaleMoveTxt4, gameOver, "playAnimText3");
        OnFinished(gameOver.scaleMoveTxt3, gameOver, "playAnimText2");
        OnFinished(gameOver.scaleMoveTxt2, gameOver, "playAnimText1");
        OnFinished(gameOver.scaleMoveTxt1, gameOver, "playAnimBttn");
        // The level's goal slides in and out, then waits off screen; a reward that flies to the icon is removed.
        UI_ModelLevelGamePanel level = Prefab<UI_ModelLevelGamePanel>(UI_ModelLevelGamePanel.Name);
        TweenPosition[] goal = level.target.GetComponents<TweenPosition>();
        OnFinished(goal[0], level, "PlayTargetTweenPart2");
        OnFinished(goal[1], level, "ResetTargetTween");
        OnFinished(level.getRewardInGameItem.GetComponent<TweenPosition>(), level, "GetRewardTweenFinish", level.getRewardInGameItem.gameObject);
        Application.RegisterScene(0, "Boot", BootScene);
        Application.RegisterScene(1, GameConfig.MainSceneName, MenuScene);
        // The run scenes hold none of this code; only their camera, which the run's panels look through.
        for (int i = 2; i <= 5; i++) Application.RegisterScene(i, "Game" + i, () => Engine.SceneObject("Camera", typeof(Camera)));
        Engine.LoadScene(0);
    }

    static T Prefab<T>(string panel) { return Resources.Load<GameObject>(UIManager.UIPrefabPath + panel).GetComponent<T>(); }

    static void OnFinished(UITweener tween, MonoBehaviour target, string method, UnityEngine.Object parameter = null)
    {
        tween.enabled = false;
        tween.onFinished.Add(new EventDelegate(target, method, parameter));
    }

    static void BootScene()
    {
        // The managers that live through every scene sit on DataController's object, which it keeps.
        Engine.SceneObject("DataController", typeof(DataController), typeof(LTUIInterface), typeof(ModelLevelManager),
            typeof(DriverManager), typeof(DriverModelManager), typeof(LTUITest));
        // Drivers 2 and 3 come from the asset server (DriverModelManager.CheckModel), driver 1 from Resources.
        GameObject.Find("DataController").GetComponent<DriverModelManager>().isLoadLocal = false;
        Engine.SceneObject("MusicManager", typeof(MusicManager));
        Engine.SceneObject("VipManager", typeof(VipManager));
        Engine.SceneObject("SDKLinkUI", typeof(SDKLinkUI)); // the publisher SDK's receiver of jump orders (JumpPanelTest)
        // The UI root is the placeholder child that the manager's field gets; the alert tip is a prefab.
        UIManager manager = Engine.SceneObject("UIManager", typeof(UIManager)).GetComponent<UIManager>();
        manager.AlertTipPanel = Engine.SceneObject("AlertTipPanel");
        // As in the scene, the root has only the panels put under it (HidePanel of one never shown finds none).
        Transform root = new GameObject("UIRoot").transform;
        root.parent = manager.UIRoot.parent;
        UnityEngine.Object.Destroy(manager.UIRoot.gameObject);
        manager.UIRoot = root;
        manager.AlertTip = Resources.Load("AlertTip") as GameObject;
        // The loading screen is a panel under the UI root, so it sees the menu loaded before it goes.
        Engine.SceneObject("LoadingGameUI", typeof(LoadingGameUI)).transform.parent = manager.UIRoot;
    }

    static void MenuScene()
    {
        // The boat with its role anchors (pos1, pos4) and pet position are placeholders of StartSceneCtrl's fields.
        Engine.SceneObject("Start", typeof(StartSceneCtrl));
        Engine.SceneObject("Camera", typeof(Camera));
    }
}
