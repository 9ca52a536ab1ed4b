/*
 * Adds the crown image to the shared theme coloring, using the theme's crown color.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuBattleCtrl : MenuBaseCtrl
{
	public Image crownImg;

	public override void ApplyCurThemeAdditionalWork()
	{
		crownImg.color = ThemeCtrl.Instance.CurTheme.crownColor;
	}
}
