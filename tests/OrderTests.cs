/*
 * Every test sends its orders through Post, which hands the order to the empire's player client
 * and runs the game until the order's ticket is raised, then returns the ticket's result.
 * Processed, PreprocessHasFailed and NoHandler tell apart an order carried out, one its department
 * turned down and one no department takes. The tests then check the effects on departments,
 * armies, the market, the encounter repository and the treasury. All tests share one scene
 * fixture, so state they leave behind carries over to the next test.
 */
namespace Tests
{
    using System;
    using System.Linq;

    using Cyrotor.Unity.Event;
    using Cyrotor.Unity.Framework;
    using Cyrotor.Unity.Game.Orders;

    using Xunit;

    /// <summary>
    /// xUnit runs tests of one collection one at a time, so these tests and the other "Scene"
    /// classes never touch the fixture's game at once.
    /// </summary>
    [Collection("Scene")]
    public class OrderTests
    {
        private readonly SceneFixture scene;

        public OrderTests(SceneFixture scene)
        {
            this.scene = scene;
        }

        private global::Game Game
        {
            get
            {
                return this.scene.GameClient.Game;
            }
        }

        [Fact]
        public void AnOrderReachesItsDepartmentOnTheServerAndTheClientOrComesBackRefused()
        {
            Empire empire = this.Game.Empires[0];
            DepartmentOfDefense defense = empire.GetAgency<DepartmentOfDefense>();
            Army army = defense.Armies[0];
            ArmyObjectiveUpdatedEventArgs heard = null;
            // The handler keeps the last event args raised; heard stays null if the department
            // raises none.
            EventHandler<ArmyObjectiveUpdatedEventArgs> handler = (sender, e) => heard = e;
            QuestArmyObjective objective = new QuestArmyObjective { QuestName = "QuestHoldTheFord" };

            // Subscribed only around the one Post, so an objective update from elsewhere cannot
            // fill heard, and the shared department does not keep the handler afterwards.
            defense.ArmyObjectiveUpdated += handler;
            Assert.Equal(PostOrderResponse.Processed, this.Post(empire, new OrderUpdateArmyObjective(0, army.GUID, objective)));
            defense.ArmyObjectiveUpdated -= handler;

            // The client's department heard the order as it came back from the server, unpacked.
            Assert.Equal(army.GUID, heard.ArmyGUID);
            // A different instance arriving with the same quest name shows the objective was
            // carried through the order, not handed over by reference.
            Assert.NotSame(objective, heard.Objective);
            Assert.Equal("QuestHoldTheFord", heard.Objective.ToString());

            // The server's department refuses an objective for another empire's army; no
            // department takes an order to colonize.
            Army foreignArmy = this.Game.Empires[1].GetAgency<DepartmentOfDefense>().Armies[0];
            Assert.Equal(PostOrderResponse.PreprocessHasFailed, this.Post(empire, new OrderUpdateArmyObjective(0, foreignArmy.GUID, objective)));
            // A path of just the army's own position is enough, because the order is refused
            // before any move is tried.
            Assert.Equal(PostOrderResponse.NoHandler, this.Post(empire, new OrderGoToAndColonize(0, army.GUID, "ArmyActionColonize", new WorldPath(new[] { army.WorldPosition }))));
        }

        [Fact]
        public void AnArmyGoesAlongItsPathOverTurnsAndStopsThere()
        {
            Empire empire = this.Game.Empires[0];
            Army army = empire.GetAgency<DepartmentOfDefense>().Armies[0];
            IWorldPositionningService worldPositionning = this.Game.Services.GetService<IWorldPositionningService>();
            // Teleported to a fixed tile so the trip is known: (0,5) to (0,8) is three tiles.
            army.SetWorldPositionAndTeleport(new WorldPosition(0, 5));
            WorldPosition destination = new WorldPosition(0, 8);

            Assert.Equal(PostOrderResponse.Processed, this.Post(empire, new OrderGoTo(0, army.GUID, destination)));

            // Two movement points a turn: two tiles now, the third at the next turn.
            Assert.Equal(1, worldPositionning.GetDistance(army.WorldPosition, destination));
            Assert.Equal(0f, army.GetPropertyValue(SimulationProperties.Movement));
            this.scene.PlayTurn();
            Assert.Equal(destination, army.WorldPosition);
            // The new turn gives two points again; the last tile costs one of them, so one is
            // left.
            Assert.Equal(1f, army.GetPropertyValue(SimulationProperties.Movement));
            // An empty list shows the go-to instruction has finished, not that it is waiting for
            // another turn.
            Assert.Empty(empire.GetAgency<DepartmentOfTransportation>().ArmiesWithPendingGoToInstructions);
        }

