// The job of Unity's scene files, which are not written: each scene is built in code, every field the
// scripts read wired, every button a ZoomButtonCtrl whose onClick calls its handler. Art is blank
// named sprites; colours are plain.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each scene name is paired with the method that builds it; Player.Start loads Boot by the
    /// name given here.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("Boot", Boot);
        Host.RegisterScene("Home", Home);
        Host.RegisterScene("Battle", Battle);
        Host.RegisterScene("Basics", Basics);
    }

    /// <summary>
    /// The listed components are created together with the object. Passing false to SetParent keeps
    /// the local transform as created rather than the world one. A null parent leaves the object at
    /// the root.
    /// </summary>
    static GameObject Obj(string name, Transform parent, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    /// <summary>
    /// Putting RectTransform first makes Unity give the object a RectTransform in place of a plain
    /// Transform, which UI layout and Player.Print's anchoredPosition rely on.
    /// </summary>
    static GameObject UI(string name, Transform parent, params Type[] types)
    {
        return Obj(name, parent, types.Prepend(typeof(RectTransform)).ToArray());
    }

    static Image Img(string name, Transform parent)
    {
        return UI(name, parent, typeof(Image)).GetComponent<Image>();
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        var t = UI(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// ZoomButtonCtrl invokes onClick after playing the button sound and starting the zoom, so the
    /// handler added here runs on every click.
    /// </summary>
    static GameObject Btn(string name, Transform parent, UnityAction onClick)
    {
        var go = UI(name, parent, typeof(Image), typeof(ZoomButtonCtrl));
        go.GetComponent<ZoomButtonCtrl>().onClick.AddListener(onClick);
        return go;
    }

    static SpriteRenderer Sr(string name, Transform parent)
    {
        return Obj(name, parent, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Returns the same object so it can be hidden inline where it is built.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static Sprite Spr(string name)
    {
        // A sprite carries only its name, which "screen" prints in place of the art.
        return new Sprite { name = name };
    }

    static void Boot()
    {
        // The shared controllers sit on one root object and are reached elsewhere through their
        // Instance properties; for example, Purchaser.Awake sets Purchaser.Instance, which
        // BattleCtrl.GameOver reads.
        var services = Obj("Services", null, typeof(DontDestroyOnLoad), typeof(EventCtrl), typeof(AudioCtrl), typeof(Purchaser), typeof(AdCtrl));
        var audio = services.GetComponent<AudioCtrl>();
        // Each sound is its own child AudioSource under Services, assigned to the matching
        // AudioCtrl field.
        AudioSource Sound(string name) => Obj(name, services.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        audio.button = Sound("button");
        audio.shoot = Sound("shoot");
        audio.merge = Sound("merge");
        audio.coin = Sound("coin");
        audio.rewardCoin = Sound("rewardCoin");
        // BattleCtrl.GameOver reports scores through GooglePlayServiceManager.Instance, so this
        // object has to exist before a round ends.
        Obj("GooglePlayServiceManager", null, typeof(GooglePlayServiceManager));
        Obj("Boot", null, typeof(BootCtrl));
    }

    static void Home()
    {
        var home = Obj("Home", null, typeof(HomeCtrl)).GetComponent<HomeCtrl>();
        // The Play button calls HomeCtrl.OnClickPlay on the Home object built on the line above.
        Btn("Play", UI("Canvas", null).transform, home.OnClickPlay);
    }

    static void Basics()
    {
        var basics = Obj("Basics", null, typeof(Basics)).GetComponent<Basics>();
        basics.cubeA = Obj("CubeA", null).transform;
        basics.cubeB = Obj("CubeB", null).transform;
        // CubeA stays at the origin, and CubeB starts two units below it.
        basics.cubeB.position = new Vector3(0, -2, 0);
    }

    static Color Hsv(float h, float s, float v)
    {
        // Hue is measured in turns and wraps with % 1, then is scaled to one of six sectors. For h
        // = 0.5, s = 0.15 and v = 0.95, sector 3 has f = 0 and gives (p, v, v) = (0.8075, 0.95,
        // 0.95). Every hue passed in this class is non-negative, so the sector never comes out
        // negative.
        h = (h % 1) * 6;
        float f = h - (int)h, p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));
        switch ((int)h)
        {
            case 0: return new Color(v, t, p);
            case 1: return new Color(q, v, p);
            case 2: return new Color(p, v, t);
            case 3: return new Color(p, q, v);
            case 4: return new Color(t, p, v);
            default: return new Color(v, p, q);
        }
    }

    /// <summary>Eight themes in ThemeId order, each a plain hue with eleven block colours.</summary>
    static Theme[] Themes()
    {
        // ThemeCtrl reads the theme at index i as ThemeId i, so the order must follow the enum.
        // Hues step by 1/8, so theme 4 sits at 0.5. Crown hues wrap past 1; for theme 6 the crown
        // hue is 0.75 + 0.5 = 1.25, which reads as 0.25. Even themes use Outline blocks and odd
        // themes use Shadow.
        return Enumerable.Range(0, 8).Select(i =>
        {
            float h = i / 8f;
            return new Theme
            {
                id = (ThemeId)i,
                bgColor = Hsv(h, 0.15f, 0.95f),
                maskColor = Hsv(h, 0.25f, 0.85f),
                borderColor = Hsv(h, 0.5f, 0.6f),
                numberColor = Hsv(h, 0.6f, 0.3f),
                placeholderColor = Hsv(h, 0.2f, 0.8f),
                crownColor = Hsv(h + 0.5f, 0.7f, 0.9f),
                continueColor = Hsv(h + 0.25f, 0.7f, 0.8f),
                blockStyle = i % 2 == 0 ? BlockStyle.Outline : BlockStyle.Shadow,
                shopInnerImg = Spr("theme" + i),
                blockColors = Enumerable.Range(0, 11).Select(k => new BlockColor { blockColorAbove = Hsv(h + k / 11f, 0.6f, 0.95f), blockColorBelow = Hsv(h + k / 11f, 0.6f, 0.7f) }).ToArray()
            };
        }).ToArray();
    }

    static PoolData Pool(EntityType type, GameObject prefab, int count)
    {
        // Pairs an entity type with the object Host.Prefab returns for a template built here,
        // along with its starting count.
        return new PoolData { entityType = type, prefObject = Host.Prefab(prefab), initCount = count };
    }

    static void Battle()
    {
        var camera = Obj("Main Camera", null, typeof(Camera)).GetComponent<Camera>();
        // At z = -10, Unity's camera, which looks along +z, has the objects at z = 0 in front of
        // it.
        camera.transform.position = new Vector3(0, 0, -10);
        var theme = Obj("ThemeCtrl", null, typeof(ThemeCtrl)).GetComponent<ThemeCtrl>();
        theme.themes = Themes();
        theme.blockSprite0 = Spr("blockOutline");
        theme.blockSprite1 = Spr("blockShadow");
        theme.blockSprite2 = Spr("blockBelow");
        theme.camera = camera;
        theme.mask1 = Sr("Mask1", null);
        theme.border1 = Sr("Border1", null);
        theme.mask2 = Sr("Mask2", null);
        theme.border2 = Sr("Border2", null);

        // Digit sprites 0 to 9 sit at indices 0 to 9, and the plus sprite sits at index 10.
        var numbers = new NumberSpriteSource { sprites = Enumerable.Range(0, 10).Select(d => Spr("digit" + d)).Append(Spr("digitPlus")).ToArray() };
        var block = Obj("Block", null, typeof(BlockCtrl), typeof(NumberCtrl));
        // The block's two sprite renderers are children of the template, so every pooled copy of
        // it carries both.
        block.GetComponent<BlockCtrl>().spriteRendererAbove = Sr("Above", block.transform);
        block.GetComponent<BlockCtrl>().spriteRendererBelow = Sr("Below", block.transform);
        block.GetComponent<NumberCtrl>().source = numbers;
        var placeholder = Obj("BlockPlaceholder", null, typeof(PlaceholderCtrl));
        placeholder.GetComponent<PlaceholderCtrl>().bg = Sr("Bg", placeholder.transform);
        var hand = Obj("TutorialHand", null, typeof(HandTapAnimCtrl));
        var handCtrl = hand.GetComponent<HandTapAnimCtrl>();
        handCtrl.hand = Sr("Hand", hand.transform);
        handCtrl.handTap = Sr("HandTap", hand.transform);
        handCtrl.circle = Sr("Circle", hand.transform);
        // Templates are built for four pooled types, starting with 8 digits, 4 blocks, 2
        // placeholders and 1 hand.
        Obj("PoolCtrl", null, typeof(PoolCtrl)).GetComponent<PoolCtrl>().poolDataArray = new[]
        {
            Pool(EntityType.Digit, Obj("Digit", null, typeof(SpriteRenderer)), 8),
            Pool(EntityType.Block, block, 4),
            Pool(EntityType.BlockPlaceholder, placeholder, 2),
            Pool(EntityType.TutorialHand, hand, 1)
        };

        var battle = Obj("Battle", null, typeof(BattleCtrl), typeof(GameCtrl)).GetComponent<BattleCtrl>();
        // Unity's UI delivers pointer clicks, such as those ZoomButtonCtrl handles, through an
        // EventSystem in the scene.
        Obj("EventSystem", null, typeof(EventSystem));
        var canvas = UI("Canvas", null, typeof(MenuCtrl)).transform;
        var menus = canvas.GetComponent<MenuCtrl>();
        // MenuBattle is built first, but its Pause button reads menus.menuPause only when clicked,
        // so the pause menu assigned a few lines later is found.
        menus.menuBattle = MenuBattle(canvas, menus);
        menus.menuCongrats = MenuCongrats(canvas);
        menus.menuContinue = MenuContinue(canvas);
        menus.menuGameOver = MenuGameOver(canvas, battle);
        menus.menuPause = MenuPause(canvas);
        menus.menuRate = MenuRate(canvas);
        menus.menuTheme = MenuTheme(canvas);
    }

    /// <summary>A menu object with its background and title, hidden until shown.</summary>
    static T Menu<T>(Transform canvas, string name, string title, params Type[] more) where T : MenuBaseCtrl
    {
        // T is added ahead of any extra types, so the menu component is always present. Every menu
        // built here starts inactive.
        var go = Hidden(UI(name, canvas, more.Prepend(typeof(T)).ToArray()));
        var menu = go.GetComponent<T>();
        menu.bgToChangeColor = Img("Bg", go.transform);
        // An empty array rather than null means colour code can loop over it without a check.
        menu.imagesToChangeColor = new Image[0];
        menu.textsToChangeColor = new[] { Txt("Title", go.transform, title) };
        return menu;
    }

    static MenuBattleCtrl MenuBattle(Transform canvas, MenuCtrl menus)
    {
        // Unlike the menus built through Menu, MenuBattle is not hidden, so it is the only menu
        // shown when Battle loads.
        var go = UI("MenuBattle", canvas, typeof(MenuBattleCtrl));
        var menu = go.GetComponent<MenuBattleCtrl>();
        // The Pause button's Image and the score text are the parts this menu recolours.
        menu.imagesToChangeColor = new[] { Btn("Pause", go.transform, () => menus.menuPause.Show()).GetComponent<Image>() };
        menu.textsToChangeColor = new[] { Txt("Score", go.transform, "0") };
        menu.crownImg = Img("Crown", go.transform);
        return menu;
    }

    static void SoundButton(Transform parent, UnityAction onClick, out Image on, out Image off)
    {
        var sound = Btn("Sound", parent, onClick).transform;
        on = Img("SoundOn", sound);
        off = Img("SoundOff", sound);
    }

    static MenuPauseCtrl MenuPause(Transform canvas)
    {
        var m = Menu<MenuPauseCtrl>(canvas, "MenuPause", "Pause");
        var t = m.transform;
        // The SoundOn and SoundOff images are children of the Sound button and go straight into
        // the menu's fields through the out parameters.
        SoundButton(t, m.OnTouchBtnSound, out m.soundOnImg, out m.soundOffImg);
        Btn("Rate", t, m.OnTouchBtnRate);
        Btn("Theme", t, m.OnTouchBtnTheme);
        Btn("Leaderboard", t, m.OnShowLeaderBoard);
        m.noAdsBtn = Btn("NoAds", t, m.OnTouchBtnNoAds);
        Btn("Close", t, m.Hide);
        return m;
    }

    static MenuThemeCtrl MenuTheme(Transform canvas)
    {
        var m = Menu<MenuThemeCtrl>(canvas, "MenuTheme", "Themes");
        var t = m.transform;
        // The theme cell is built without a parent and turned into the PrefabMenuItemTheme
        // template. Its own Image doubles as borderImg, which the selected and unselected sprites
        // below are for.
        var cell = UI("MenuItemTheme", null, typeof(Image), typeof(MenuItemThemeCtrl), typeof(ZoomButtonCtrl));
        var item = cell.GetComponent<MenuItemThemeCtrl>();
        item.borderImg = cell.GetComponent<Image>();
        item.innerImg = Img("Inner", cell.transform);
        item.coinContainer = UI("Price", cell.transform);
        item.coinTxt = Txt("Coins", item.coinContainer.transform);
        item.commingSoon = Txt("ComingSoon", cell.transform, "Coming soon").gameObject;
        item.selectedBorderImg = Spr("borderSelected");
        item.unselectedBorderImg = Spr("border");
        m.PrefabMenuItemTheme = Host.Prefab(cell);
        m.coinTxt = Txt("Coins", t);
        m.themeFrame = UI("Frame", t).transform;
        m.waitPanel = Hidden(Txt("Wait", t, "Please wait").gameObject);
        for (int i = 1; i <= 3; i++)
        {
            // A for loop shares one variable across all iterations, so each lambda needs its own
            // copy; without it, every button would call OnClickPackage(4).
            int package = i;
            Btn("Package" + i, t, () => m.OnClickPackage(package));
        }
        Btn("Close", t, m.OnClickClose);
        return m;
    }

    static MenuGameOverCtrl MenuGameOver(Transform canvas, BattleCtrl battle)
    {
        var m = Menu<MenuGameOverCtrl>(canvas, "MenuGameOver", "Game Over");
        var t = m.transform;
        m.container = UI("Container", t);
        var c = m.container.transform;
        m.crownImg = Img("Crown", c);
        m.scoreTxt = Txt("Score", c);
        m.recordTxt = Txt("Record", c);
        m.coinTxt = Txt("Coins", c);
        m.rewardBtnContainer = UI("RewardContainer", c);
        m.rewardBtn = Btn("Reward", m.rewardBtnContainer.transform, m.OnTouchBtnReward);
        m.rewardCoinTxt = Txt("RewardCoins", m.rewardBtn.transform);
        // The Loading video text starts hidden beside the reward button inside the same container.
        m.waitting = Hidden(Txt("Waiting", m.rewardBtnContainer.transform, "Loading video").gameObject);
        m.btnsContainer = UI("Buttons", c).GetComponent<RectTransform>();
        var b = m.btnsContainer.transform;
        Btn("Restart", b, battle.OnClickRestart);
        SoundButton(b, m.OnTouchBtnSound, out m.soundOnImg, out m.soundOffImg);
        Btn("Rate", b, m.OnTouchBtnRate);
        m.themeImage = Img("ThemeImage", Btn("Theme", b, m.OnTouchBtnTheme).transform).gameObject;
        m.noAdsBtn = Btn("NoAds", b, m.OnTouchBtnNoAds);
        m.animCoinTarget = UI("CoinTarget", c).transform;
        // This sets the world position, not the anchored one, so "screen" prints it relative to
        // the parent.
        m.animCoinTarget.position = new Vector3(0, 300, 0);
        m.animCoins = Hidden(UI("AnimCoins", t)).transform;
        // Four coin images sit under a hidden AnimCoins object.
        for (int i = 0; i < 4; i++)
        {
            Img("Coin", m.animCoins);
        }
        m.cover = Img("Cover", t);
        m.waitPanel = Hidden(Txt("Wait", t, "Please wait").gameObject);
        return m;
    }

    static MenuContinueCtrl MenuContinue(Transform canvas)
    {
        var m = Menu<MenuContinueCtrl>(canvas, "MenuContinue", "Continue?");
        var t = m.transform;
        // bg is the same object as the background that Menu created, not a second image.
        m.bg = m.bgToChangeColor.gameObject;
        m.filledTimerImage = Img("Fill", UI("Timer", t).transform);
        m.withAdsBtn = Btn("WatchAd", t, m.OnTouchBtn_WatchAds);
        m.freeAdsBtn = Btn("Free", t, m.OnTouchBtn_YesContinue);
        m.waitingPanel = Txt("Waiting", t, "Loading video").gameObject;
        m.noAdsToShow = Txt("NoAds", t, "No video available").gameObject;
        m.closeBtn = Btn("Close", t, m.OnTouchBtn_Close);
        return m;
    }

    static MenuCongratsCtrl MenuCongrats(Transform canvas)
    {
        // CanvasGroup is added as an extra type so the menu's alpha can be faded; "screen" shows
        // that alpha while it is below 1.
        var m = Menu<MenuCongratsCtrl>(canvas, "MenuCongrats", "Congratulations", typeof(CanvasGroup));
        m.canvasGroup = m.GetComponent<CanvasGroup>();
        m.popup = UI("Popup", m.transform);
        m.congratsTxt = Txt("Congrats", m.popup.transform);
        m.speedUpTxt = Txt("SpeedUp", m.popup.transform, "Speed up!");
        Btn("OK", m.popup.transform, m.OnClickOK);
        m.loading = Txt("Loading", m.transform, "Loading").gameObject;
        return m;
    }

    static MenuRateCtrl MenuRate(Transform canvas)
    {
        var m = Menu<MenuRateCtrl>(canvas, "MenuRate", "Rate us");
        Btn("Rate", m.transform, m.OnClickRate);
        Btn("Later", m.transform, m.OnClickLater);
        // Of the three buttons, only Never is kept in a field on the menu.
        m.neverRateBtn = Btn("Never", m.transform, m.OnClickNever);
        return m;
    }
}
