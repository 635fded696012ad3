/*
 * Names ten game screens, from Empire (0) through Espionage to Menu (9).
 */
using Cyrotor.Unity;

public enum GameScreenType
{
	Empire,
	CityList,
	Research,
	Academy,
	Quest,
	Military,
	Diplomacy,
	Marketplace,
	Espionage,
	Menu
}