        [Fact]
        public void AnAttackOnAnAdjacentArmyOpensAnEncounterThatTheRepositoryHoldsUntilItEnds()
        {
            Empire empire = this.Game.Empires[0];
            // The two armies stand on neighbouring tiles, (5,1) and (5,2), of different empires.
            Army attacker = this.scene.CreateArmy(empire, 1, new WorldPosition(5, 1));
            Army defender = this.scene.CreateArmy(this.Game.Empires[1], 1, new WorldPosition(5, 2));
            IEncounterRepositoryService encounters = this.Game.Services.GetService<IEncounterRepositoryService>();
            IEventService eventService = Services.GetService<IEventService>();
            bool held = false;
            int ended = 0;
            EventHandler<EventRaiseEventArgs> handler = (sender, e) =>
            {
                EventEncounterBegun begun = e.RaisedEvent as EventEncounterBegun;
                if (begun != null)
                {
                    Encounter encounter = begun.EventArgs.Encounter;
                    // Checked inside the handler while the encounter is open, because by the time
                    // the run below stops, the repository has let the encounter go.
                    held = encounters.Contains(encounter.GUID) && attacker.Encounter == encounter && defender.Encounter == encounter;
                }

                // Counts every end event; with two empires in the encounter the run below waits
                // for two.
                ended += (e.RaisedEvent is EventEncounterEnded) ? 1 : 0;
            };

            eventService.EventRaise += handler;
            Assert.Equal(PostOrderResponse.Processed, this.Post(empire, new OrderAttack(0, attacker.GUID, defender.GUID)));
            // The handler runs during this run, so held and ended are set by the time it returns.
            this.scene.RunGame(() => ended == 2);
            eventService.EventRaise -= handler;

            // Each empire heard the encounter end; the repository let it go and the armies left it.
            Assert.True(held);
            Assert.Equal(0, encounters.Count);
            Assert.False(attacker.IsInEncounter || defender.IsInEncounter);

            // An army of the same empire may not be attacked.
            Army friend = this.scene.CreateArmy(empire, 1, new WorldPosition(5, 0));
            Assert.Equal(PostOrderResponse.PreprocessHasFailed, this.Post(empire, new OrderAttack(0, attacker.GUID, friend.GUID)));
        }

        [Fact]
        public void APillageStartsWearsDownItsTargetOverTurnsAndGivesItsReward()
        {
            // The AI empire pillages the scene city's region, which belongs to the player's
            // empire.
            Empire empire = this.Game.Empires[1];
            DepartmentOfDefense defense = empire.GetAgency<DepartmentOfDefense>();
            Army army = defense.Armies[0];
            // Single() needs the region to hold exactly one point of interest.
            PointOfInterest pointOfInterest = this.scene.City.Region.PointOfInterests.Single();
            army.SetWorldPositionAndTeleport(new WorldPosition(0, 1));

            // An empire may not pillage its own region.
            Army owner = this.Game.Empires[0].GetAgency<DepartmentOfDefense>().Armies[0];
            Assert.Equal(PostOrderResponse.PreprocessHasFailed, this.Post(this.Game.Empires[0], new OrderTogglePillage(0, owner.GUID, true, pointOfInterest.GUID)));

            float money = empire.GetPropertyBaseValue(DepartmentOfTheTreasury.Resources.EmpireMoney);
            Assert.Equal(PostOrderResponse.Processed, this.Post(empire, new OrderTogglePillage(1, army.GUID, true, pointOfInterest.GUID)));
            Assert.Equal(army.GUID, pointOfInterest.ArmyPillaging);

            // A defense of 6 against a power of 2: three turns.
            for (int turns = 3; turns > 0; turns--)
            {
                Assert.Equal(turns, defense.GetRemainingTurnToPillage(army));
                this.scene.PlayTurn();
            }

            // After the third turn the pillage is over: the army stops, the point of interest
            // holds no valid army GUID and carries the pillaged tag.
            Assert.False(army.IsPillaging);
            Assert.False(pointOfInterest.ArmyPillaging.IsValid);
            Assert.True(pointOfInterest.SimulationObject.Tags.Contains(DepartmentOfDefense.PillageStatusDescriptor));

            // The reward: five money for each point of the army's pillage power.
            Assert.Equal(money + 10f, empire.GetPropertyBaseValue(DepartmentOfTheTreasury.Resources.EmpireMoney));
        }

