// Scenes without scene files: Scenes.Build(name) is EngineHost.BuildScene. It names the objects each scene holds
// (the singletons and panels the scripts find, with the children and values they read), in Prefabs' builder lines "path: Component field=value #Tag @x,y,z".
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public static class Scenes
{
    // Both scenes: the two cameras and the UI root (everything under it is put on the UI layer, which only the UI camera sees).
    static readonly string[] Common =
    {
        "GameCam: ShakeBody", "GameCam/Camera: Camera PGameCam cullingMask=-33 @0,0,-10",
        "PUiRoot: PUiRoot", "PUiRoot/Camera: Camera PUiCam cullingMask=32 @0,0,-10",
    };
    /// <summary>
    /// Layer 5 is bit 32 (1 &lt;&lt; 5). The UI camera's cullingMask=32 sees only this layer, and
    /// the game camera's -33 (every bit but 32) sees all the rest. Change the two masks in Common
    /// together with this value.
    /// </summary>
    public const int UiLayer = 5;

    static readonly string[] Title = { "TitleManager: TitleManager" };
    /// <summary>
    /// Space-separated names. Each becomes "PUiRoot/Name: Name PAnimPlayer", so a name can hold no
    /// space.
    /// </summary>
    const string TitleUi = "UiReadyMsg UiMsg UiTouchToFight UiSceneBlind UiSelectLoginMode UiAskResolveDataConflict";

    // Game: singletons of the game world, one object each, named after the type.
    const string GameWorld = "GameScene GameManager Controller UserLevel StarManager TrooperPassive SideWinder AutoSpin70 " +
        "RatingGame TrooperSkillAtkSpdUp GameCore AdTimer NewMarkManager DPSChecker Archivement DataCollector FeverNoticeManager " +
        "PlanetManager Homework BreakPingPongStick TutorialManager SocialRankObserver BossTimer Javis Homming HommingEffect " +
        "AutoSpin DeathPtc HungryAppCoupon";

    // Game: UI under PUiRoot (PAwake ones and Awake ones), each with a PAnimPlayer; a path puts it under another panel.
    const string GameUi = "PUiSuperBlind UiSceneBlind UiBlaster UiBuffGrid UiBuff70AutoSpin UiMenuBtns UiMenu UiMenu/UiMenuFighter " +
        "UiMenu/UiMenuTrooper UiMenu/UiMenuStar UiMenu/UiMenuShop UiMenu/UiMenuShipUpgrade UiBossCall UiMissionComplete UiArchivement " +
        "UiArchieveRewardMard UiFever UiBreakPingPong UiSpecialShop UiBossTimer UiBossGauge UiBossWorning UiHomework UiMsg UiTutorial " +
        "UiTutorialBlock UiHandGuide UiCoinEffect UiDamageScroll UiNoticeGet UiLevelUpNow UiLevelUpDesc UiNewStage UiBack UiSaving " +
        "UiToastMessage UiTopFixedMsg UiEffect70AutoActive UiFeverDesc UiOption UiOption_Language UiOption_Credits UiDebug " +
        "UiLevel UiTopMenu UiStage UiSkill UiInfo UiRadio UiMonsterGauge UiEffectHolder UiSocialRank UiGacha UiTrooperSkillDesc " +
        "UiAskResolveDataConflict UiBlindSocialConnect";

    // Game: objects with named children, tags, keys, positions and inspector-fed templates.
    static readonly string[] Game =
    {
        "Ship: Ship resMissile01=~Missile01 resMissile02=~Missile02 @0,-4,0", "Ship/spinObject: SpinObject",
        "Monster: Monster @0,0.75,0", "SkillManager: SkillManager Skill_AutoJewl",
        "PUiRoot/UiInfo/lbSpinSpeedValue: UILabel UiValue type=RPM",
        "FeverManager: FeverManager resMissileX2=~FeverMissile resMissileX4=~FeverMissile resMissileX6=~FeverMissile",
        "Meteor: Meteor", "Meteor/meteor: Collider2D SpriteRenderer #BigStar", "Meteor/path: DOTweenPath",
        "TrooperManager: TrooperManager @0,-7,0", "Radio: Radio", "Bombing: Animator Bombing", "HeroCopyCat: HeroCopyCat",
        "BackgroundIdle: BackgroundIdle", "BackgroundIdle/Scroll: PScrollAB PObjectHolder keyName=BackgroundScroll scrollRange=19.2",
        "BackgroundIdle/Scroll/back_1: SpriteRenderer", "BackgroundIdle/Scroll/back_2: SpriteRenderer @0,19.2,0",
        "handGuide: PObjectHolder inActive=true", "BossClearEffectBG: PObjectHolder inActive=true",
        "UpgradeScrollOut: PLocation location=UpgradeScrollOut @0,-6,0", "FeverInfo: PLocation location=FeverInfo @0,5,0",
        "PUiRoot/ItemJemAutoSpin: ItemJemAutoSpin PObjectHolder autoType=Jem", "PUiRoot/ItemAdAutoSpin: ItemJemAutoSpin autoType=Gold",
        "PUiRoot/UiMenu: resItem=~ScrollItemUpgrade", "PUiRoot/UiMenu/starDisplay: UiGoldDisplay displayType=Star",
        "PUiRoot/UiMenu/jewelDisplay: UiGoldDisplay displayType=Jewl", "PUiRoot/UiMenu/pieceDisplay: UiGoldDisplay displayType=Piece",
        "PUiRoot/UiMenu/toggleMoney: ToggleGameObject selectedGameObject=GoldStar toggleGameObjects=[GoldStar,Piece]",
        "PUiRoot/UiMenu/UiMenuShipUpgrade: resItemUpgrade=~UiItemUpgrade",
        "PUiRoot/UiMenu/UiMenuShipUpgrade/goShip/gridShipUpgrade: UIGrid", "PUiRoot/UiMenu/UiMenuShipUpgrade/goSpinner/gridSpinnerUpgrade: UIGrid",
        "PUiRoot/UiMenu/UiMenuShipUpgrade/tabShip: UiGroupItemUpgrade category=Ship", "PUiRoot/UiMenu/UiMenuShipUpgrade/tabSpinner: UiGroupItemUpgrade category=Spinner",
        "PUiRoot/UiSkill: resItem=~UiSkillItem", "PUiRoot/UiSpecialShop: mResItem=~UiSpecialShopItem",
        "PUiRoot/UiEffectHolder: resUiEffectJewlStarGet=~UiEffectJewlStarGet",
        "PUiRoot/UiMenuBtns/btnSelector: PBtnGroupSelector", "PUiRoot/UiMenuBtns/btnSelector/btnFighter: PBtnGroup btnName=MenuFighter",
        "PUiRoot/UiMenuBtns/btnSelector/btnTrooper: PBtnGroup btnName=MenuUnit", "PUiRoot/UiMenuBtns/btnSelector/btnStar: PBtnGroup btnName=MenuStar",
        "PUiRoot/UiMenuBtns/btnSelector/btnShop: PBtnGroup btnName=MenuShop",
        "PUiRoot/UiMenuBtns/btnSelector/btnShipUpgrade: PBtnGroup btnName=MenuShipUpgrade",
        "PUiRoot/btnGacha: UiSimpleBtn", "PUiRoot/UiGacha: UIPanel", "PUiRoot/UiGacha/Body:", "PUiRoot/UiTrooperSkillDesc: UIPanel items=[item*8]",
        "PUiRoot/UiBlaster/DescOpenTimming/Label: UILabel", "PUiRoot/UiBuff70AutoSpin/lbRemainTime: UILabel",
        "PUiRoot/UiBreakPingPong/Body: Collider2D @-4,-8,0", "PUiRoot/UiBreakPingPong/Body/DescBuy/Label: UILabel",
        "PUiRoot/UiArchivement/Body/ScrollView/Grid: UIGrid", "PUiRoot/UiArchivement/Body/ScrollView/Grid/UiAchievementItem: UiAchievementItem",
        "PUiRoot/UiDamageScroll/UiDamageScrollItem: UiDamageScrollItem", "PUiRoot/UiCoinEffect/Coin: UiCoinEffectItem",
        "PUiRoot/UiEffect70AutoActive/Anim: Animator", "PUiRoot/UiRadio/Anim: Animator", "PUiRoot/UiRadio/Anim/Label: UILabel",
        "PUiRoot/UiTutorial/lbDesc: UILabel TypewriterEffect", "PUiRoot/UiOption/mCoupon: UiHungyAppCoupon",
        "PUiRoot/UiSimpleBtn: UiSimpleBtn",
        "PUiRoot/UiBossCall/goBtnStart/lbStart_Fight: UILabel", "PUiRoot/UiBossCall/goBtnStart/lbStart_Start: UILabel",
        "PUiRoot/UiBossCall/goBtnOut/lbOut_Fight: UILabel", "PUiRoot/UiBossCall/goBtnOut/lbOut_Out: UILabel",
        "PUiRoot/UiMenuBtns/btnSelector/btnFighter/newMark: ItemNewMarkParent newMarkCategory=Ship",
        "PUiRoot/UiMenuBtns/btnSelector/btnTrooper/newMark: ItemNewMarkParent newMarkCategory=Trooper",
        "PUiRoot/UiMenuBtns/btnSelector/btnStar/newMark: ItemNewMarkParent newMarkCategory=Star",
        "PUiRoot/UiArchivement/Body/ScrollView/Grid/UiAchievementItem/goBtnGain/lbBtnComplete: UILabel",
        "PUiRoot/UiArchivement/Body/ScrollView/Grid/UiAchievementItem/goBtnProcessing/lbBtnProcessing: UILabel",
        "PUiRoot/UiFeverDesc/goInfoBase/lbBase_ActiveDesc: UILabel", "PUiRoot/UiFeverDesc/goInfoBase/lbSkillDesc: UILabel",
        "PUiRoot/UiFeverDesc/goInfoBase/lbOpenDesc: UILabel", "PUiRoot/UiFeverDesc/goFeverDesc/lbFeverDesc_desc: UILabel",
        "PUiRoot/UiFeverDesc/goFeverDesc/lbFeverDesc_ActiveDesc: UILabel", "PUiRoot/UiFeverDesc/goFeverDesc/lbFeverDesc_BtnBack: UILabel",
    };

    // Buttons that sit outside the panel they call, so they stay reachable while it hides itself (UiDebug.PAwake).
    public static readonly string[] OuterButtons = { "UiDebug.BtnToggle" };

    /// <summary>The behaviour of the named type on a hidden object, which such an outer button calls.</summary>
    public static MonoBehaviour Hidden(string type) => EngineHost.Roots.SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true))
        .FirstOrDefault(b => b.GetType().Name == type);

    /// <summary>
    /// Handed to Ship.colorTable by Extras, because a builder line has no syntax for a colour
    /// array.
    /// </summary>
    static readonly Color[] ColorTable = { new Color(1, 1, 1), new Color(0, 0, 1), new Color(0, 1, 0), new Color(1, 1, 0), new Color(1, 0, 0), new Color(0.6f, 0.2f, 0.8f) };

    /// <summary>EngineHost.BuildScene: creates the named scene's objects, then EndScene fills fields and wakes them.</summary>
    public static void Build(string name)
    {
        EngineHost.BeginScene();
        // Prefabs.Build fills this with each top-level object by name. Extras, Wire and the layer
        // pass read it. PUiRoot comes from Common, so it exists in both scenes.
        var tops = new Dictionary<string, Transform>();
        var lines = new List<string>(Common);
        bool game = name == "Game";
        if (game)
        {
            // Each name gives one top object named after its component, e.g. "GameCore: GameCore".
            lines.AddRange(GameWorld.Split(' ').Select(t => t + ": " + t));
            // The component comes from the last path segment. "UiMenu/UiMenuFighter" becomes
            // "PUiRoot/UiMenu/UiMenuFighter: UiMenuFighter PAnimPlayer".
            lines.AddRange(GameUi.Split(' ').Select(p => "PUiRoot/" + p + ": " + p.Split('/').Last() + " PAnimPlayer"));
            lines.AddRange(Game);
            // When MaxIndex is 0 or less, 8 slots are built.
            int troopers = DicTrooper.MaxIndex > 0 ? DicTrooper.MaxIndex : 8;
            // Five slots a row, 2 apart. x = (i-1)%5*2-4 runs -4..4, and each row is 2 lower. Slot
            // 1 is at (-4,0), slot 6 at (-4,-2) and slot 8 at (0,-2).
            for (int i = 1; i <= troopers; i++) lines.Add($"TrooperManager/{i}: #Pos @{(i - 1) % 5 * 2 - 4},{(i - 1) / 5 * -2},0");
            // Line1 sits at x=-4 and Line2 at x=4. point_start is at y=12, then point_01..point_10
            // at y=10-2n (8 down to -10), then point_end at y=-12.
            foreach (var line in new[] { "Line1", "Line2" })
                foreach (var pt in new[] { "start", "end" }.Concat(Enumerable.Range(1, 10).Select(i => i.ToString("00"))))
                    lines.Add($"PlanetManager/{line}/point_{pt}: @{(line == "Line1" ? -4 : 4)},{(pt == "start" ? 12 : pt == "end" ? -12 : 10 - 2 * int.Parse(pt))},0");
            // Two copy-cat ships with the same children. Their PathIn and PathOut get waypoints in
            // Extras.
            for (int i = 1; i <= 2; i++)
                lines.AddRange(new[] { $"HeroCopyCat/CopyCatShip{i}: CopyCatShip ResMissile=~Missile02", $"HeroCopyCat/CopyCatShip{i}/ShootPoint:",
                    $"HeroCopyCat/CopyCatShip{i}/PathIn: DOTweenPath", $"HeroCopyCat/CopyCatShip{i}/PathOut: DOTweenPath", $"HeroCopyCat/CopyCatShip{i}/Body: SkeletonAnimation" });
            // tnCurrent and tnNext get identical children, so code reading either column finds the
            // same names.
            foreach (var col in new[] { "tnCurrent", "tnNext" })
                foreach (var part in new[] { "maxLevel:", "Grid/1. title: UILabel", "Grid/2. desc_fihter: UILabel", "Grid/3. desc_trooper: UILabel", "Grid/4. desc_rpm: UILabel" })
                    lines.Add($"PUiRoot/UiLevelUpDesc/{col}/{part}");
        }
        else if (name == "Title")
        {
            lines.AddRange(Title);
            lines.AddRange(TitleUi.Split(' ').Select(t => "PUiRoot/" + t + ": " + t + " PAnimPlayer"));
        }
        else throw new ArgumentException("no scene " + name);
        Prefabs.Build(null, lines, tops);
        // Extras needs the built objects, so it follows Prefabs.Build. It runs before Wire and
        // EndScene, so its values are set before the scene wakes.
        if (game) Extras(tops);
        foreach (var top in tops.Values) Prefabs.Wire(top.gameObject);
        // This runs after everything under PUiRoot is built. The true includes inactive children.
        // Objects added to PUiRoot later are not covered, and objects outside it keep their layer
        // for the game camera.
        foreach (var t in tops["PUiRoot"].GetComponentsInChildren<Transform>(true)) t.gameObject.layer = UiLayer;
        EngineHost.EndScene();
    }

    /// <summary>Values no line can say: waypoints, colour table, spin curve, music list, the bombing clip's events.</summary>
    static void Extras(Dictionary<string, Transform> tops)
    {
        // Every DOTweenPath in the scene gets the same four waypoints: Meteor/path plus PathIn and
        // PathOut of both copy-cat ships. AddRange appends, so running Extras twice would double
        // them.
        foreach (var path in tops.Values.SelectMany(t => t.GetComponentsInChildren<DOTweenPath>(true)))
            path.wps.AddRange(new[] { new Vector3(-7, 6, 0), new Vector3(-2, 3, 0), new Vector3(2, 3, 0), new Vector3(7, 6, 0) });
        var ship = tops["Ship"].GetComponent<Ship>();
        ship.colorTable = ColorTable;
        // A linear curve from (0,0) to (1,1).
        ship.GetComponentInChildren<SpinObject>().curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        // Loads Audio/BGM and Audio/BGM_02 from Resources. A missing clip loads as null.
        tops["Radio"].GetComponent<Radio>().radioBgms = new[] { "BGM", "BGM_02" }
            .Select(n => new RadioBGM { name = n, clipBgm = Resources.Load<AudioClip>("Audio/" + n) }).ToArray();
        // The bombing clip: three blasts, each a visual drop and then the damage.
        var clip = new AnimationClip { name = "play", length = 2f };
        // Blasts fall at 0.5, 1.0 and 1.5 s, each with its damage 0.1 s later, all inside the 2 s
        // clip.
        foreach (var t in new[] { 0.5f, 1f, 1.5f })
        {
            clip.AddEvent(new AnimationEvent { functionName = "DropBomb", time = t });
            clip.AddEvent(new AnimationEvent { functionName = "DropBombReal", time = t + 0.1f });
        }
        var bombing = tops["Bombing"].GetComponent<Bombing>();
        bombing.anim = tops["Bombing"].GetComponent<Animator>();
        bombing.anim.runtimeAnimatorController.clips.Add(clip);
        bombing.clip = clip;
    }
}
