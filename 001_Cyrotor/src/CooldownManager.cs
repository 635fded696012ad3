using System.Collections;
using System.Collections.Generic;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// The cooldown management service of the game: an entity's cooldown starts at the game's turn
/// and runs for its duration, in turns; a cooldown that has run out is no more.
/// </summary>
public class CooldownManager : GameAncillary, IService, ICooldownManagementService
{
	private readonly Dictionary<GameEntityGUID, Cooldown> cooldowns = new Dictionary<GameEntityGUID, Cooldown>();

	private Game game;

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		this.game = (Game)Services.GetService<IGameService>().Game;
		serviceContainer.AddService<ICooldownManagementService>(this);
	}

	public void AddCooldown(GameEntityGUID gameEntityGUID, float duration)
	{
		this.cooldowns[gameEntityGUID] = new Cooldown
		{
			Duration = duration,
			GameEntityGUID = gameEntityGUID,
			TurnWhenStarted = this.game.Turn
		};
	}

	public void RemoveCooldown(GameEntityGUID gameEntityGUID)
	{
		this.cooldowns.Remove(gameEntityGUID);
	}

	public bool TryGetCooldown(GameEntityGUID gameEntityGUID, out Cooldown cooldown)
	{
		if (this.cooldowns.TryGetValue(gameEntityGUID, out cooldown) && (float)(cooldown.TurnWhenStarted) + cooldown.Duration <= (float)this.game.Turn)
		{
			this.cooldowns.Remove(gameEntityGUID);
		}
		return this.cooldowns.ContainsKey(gameEntityGUID);
	}
}