        [Fact]
        public void AnEditedDesignOutdatesItsUnitsWhoseRetrofitIsPricedAndRefusedAbroadOrUnpaid()
        {
            Empire empire = this.Game.Empires[0];
            DepartmentOfDefense defense = empire.GetAgency<DepartmentOfDefense>();
            Unit unit = this.scene.City.StandardUnits[0];
            UnitDesign design = unit.UnitDesign;
            // Editing a clone leaves the design the unit still uses unchanged, so it can be
            // outdated once the edit is accepted.
            UnitDesign edited = (UnitDesign)design.Clone();
            edited.UnitEquipmentSet.Slots[0].ItemName = "Spear";

            Assert.Equal(PostOrderResponse.Processed, this.Post(empire, new OrderEditUnitDesign(0, edited)));

            // Single() on the model shows the new revision is the only available design for it,
            // with the old one no longer offered.
            UnitDesign revision = defense.GetAvailableUnitDesignsAsEnumerable().Single(match => match.Model == design.Model);
            Assert.Equal(design.ModelRevision + 1, revision.ModelRevision);
            Assert.Equal("Spear", (string)revision.UnitEquipmentSet.Slots[0].ItemName);
            Assert.True(defense.CheckWhetherUnitDesignIsOutdated(design));

            // The new item costs 10 money; a unit in its own region may be retrofitted, not abroad.
            ConstructionCost[] costs = defense.GetRetrofitCosts(new[] { unit });
            Assert.Equal(10f, costs.Single().Value);
            Assert.Equal(DepartmentOfDefense.CheckRetrofitPrerequisitesResult.Ok, defense.CheckRetrofitPrerequisites(unit, costs));
            Army army = defense.Armies[0];
            // (4,1) lies in a region the empire does not own, which is what the refused retrofit
            // below checks.
            army.SetWorldPositionAndTeleport(new WorldPosition(4, 1));
            Assert.Equal(DepartmentOfDefense.CheckRetrofitPrerequisitesResult.RegionDoesntBelongToUs, defense.CheckRetrofitPrerequisites(army.StandardUnits[0], defense.GetRetrofitCosts(army.StandardUnits.ToArray())));

            float money = empire.GetPropertyBaseValue(DepartmentOfTheTreasury.Resources.EmpireMoney);
            empire.SetPropertyBaseValue(DepartmentOfTheTreasury.Resources.EmpireMoney, 0f);
            // The treasury is refreshed after each base money change so CanAfford reads the
            // changed amount; the money is restored afterwards because later tests share this
            // empire.
            empire.Refresh(false);
            Assert.False(empire.GetAgency<DepartmentOfTheTreasury>().CanAfford(costs[0].Value, costs[0].ResourceName));
            empire.SetPropertyBaseValue(DepartmentOfTheTreasury.Resources.EmpireMoney, money);
            empire.Refresh(false);
        }

        [Fact]
        public void AUnitBoughtAtTheMarketGoesToTheBuyerWhoPaysTheTaxedPrice()
        {
            Empire empire = this.Game.Empires[0];
            ITradeManagementService market = this.Game.Services.GetService<ITradeManagementService>();
            // Single() needs the market to offer exactly one unit at this point.
            TradableUnit tradableUnit = market.TradableUnits.Single();
            Unit unit;
            Assert.True(market.TryRetrieveUnit(tradableUnit.GameEntityGUID, out unit));
            float money = empire.GetPropertyBaseValue(DepartmentOfTheTreasury.Resources.EmpireMoney);

            Assert.Equal(PostOrderResponse.Processed, this.Post(empire, new OrderBuyoutTradableUnit(0, unit.GUID)));

            // A design worth 20, twice that in its category, and 10 % of sales taxes.
            Assert.Equal(money - 44f, empire.GetPropertyBaseValue(DepartmentOfTheTreasury.Resources.EmpireMoney), 3);
            Assert.Contains(unit, this.scene.City.StandardUnits);
            Assert.True(this.Game.Services.GetService<IGameEntityRepositoryService>().Contains(unit.GUID));
            Assert.Contains(unit.UnitDesign, empire.GetAgency<DepartmentOfDefense>().UnitDesignDatabase.GetRegisteredUnitDesignsAsEnumerable());
            Assert.Empty(market.TradableUnits);
            // Once bought, the unit is no longer on sale, so a second buyout of it is refused.
            Assert.Equal(PostOrderResponse.PreprocessHasFailed, this.Post(empire, new OrderBuyoutTradableUnit(0, unit.GUID)));
        }

        /// <summary>
        /// Posts an order as the empire's player does, and runs the game until its ticket comes back.
        /// </summary>
        private PostOrderResponse Post(Empire empire, Order order)
        {
            Ticket ticket;
            empire.PlayerControllers.Client.PostOrder(order, out ticket, null);
            // RunGame keeps stepping the game until the ticket is raised; only then does it hold
            // the server's answer.
            this.scene.RunGame(() => ticket.Raised);
            return ticket.Result;
        }
    }
}
