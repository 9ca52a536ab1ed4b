/*
 * Tints the background with the current theme's placeholder color whenever enabled.
 */
using UnityEngine;

public class PlaceholderCtrl : MonoBehaviour {
    
    public SpriteRenderer bg;

    void OnEnable() {
        bg.color = ThemeCtrl.Instance.CurTheme.placeholderColor;
    }
}
