/*
 * Base class for menus that follow the theme. ApplyCurTheme paints the optional background in the
 * theme's background color and each listed image and text in its number color. It then calls
 * ApplyCurThemeAdditionalWork, a hook that subclasses override to color extra elements.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class MenuBaseCtrl : MonoBehaviour 
{
	public Image bgToChangeColor;
	public Image[] imagesToChangeColor;
	public Text[] textsToChangeColor;

	public void ApplyCurTheme()
	{
		if(bgToChangeColor != null)
		{
			bgToChangeColor.color = ThemeCtrl.Instance.CurTheme.bgColor;
		}

		for(int i = 0; i < imagesToChangeColor.Length; i++)
		{
			imagesToChangeColor[i].color = ThemeCtrl.Instance.CurTheme.numberColor;
		}
		
		for(int i = 0; i < textsToChangeColor.Length; i++)
		{
			textsToChangeColor[i].color = ThemeCtrl.Instance.CurTheme.numberColor;
		}
		
		ApplyCurThemeAdditionalWork();
	}
	
	public virtual void ApplyCurThemeAdditionalWork()
	{
	}
}
