/*
 * Holds the available themes and applies the selected one to the scene: camera background, two
 * mask and border renderers, each menu, then OnThemeChanged subscribers. The current index is
 * saved through Setting on every change and restored in Start. Awake publishes the Instance
 * singleton, so other objects can query the current theme's block sprites and offset.
 */
using UnityEngine;

public class ThemeCtrl : MonoBehaviour {
    public Theme[] themes;

    public Sprite blockSprite0;
    public Sprite blockSprite1;
    public Sprite blockSprite2;

    public Camera camera;
    public SpriteRenderer mask1;
    public SpriteRenderer border1;
    public SpriteRenderer mask2;
    public SpriteRenderer border2;

    private int curThemeId;

    public Theme CurTheme {
        // The stored id is used directly as an index into themes, so it must lie within 0 to
        // themes.Length - 1.
        get { return themes[curThemeId]; }
    }

    public delegate void ThemeChangeAction();
    public event ThemeChangeAction OnThemeChanged;

    public static ThemeCtrl Instance { get; private set; }
    
    void Awake() {
        ThemeCtrl.Instance = this;
    }

	// Use this for initialization
	void Start () {
        SetTheme(Setting.GetThemeId());
    }

    public float GetLocalYOfBlockSpriteAboveOfCurTheme() {
        // Shadow-style blocks lift the top sprite by 0.055 local units; outline blocks keep it at
        // 0.
        if (CurTheme.blockStyle == BlockStyle.Shadow) {
            return 0.055f;
        } else {
            return 0f;
        }
    }

    public Sprite GetBlockSpriteAboveOfCurTheme() {
        if (CurTheme.blockStyle == BlockStyle.Outline) {
            return blockSprite0;
        } else {
            return blockSprite1;
        }
    }

    public Sprite GetBlockSpriteBelowOfCurTheme() {
        return blockSprite2;
    }

    public void SetTheme(int themeId) {
        curThemeId = themeId;
        Setting.SetThemeId(curThemeId);
        camera.backgroundColor = CurTheme.bgColor;
        mask1.color = CurTheme.maskColor;
        border1.color = CurTheme.borderColor;
        mask2.color = CurTheme.maskColor;
        border2.color = CurTheme.borderColor;
        // Menus are updated before the event fires.
        MenuCtrl.Instance.menuTheme.ApplyCurTheme();
        MenuCtrl.Instance.menuBattle.ApplyCurTheme();
        MenuCtrl.Instance.menuCongrats.ApplyCurTheme();
        MenuCtrl.Instance.menuContinue.ApplyCurTheme();
        MenuCtrl.Instance.menuGameOver.ApplyCurTheme();
        MenuCtrl.Instance.menuPause.ApplyCurTheme();
        MenuCtrl.Instance.menuRate.ApplyCurTheme();
        if (OnThemeChanged != null) {
            OnThemeChanged();
        }
    }
}
