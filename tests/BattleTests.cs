/*
 * Runs battles in the shared scene and checks what they leave behind. Each test creates armies on
 * neighbouring tiles and builds an event handler that records what it needs into local variables.
 * It then calls Fight, which subscribes the handler, posts an attack order and runs the test's
 * body. The body runs the game until the handler has seen the encounter reach the point to check.
 * Post sends an order through the empire's client controller and runs the game until the order's
 * ticket is raised, so every assertion after it sees the order's outcome.
 */
namespace Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Cyrotor.Unity.Event;
    using Cyrotor;
    using Cyrotor.Unity.Framework;
    using Cyrotor.Unity.Game.Orders;

    using Xunit;

    /// <summary>
    /// Tests in the Scene collection share one SceneFixture and, under xUnit, don't run in
    /// parallel, so each test works on the same live game.
    /// </summary>
    [Collection("Scene")]
    public class BattleTests
    {
        private readonly SceneFixture scene;

        public BattleTests(SceneFixture scene)
        {
            this.scene = scene;
        }

        /// <summary>
        /// Read through the scene on each access rather than stored, so it follows whatever game
        /// the fixture's client currently holds.
        /// </summary>
        private global::Game Game
        {
            get
            {
                return this.scene.GameClient.Game;
            }
        }

        [Fact]
        public void AnArmyAttackingAWeakerOneWinsTheLosersUnitsAndArmyAreGoneAndTheDamageAddsUpToTheHealthLost()
        {
            // The attacker starts with two units and the defender with one, on the same column one
            // row apart; the later counts of 2 and 0 depend on these sizes.
            Army attacker = this.scene.CreateArmy(this.Game.Empires[0], 2, new WorldPosition(4, 3));
            Army defender = this.scene.CreateArmy(this.Game.Empires[1], 1, new WorldPosition(4, 4));
            // Kept in a local so the results and the entity repository can still be queried by it
            // once the defeated army is gone.
            Cyrotor.Unity.Game.GameEntityGUID defenderGUID = defender.GUID;
            // The attacker's units come first, so with two attackers and one defender, units[2] is
            // the defender's only unit, checked for removal below.
            Unit[] units = attacker.StandardUnits.Concat(defender.StandardUnits).ToArray();
            // Total health of all three units before the fight, against which the summed damage is
            // checked.
            float health = units.Sum(unit => unit.GetPropertyValue(SimulationProperties.Health));
            float damage = 0f;
            Dictionary<Cyrotor.Unity.Game.GameEntityGUID, EncounterResult> results = null;
            EventHandler<EventRaiseEventArgs> handler = (sender, e) =>
            {
                damage += (e.RaisedEvent is EventBattleDamageDone) ? ((EventBattleDamageDone)e.RaisedEvent).Damage : 0f;
                if (e.RaisedEvent is EventEncounterEnded)
                {
                    // Results are set only when the encounter ends, so a non-null dictionary is
                    // the condition that stops the game run below.
                    results = ((EventEncounterEnded)e.RaisedEvent).EventArgs.Encounter.Contenders.ToDictionary(contender => contender.GUID, contender => contender.EncounterResult);
                }
            };

            this.Fight(attacker, defenderGUID, handler, () => this.scene.RunGame(() => results != null));

            Assert.Equal(EncounterResult.Victory, results[attacker.GUID]);
            Assert.Equal(EncounterResult.Defeat, results[defenderGUID]);
            Assert.Equal(2, attacker.UnitsCount);
            Assert.Equal(0, defender.UnitsCount);
            IGameEntity gameEntity;
            Assert.False(this.Game.Services.GetService<IGameEntityRepositoryService>().TryGetValue(units[2].GUID, out gameEntity));
            Assert.False(this.Game.Services.GetService<IGameEntityRepositoryService>().TryGetValue(defenderGUID, out gameEntity));
            Assert.DoesNotContain(defender, this.Game.Empires[1].GetAgency<DepartmentOfDefense>().Armies);
            Assert.True(damage > 0f);
            // Health lost must equal the damage the events reported, within three decimal places.
            // For example, 300 before and 120 of damage must leave 180. The sum still reads the
            // removed defender's unit object.
            Assert.Equal(health - damage, units.Sum(unit => unit.GetPropertyValue(SimulationProperties.Health)), 3);
        }

        [Fact]
        public void AChosenBattleActionAppliesItsEffectsThenGoesOnCooldownAndCannotBeChosenAgainUntilThen()
        {
            Army attacker = this.scene.CreateArmy(this.Game.Empires[0], 1, new WorldPosition(3, 3));
            Army defender = this.scene.CreateArmy(this.Game.Empires[1], 1, new WorldPosition(3, 4));
            Encounter encounter = null;
            List<float> damages = new List<float>();
            EventHandler<EventRaiseEventArgs> handler = (sender, e) =>
            {
                // Once an encounter has begun it is kept; later events leave the captured value as
                // it is.
                encounter = (e.RaisedEvent is EventEncounterBegun) ? ((EventEncounterBegun)e.RaisedEvent).EventArgs.Encounter : encounter;
                EventBattleDamageDone damageDone = e.RaisedEvent as EventBattleDamageDone;
                // Only hits dealt by the attacker's single unit are recorded, so damages[0] and
                // damages.Last() are that unit's first and latest hits.
                if (damageDone != null && damageDone.Attacker.Unit == attacker.StandardUnits[0])
                {
                    damages.Add(damageDone.Damage);
                }
            };
            StaticString rally = "BattleActionUserRally";
            BattleAction.State state = BattleAction.State.None;

            this.Fight(attacker, defender.GUID, handler, () =>
            {
                // The orders below are posted only once the encounter exists and its battle is in
                // progress.
                this.scene.RunGame(() => encounter != null && encounter.EncounterState == EncounterState.BattleIsInProgress);
                Contender contender = encounter.Contenders.Single(match => match.GUID == attacker.GUID);

                // An empire chooses for its own contender only.
                Assert.Equal(PostOrderResponse.PreprocessHasFailed, this.Post(this.Game.Empires[0], new OrderSelectBattleAction(0, encounter.GUID, defender.GUID, rally)));
                // The same order naming the empire's own army is processed, unlike the one naming
                // the defender.
                Assert.Equal(PostOrderResponse.Processed, this.Post(this.Game.Empires[0], new OrderSelectBattleAction(0, encounter.GUID, attacker.GUID, rally)));
                // TryGetBattleActionUserState fills state, so the run stops only once the rally is
                // found and has entered its cooldown.
                this.scene.RunGame(() => contender.TryGetBattleActionUserState(rally, out state) && state == BattleAction.State.Cooldown);

                // The action was in progress for a round: its rally raised the attack from 20 to
                // 30, so that a hit did 30 * 30 / (30 + 20) instead of 20 * 20 / (20 + 20).
                Assert.Equal(10f, damages[0]);
                Assert.Equal(18f, damages.Last());
                // Single requires exactly one active action on the attacker's unit, the rally.
                ActiveBattleAction activeBattleAction = contender.EncounterUnits[0].ActiveBattleActions.Single();
                // Remaining and duration both being 2 places this check at the very start of the
                // two-round cooldown.
                Assert.Equal(2, activeBattleAction.StateRemainingRound);
                Assert.Equal(2, activeBattleAction.StateRoundDuration);
                // During the cooldown, choosing the rally again fails preprocessing.
                Assert.Equal(PostOrderResponse.PreprocessHasFailed, this.Post(this.Game.Empires[0], new OrderSelectBattleAction(0, encounter.GUID, attacker.GUID, rally)));

                // Neither side falls before the rounds run out.
                this.scene.RunGame(() => encounter.EncounterState == EncounterState.BattleHasEnded);
                // The battle ends in a draw with the defender's one unit still alive.
                Assert.Equal(EncounterResult.Draw, contender.EncounterResult);
                Assert.Equal(1, defender.UnitsCount);
            });
        }

        [Fact]
        public void TheCityAndItsMilitiaDefendAnAssaultedDistrict()
        {
            City city = this.scene.City;
            District district = city.Districts.First(match => match.Type == DistrictType.Center);
            // The attacker stands one row from the city's centre district, and its health is set
            // to 10 so that it loses.
            Army attacker = this.scene.CreateArmy(this.Game.Empires[1], 1, new WorldPosition(district.WorldPosition.Row - 1, district.WorldPosition.Column));
            attacker.StandardUnits[0].SetPropertyBaseValue(SimulationProperties.Health, 10f);
            List<IGarrison> contenders = null;
            EventHandler<EventRaiseEventArgs> handler = (sender, e) =>
            {
                if (e.RaisedEvent is EventEncounterEnded)
                {
                    contenders = ((EventEncounterEnded)e.RaisedEvent).EventArgs.Encounter.Garrisons.ToList();
                }
            };

            // The attack targets the district's GUID, yet the garrisons checked below include the
            // city and its militia.
            this.Fight(attacker, district.GUID, handler, () => this.scene.RunGame(() => contenders != null));

            // The garrisons come in this order: the attacker, then the city, then its militia.
            Assert.Equal(new IGarrison[] { attacker, city, city.Militia }, contenders);
            Assert.Equal(0, attacker.UnitsCount);
            // After the encounter ends, neither defender is still marked as in it.
            Assert.False(city.IsInEncounter || city.Militia.IsInEncounter);
        }

        /// <summary>
        /// The attacker attacks the defender; the game runs, while the handler hears the events,
        /// until the test's end.
        /// </summary>
        private void Fight(Army attacker, Cyrotor.Unity.Game.GameEntityGUID defenderGUID, EventHandler<EventRaiseEventArgs> handler, Action test)
        {
            // The handler is subscribed before the attack is posted, so it hears the encounter's
            // first events.
            IEventService eventService = Services.GetService<IEventService>();
            eventService.EventRaise += handler;
            try
            {
                Assert.Equal(PostOrderResponse.Processed, this.Post(attacker.Empire, new OrderAttack(attacker.Empire.Index, attacker.GUID, defenderGUID)));
                test();
            }
            finally
            {
                // Unsubscribing in finally keeps a failed test's handler from hearing the battles
                // of later tests.
                eventService.EventRaise -= handler;
            }
        }

        private PostOrderResponse Post(Empire empire, Order order)
        {
            Ticket ticket;
            // The ticket is filled by PostOrder and is polled below until the game raises it.
            empire.PlayerControllers.Client.PostOrder(order, out ticket, null);
            this.scene.RunGame(() => ticket.Raised);
            return ticket.Result;
        }
    }
}
