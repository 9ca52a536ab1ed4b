/*
 * Holds references to the menu panels and sets itself as the static Instance in Awake. In Start it
 * leaves only the battle menu active and hides the congrats, continue, game-over, pause, rate and
 * theme menus.
 */
using UnityEngine;

public class MenuCtrl : MonoBehaviour 
{
	public static MenuCtrl Instance { get; private set; }
	public MenuBattleCtrl menuBattle;
	public MenuCongratsCtrl menuCongrats;
	public MenuContinueCtrl menuContinue;
	public MenuGameOverCtrl menuGameOver;
	public MenuPauseCtrl menuPause;
	public MenuRateCtrl menuRate;
	public MenuThemeCtrl menuTheme;

	private void Awake()
	{
		Instance = this;
	}

	void Start () 
	{
		menuBattle.gameObject.SetActive(true);
		menuCongrats.gameObject.SetActive(false);
		menuContinue.gameObject.SetActive(false);
		menuGameOver.gameObject.SetActive(false);
		menuPause.gameObject.SetActive(false);
		menuRate.gameObject.SetActive(false);
		menuTheme.gameObject.SetActive(false);
	}
}
