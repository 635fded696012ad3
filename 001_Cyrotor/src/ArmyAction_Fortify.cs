/*
 * Lets a land army standing on a city tile of its own empire or a friendly empire buy and activate
 * a fortify booster for that city. CanExecute and Execute both find the city through
 * GetCityToFortify, which reads the district under the army. Execute builds its own failure list
 * and posts nothing if any flag was added there. The posted order carries the army's action-point
 * cost and cooldown duration so those can be charged with the booster.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Simulation;
using System.Collections.Generic;
using System.Xml.Serialization;

	public class ArmyAction_Fortify : ArmyActionWithCooldown, IArmyActionWithMovementEffect
	{
		public static readonly global::Cyrotor.StaticString NoCanDoWhileNotOnDistrictTypeExtension = new global::Cyrotor.StaticString("ArmyActionNotOnDistrictTypeExtension");

		[XmlAttribute]
		public int Duration
		{
			get;
			set;
		}

		[XmlElement]
		public bool ZeroMovement
		{
			get;
			set;
		}

		public ArmyAction_Fortify()
		{
		}

		public override bool CanExecute(Army army, ref List<global::Cyrotor.StaticString> failureFlags, params object[] parameters)
		{
			if (!base.CanExecute(army, ref failureFlags, parameters))
			{
				return false;
			}
			// Naval armies are rejected and reported with the hidden flag.
			if (army.IsNaval)
			{
				failureFlags.Add(global::ArmyAction.NoCanDoWhileHidden);
				return false;
			}
			if (army.Empire == null)
			{
				failureFlags.Add(global::ArmyAction.NoCanDoWhileHidden);
				return false;
			}
			// A null parameter array is accepted here, and only a non-empty one is rejected.
			if (parameters != null && parameters.Length > 0)
			{
				failureFlags.Add(global::ArmyAction.NoCanDoWhileHidden);
				return false;
			}
			if (army.IsInEncounter)
			{
				failureFlags.Add(global::ArmyAction.NoCanDoWhileLockedInBattle);
				return false;
			}
			// The cooldown is checked before the city lookup, so an army on cooldown reports only
			// the cooldown flag.
			if (!CheckCooldownPrerequisites(army))
			{
				failureFlags.Add(global::ArmyActionWithCooldown.NoCanDoWhileCooldownInProgress);
				return false;
			}
			global::City cityToFortify = GetCityToFortify(army, ref failureFlags);
			// The lookup returns null without any flag when the city belongs to an empire that is
			// neither its own nor a friend. In that case the result is false with nothing
			// reported.
			if (cityToFortify != null)
			{
				if (!CheckActionPointsPrerequisites(army))
				{
					failureFlags.Add(global::ArmyAction.NoCanDoWhileNotEnoughActionPointsLeft);
					return false;
				}
				return true;
			}
			return false;
		}

		public override void Execute(Army army, PlayerController playerController, out Ticket ticket, System.EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
		{
			ticket = null;
			List<global::Cyrotor.StaticString> failureFlags = new List<global::Cyrotor.StaticString>();
			global::City cityToFortify = GetCityToFortify(army, ref failureFlags);
			// The order is dropped when no city is found or the lookup raised any flag.
			if (cityToFortify == null || failureFlags.Count != 0)
			{
				return;
			}
			string boosterName = "BoosterFortify";
			global::BoosterDefinition boosterDefinition;
			IDatabase<global::BoosterDefinition> database = Databases.GetDatabase<global::BoosterDefinition>(false);
			// The order is built only when the booster database holds this definition; otherwise
			// the ticket stays null.
			if (database != null && database.TryGetValue((StaticString)boosterName, out boosterDefinition))
			{
				OrderBuyoutAndActivateBoosterThroughArmy.BoosterDeclaration item = new OrderBuyoutAndActivateBoosterThroughArmy.BoosterDeclaration(boosterName, 0);
				// The first index is the army's empire and the second is the city owner's, and the
				// two differ when a friend's city is fortified.
				OrderBuyoutAndActivateBoosterThroughArmy order = new OrderBuyoutAndActivateBoosterThroughArmy(army.Empire.Index, cityToFortify.Empire.Index, cityToFortify.GUID, new OrderBuyoutAndActivateBoosterThroughArmy.BoosterDeclaration[] { item });
				order.ArmyGUID = army.GUID;
				order.ArmyActionName = base.Name;
				order.NumberOfActionPointsToSpend = GetCostInActionPoints();
				order.ArmyActionCooldownDuration = ComputeCooldownDuration(army);
				Cyrotor.Diagnostics.Assert(!(playerController == null));
				playerController.PostOrder(order, out ticket, ticketRaisedEventHandler);
			}
		}

		private City GetCityToFortify(Army army, ref List<StaticString> failureFlags)
		{
			IGameService gameService = Services.GetService<global::Cyrotor.Unity.Game.IGameService>();
			// A missing game returns null without adding a flag.
			if (gameService == null || gameService.Game == null)
			{
				return null;
			}
			IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<global::IWorldPositionningService>();
			if (worldPositionningService == null)
			{
				failureFlags.Add(global::ArmyAction.NoCanDoWhileHidden);
				return null;
			}
			District district = worldPositionningService.GetDistrict(army.WorldPosition);
			if (district == null)
			{
				failureFlags.Add(NoCanDoWhileNotOnDistrictTypeExtension);
				return null;
			}
			// A district with no city or an ownerless city counts as a system error.
			if (district.City == null || district.City.Empire == null)
			{
				failureFlags.Add(global::ArmyAction.NoCanDoWhileSystemError);
				return null;
			}
			// A district that exists but is not a city tile gets the same flag as having no
			// district.
			if (!District.IsACityTile(district))
			{
				failureFlags.Add(NoCanDoWhileNotOnDistrictTypeExtension);
				return null;
			}
			// The city must be owned by the army's empire or by one its foreign affairs agency
			// calls a friend.
			if (district.City.Empire.Index != army.Empire.Index && !army.Empire.GetAgency<global::DepartmentOfForeignAffairs>().IsFriend(district.City.Empire))
			{
				return null;
			}
			return district.City;
		}

		private bool GetFortificationProperties(Army army, out float fortificationPower)
		{
			fortificationPower = 0f;
			// Units are searched only when the army itself has no FortificationPower property, and
			// the first unit that has one supplies the value.
			global::Cyrotor.Unity.Simulation.SimulationProperty property = army.SimulationObject.GetProperty(global::SimulationProperties.FortificationPower);
			if (property == null)
			{
				foreach (global::Unit unit in army.Units)
				{
					property = unit.SimulationObject.GetProperty(global::SimulationProperties.FortificationPower);
					if (property != null)
					{
						fortificationPower = property.Value;
						return true;
					}
				}
			}
			return false;
		}
	}
