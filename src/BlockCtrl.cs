/*
 * Sets how one numbered block looks. SetNumber stores the value, passes its text to NumberCtrl,
 * and takes the two sprites, a color pair and the upper sprite's height from the current theme.
 * While the object is enabled, it listens for ThemeCtrl's theme change and repaints the same
 * number in the new theme. The two sorting-layer methods move both sprites and the number between
 * the bullet layer and the board layer.
 */
using UnityEngine;

public class BlockCtrl : MonoBehaviour 
{
	public int curNumber { get; private set; }
	public bool isCoin;

	public SpriteRenderer spriteRendererAbove;
	public SpriteRenderer spriteRendererBelow;
	NumberCtrl numberCtrl;

	void Awake()
	{
		numberCtrl = GetComponent<NumberCtrl>();
	}
	
	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable keeps disabled blocks out of theme
		// repaints.
		ThemeCtrl.Instance.OnThemeChanged += Instance_OnThemeChanged;
	}
	
	void OnDisable()
	{
		ThemeCtrl.Instance.OnThemeChanged -= Instance_OnThemeChanged;
	}
	
	public void SetNumber(int num)
	{
		curNumber = num;
		numberCtrl.SetValue(num.ToString());

		Theme theme = ThemeCtrl.Instance.CurTheme;
		
		spriteRendererAbove.transform.localPosition = new Vector2(spriteRendererAbove.transform.localPosition.x, ThemeCtrl.Instance.GetLocalYOfBlockSpriteAboveOfCurTheme());
		
		// The color slot is log2 of the number minus one, capped at the palette's last entry. For
		// example, 2 gives slot 0 and 8 gives slot 2, and with an eight-entry palette 1024 would
		// give slot 9, which is capped to 7.
		int index = (int)Mathf.Log(num, 2) - 1;
		if(index > theme.blockColors.Length - 1)
		{
			index = theme.blockColors.Length - 1;
		}
		
		spriteRendererAbove.sprite = ThemeCtrl.Instance.GetBlockSpriteAboveOfCurTheme();
		spriteRendererAbove.color = theme.blockColors[index].blockColorAbove;
		
		spriteRendererBelow.sprite = ThemeCtrl.Instance.GetBlockSpriteBelowOfCurTheme();
		spriteRendererBelow.color = theme.blockColors[index].blockColorBelow;
	}
	
	public void SetSortingLayerBeforeShooting()
	{
		spriteRendererAbove.sortingLayerName = "BulletBlockBg";
		spriteRendererBelow.sortingLayerName = "BulletBlockBg";
		numberCtrl.SetSortingLayerBeforeShooting();
	}
	
	public void SetSortingLayerAfterShooting()
	{
		spriteRendererAbove.sortingLayerName = "BlockBg";
		spriteRendererBelow.sortingLayerName = "BlockBg";
		numberCtrl.SetSortingLayerAfterShooting();
	}
	
	/// <summary>
	/// Repeats the visual steps of SetNumber for the stored curNumber, so the block changes theme
	/// without changing its value; an edit to one path needs the same edit here.
	/// </summary>
	void Instance_OnThemeChanged()
	{
		numberCtrl.SetValue(curNumber.ToString());
		
		Theme theme = ThemeCtrl.Instance.CurTheme;
		
		spriteRendererAbove.transform.localPosition = new Vector2(spriteRendererAbove.transform.localPosition.x, ThemeCtrl.Instance.GetLocalYOfBlockSpriteAboveOfCurTheme());
		
		int index = (int)Mathf.Log(curNumber, 2) - 1;
		if(index > theme.blockColors.Length - 1)
		{
			index = theme.blockColors.Length - 1;
		}

		spriteRendererAbove.sprite = ThemeCtrl.Instance.GetBlockSpriteAboveOfCurTheme();
		spriteRendererAbove.color = theme.blockColors[index].blockColorAbove;
		
		spriteRendererBelow.sprite = ThemeCtrl.Instance.GetBlockSpriteBelowOfCurTheme();
		spriteRendererBelow.color = theme.blockColors[index].blockColorBelow;
	}
}
