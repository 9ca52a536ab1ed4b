/*
 * Theme shop: Start builds a grid of twelve cells, with bought themes at their saved slots,
 * placeholders in the other theme slots and coming-soon cells filling the rest. Tapping a
 * placeholder buys a random unbought theme with coins and pins it to that slot; tapping an owned
 * theme selects it. Coins come from three purchasable packages credited when a purchase succeeds.
 * Show hides the banner, and OnClickClose restores it, refreshes the game-over coin text and
 * returns to the pause menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuThemeCtrl : MenuBaseCtrl {
    /// <summary>
    /// Total grid cells; cells beyond the theme count show coming soon.
    /// </summary>
    const int MaxThemeItemNum = 12;
	const int CoinPackage1 = 100;
	const int CoinPackage2 = 300;
	const int CoinPackage3 = 1000;

    public GameObject PrefabMenuItemTheme;
    public Text coinTxt;
    public Transform themeFrame;

    public GameObject waitPanel;

    MenuItemThemeCtrl selectedTheme;

    /// <summary>
    /// Escape acts like the close button.
    /// </summary>
    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            OnClickClose();
        }
    }

    void OnEnable() {
        EventCtrl.Instance.AddListener(EventDefine.PurchaseStart, OnEvent_PurchaseStart);
        EventCtrl.Instance.AddListener(EventDefine.PurchaseFinish, OnEvent_PurchaseFinish);
    }

    void OnDisable() {
        EventCtrl.Instance.RemoveListener(EventDefine.PurchaseStart, OnEvent_PurchaseStart);
        EventCtrl.Instance.RemoveListener(EventDefine.PurchaseFinish, OnEvent_PurchaseFinish);
    }

    void OnEvent_PurchaseStart(object sender, object data) {
    }

    void OnEvent_PurchaseFinish(object sender, object data) {
        Purchaser.PurchaseFinishEventData eData = (Purchaser.PurchaseFinishEventData)data;
        if (eData.success) {
            // Credits 100, 300 or 1000 coins by product; any other product adds nothing, but the
            // text still refreshes.
            if (eData.productId.Equals(PurchaseProducts.ID_PackageCoin1)) {
                Setting.SetCoin(Setting.GetCoin() + CoinPackage1);
            }
            else if (eData.productId.Equals("chappie.merge.block.2048.package2")) {
                Setting.SetCoin(Setting.GetCoin() + CoinPackage2);
            }
            else if (eData.productId.Equals("chappie.merge.block.2048.package3")) {
                Setting.SetCoin(Setting.GetCoin() + CoinPackage3);
            }

            UpdateCoinText();
        }
    }

    void UpdateCoinText() {
        coinTxt.text = Setting.GetCoin().ToString();
    }

    void Start() {
        
        // i counts cells from 1; the theme at list index i-1 gets pos i-1, its zero-based slot.
        int i = 1;
        foreach (Theme t in GetThemes()) {
            GameObject itemThemeGObj = Instantiate(PrefabMenuItemTheme, themeFrame);
            MenuItemThemeCtrl itemTheme = itemThemeGObj.GetComponent<MenuItemThemeCtrl>();
            itemTheme.SetData(t);
            itemTheme.Show();
            
            if (itemTheme.IsSelected()) {
                selectedTheme = itemTheme;
            }

            int pos = i - 1;
            UnityEngine.Events.UnityEvent clickEventObj = new UnityEngine.Events.UnityEvent();
            // pos and itemTheme are fresh locals each iteration, so each cell's listener keeps its
            // own slot and cell.
            clickEventObj.AddListener(delegate { OnClickChooseTheme(itemTheme, pos); } );
            itemThemeGObj.GetComponent<ZoomButtonCtrl>().onClick = clickEventObj;

            i++;
        }
        // With 8 themes, cells 9 to 12 become coming-soon cells; with 12 or more themes, none are
        // added.
        for (; i <= MaxThemeItemNum; i++) {
            GameObject itemThemeGObj = Instantiate(PrefabMenuItemTheme, themeFrame);
            MenuItemThemeCtrl itemTheme = itemThemeGObj.GetComponent<MenuItemThemeCtrl>();
            itemTheme.SetData(null);
            itemTheme.Show();
        }
    }

    List<Theme> GetThemes() {
        // Positions must be saved before they are read below.
        CheckAndSaveThemeOrderFromOldVer();
        
        List<Theme> _themes = new List<Theme>();
        
        // One slot per theme, null until filled.
        for (int i = 0; i < ThemeCtrl.Instance.themes.Length; i++) {
            _themes.Add(null);
        }

        for (int i = 0; i < ThemeCtrl.Instance.themes.Length; i++) {
            Theme t = ThemeCtrl.Instance.themes[i];
            int id = (int)t.id;
            if (Setting.IsBoughtThemeId(id)) {
                // A bought theme goes to the slot where it was bought.
                _themes[Setting.GetThemePos(id)] = t;
            }
        }

        for (int i = 0; i < _themes.Count; i++) {
            if (_themes[i] == null) {
                // Unfilled slots become placeholders that OnClickChooseTheme swaps for a random
                // unbought theme.
                _themes[i] = new Theme { id = ThemeId.Placeholder };
            }
        }

        return _themes;
    }

    void CheckAndSaveThemeOrderFromOldVer() {
        // This save must be done only once
        if (PlayerPrefs.GetInt(CacheKey.SavedThemeOrderFromOldVer, 0) <= 0) {
            for (int i = 0; i < ThemeCtrl.Instance.themes.Length; i++) {
                Theme t = ThemeCtrl.Instance.themes[i];
                int id = (int)t.id;
                if (Setting.IsBoughtThemeId(id)) {
                    Setting.SetThemePos(id, i);
                }
            }

            PlayerPrefs.SetInt(CacheKey.SavedThemeOrderFromOldVer, 1);
        }
    }

    Theme GetRandomUnboughtTheme() {
        List<Theme> themes = new List<Theme>();

        for (int i = 0; i < ThemeCtrl.Instance.themes.Length; i++) {
            Theme t = ThemeCtrl.Instance.themes[i];
            int id = (int)t.id;
            if (!Setting.IsBoughtThemeId(id)) {
                themes.Add(t);
            }
        }

        // Random.Range with ints excludes the upper bound, so every index in the list can be
        // picked.
        return themes[UnityEngine.Random.Range(0, themes.Count)];
    }

    public void Show() {
        AdCtrl.Instance.HideBanner();
        gameObject.SetActive(true);
        UpdateCoinText();
    }

    public void OnClickClose() {
        if (Setting.IsEnoughPlayToShowAds()) {
            AdCtrl.Instance.ShowBanner();
        }

        // Coins may have been bought here, so the game-over counter is refreshed before leaving.
        MenuCtrl.Instance.menuGameOver.UpdateCoin();
        gameObject.SetActive(false);
        MenuCtrl.Instance.menuPause.gameObject.SetActive(true);
    }

    public void OnClickChooseTheme(MenuItemThemeCtrl ctrl, int pos) {
        Theme t = ctrl.GetData();
        int id = (int)t.id;

        // Tapping the current theme does nothing.
        if (ctrl.IsSelected()) {
            return;
        }

        if (!Setting.IsBoughtThemeId(id)) {
            // The coin check uses the tapped cell's theme, before a placeholder is swapped for a
            // random theme below.
            if (Setting.GetCoin() < t.price) {
                return;
            }
        }

        if (t.id == ThemeId.Placeholder) {
            t = GetRandomUnboughtTheme();
            id = (int)t.id;
            // The cell now holds the real theme, so its later Show draws it instead of a
            // placeholder.
            ctrl.SetData(t);
        }

        
        if (!Setting.IsBoughtThemeId(id)) {
            Setting.SetCoin(Setting.GetCoin() - t.price);
            UpdateCoinText();
            Setting.SetBoughtThemeId(id, true);
            // Saving pos keeps the theme in the tapped cell when the grid is rebuilt.
            Setting.SetThemePos(id, pos);
        }

        ThemeCtrl.Instance.SetTheme(id);

        // The old cell is redrawn after SetTheme so its border matches the new current theme, then
        // the new cell is drawn.
        selectedTheme.Show();
        selectedTheme = ctrl;
        ctrl.Show();
    }

    public void OnClickPackage(int packageId) {
	
		// Values other than 1, 2 or 3 start no purchase.
		if (packageId == 1) {
            Purchaser.Instance.BuyProductID(PurchaseProducts.ID_PackageCoin1);
        }
        if (packageId == 2) {
            Purchaser.Instance.BuyProductID("chappie.merge.block.2048.package2");
        }
        if (packageId == 3) {
            Purchaser.Instance.BuyProductID("chappie.merge.block.2048.package3");
        }
	
    }
}
