using System.Collections;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// The game service of the scene: it gives the game that is running, if any.
/// </summary>
public class GameManager : Manager, IService, IGameService
{
	public static readonly GamePreferences Preferences = new GamePreferences();

	public IGame Game { get; set; }

	public override IEnumerator BindServices()
	{
		yield return base.BindServices();
		Services.AddService<IGameService>(this);
	}
}
