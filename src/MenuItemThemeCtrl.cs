/*
 * One cell of the theme grid: after SetData assigns a theme, Show draws a coming-soon slot for
 * null, the shop image for an owned theme or a price tag otherwise, and picks the border sprite by
 * whether the theme is current.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuItemThemeCtrl : MonoBehaviour {
    public Image innerImg;
    public Image borderImg;
    public GameObject coinContainer;
    public Text coinTxt;
    public GameObject commingSoon;
    public Sprite selectedBorderImg, unselectedBorderImg;

    Theme theme;

    public void SetData(Theme t) {
        theme = t;
    }

    public Theme GetData() {
        return theme;
    }

    public void Show() {
        // A null theme returns early, so its border sprite is never changed.
        if (theme == null) {
            commingSoon.SetActive(true);
            innerImg.enabled = false;
            coinContainer.SetActive(false);
            return;
        }
        else {
            if (Setting.IsBoughtThemeId((int)theme.id)) {
                innerImg.sprite = theme.shopInnerImg;
                coinContainer.SetActive(false);
                commingSoon.SetActive(false);
            }
            else {
                coinTxt.text = theme.price.ToString();
                coinContainer.SetActive(true);
                commingSoon.SetActive(false);
            }
        }

        if (IsSelected()) {
            borderImg.sprite = selectedBorderImg;
        }
        else {
            borderImg.sprite = unselectedBorderImg;
        }
    }

    public bool IsSelected() {
        return Setting.GetThemeId() == (int)theme.id;
    }
}
