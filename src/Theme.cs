/*
 * Defines theme ids, block drawing styles and a serializable theme record holding colors, a block
 * style, a shop image and per-block colors.
 */
using UnityEngine;

public enum ThemeId {
    Placeholder = -1,
    Default = 0,//很傻很天真的简约风格
    Theme1 = 1,
    Theme2 = 2,
    Theme3 = 3,
    Theme4 = 4,
    Theme5 = 5,
    Theme6 = 6,
    Theme7 = 7
}

public enum BlockStyle {
    Outline,
    Shadow
}

[System.Serializable]
public class Theme {
    public ThemeId id;
    /// <summary>
    /// Every theme costs 100; as a getter-only property it is fixed in code and not serialized.
    /// </summary>
    public int price { get { return 100; } }
    public Color bgColor;
    public Color maskColor;
    public Color borderColor;
    public Color numberColor;
    public Color placeholderColor;
    public Color crownColor;
    public Color continueColor;
    public BlockStyle blockStyle;

    public Sprite shopInnerImg;

    public BlockColor[] blockColors = new BlockColor[11];
}
