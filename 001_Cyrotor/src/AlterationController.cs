using System.Collections;
using System.Collections.Generic;
using Cyrotor;
using UnityEngine;

/// <summary>
/// Plays the visual alterations of a battle unit in the world: the effects that the alteration
/// events name, the chains of effects from unit to unit, and the projectiles it throws. An effect
/// or a projectile is the prefab of its name among the resources.
/// </summary>
public class AlterationController : MonoBehaviour
{
	/// <summary>
	/// The seconds for which an effect is kept.
	/// </summary>
	public const float FxLifeTime = 2f;

	private readonly List<BattleVisualEffectChain> battleVisualEffectChains = new List<BattleVisualEffectChain>();

	private readonly List<GameObject> projectiles = new List<GameObject>();

	public WorldBattleUnit WorldBattleUnit { get; set; }

	/// <summary>
	/// Takes an alteration event with its parameters (see <see cref="Alteration.Events"/>).
	/// </summary>
	public void NotifyEvent(StaticString eventName, params object[] parameters)
	{
		if (eventName == Alteration.Events.AlterationDefaultFx)
		{
			WorldPosition worldPosition = (parameters.Length > 1) ? (WorldPosition)parameters[1] : this.WorldBattleUnit.WorldPosition;
			Vector3 direction = (parameters.Length > 2) ? (Vector3)parameters[2] : base.transform.forward;
			GameObject fx = (GameObject)Object.Instantiate(Resources.Load((string)parameters[0]), this.WorldBattleUnit.GlobalPositionningService.Get3DPosition(worldPosition), Quaternion.LookRotation(direction));
			fx.SetActive(true);
			Object.Destroy(fx, AlterationController.FxLifeTime);
		}
		else if (eventName == Alteration.Events.AlterationChainFx)
		{
			this.battleVisualEffectChains.Add(new BattleVisualEffectChain((string)parameters[0], (string)parameters[1], (int)parameters[2], (float)parameters[3], this.WorldBattleUnit, this.WorldBattleUnit.WorldParameters, this.WorldBattleUnit.GlobalPositionningService));
		}
		else
		{
			Diagnostics.LogWarning("The alteration event '{0}' is unknown.", eventName);
		}
	}

	public void NotifyEvents(BattleVisualEffect.AlterationEvent[] alterationEvents)
	{
		foreach (BattleVisualEffect.AlterationEvent alterationEvent in alterationEvents ?? new BattleVisualEffect.AlterationEvent[0])
		{
			this.NotifyEvent(alterationEvent.EventName, alterationEvent.Params ?? new object[0]);
		}
	}

	/// <summary>
	/// Ends the unit's alterations: its chains stop, and its projectiles still in flight are
	/// destroyed where they are.
	/// </summary>
	public void Release()
	{
		foreach (GameObject projectile in this.projectiles)
		{
			Object.Destroy(projectile);
		}
		this.projectiles.Clear();
		this.battleVisualEffectChains.Clear();
	}

	/// <summary>
	/// Throws a projectile at another battle unit; once it arrives, the target takes the events.
	/// </summary>
	public void Throw(BattleActionData_Projectile projectileData, WorldBattleUnit target, BattleVisualEffect.AlterationEvent[] transitionEndAlterationEvents)
	{
		base.StartCoroutine(this.Fly(projectileData, target, transitionEndAlterationEvents));
	}

	/// <summary>
	/// The projectile goes from the unit to its target at its speed, a frame at a time, and is
	/// destroyed on arrival.
	/// </summary>
	private IEnumerator Fly(BattleActionData_Projectile projectileData, WorldBattleUnit target, BattleVisualEffect.AlterationEvent[] transitionEndAlterationEvents)
	{
		Vector3 start = base.transform.position;
		Vector3 end = target.transform.position;
		GameObject projectile = (GameObject)Object.Instantiate(Resources.Load(projectileData.Prefab), start, Quaternion.LookRotation(end - start));
		projectile.SetActive(true);
		this.projectiles.Add(projectile);
		float duration = Vector3.Distance(start, end) / Mathf.Max(projectileData.Speed, 0.01f);
		float time = 0f;
		do
		{
			yield return null;
			time += Time.deltaTime;
			projectile.transform.position = Vector3.Lerp(start, end, time / duration);
		}
		while (time < duration);
		this.projectiles.Remove(projectile);
		Object.Destroy(projectile);
		target.AlterationController.NotifyEvents(transitionEndAlterationEvents);
	}

	private void Update()
	{
		foreach (BattleVisualEffectChain battleVisualEffectChain in this.battleVisualEffectChains)
		{
			battleVisualEffectChain.Update();
		}
		this.battleVisualEffectChains.RemoveAll((BattleVisualEffectChain battleVisualEffectChain) => battleVisualEffectChain.IsFinished);
	}
}
