/*
 * Plays battles in the shared scene's game as the player sees them, on the battle screen and in
 * the world view. Each test creates armies, and kaijus through CreateKaiju, then Attack posts an
 * attack order and waits until a world encounter holding the attacker has a battle in progress.
 * RunFrames steps the Unity player, the game's server and its client together until a condition
 * holds, failing after 600 frames. Effects spawned during the battle are told apart from older
 * ones by comparing named GameObjects before and after. Each test waits for the encounter to end,
 * and the tests that create kaijus disband their armies.
 */
namespace Tests
{
    using System;
    using System.Linq;

    using Cyrotor.Unity.Framework;
    using Cyrotor.Unity.Game.Orders;
    using Cyrotor.Unity.View;

    using UnityEngine;

    using UnityPlayer;

    using Xunit;

    /// <summary>
    /// The battles of a launched game as the player sees them: in the world view, and on the
    /// battle screen.
    /// </summary>
    [Collection("Scene")]
    public class BattleScreenTests
    {
        private readonly SceneFixture scene;

        public BattleScreenTests(SceneFixture scene)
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

        /// <summary>
        /// The cast throws if the current view is not a WorldView.
        /// </summary>
        private WorldViewTechnique Technique
        {
            get
            {
                return ((WorldView)Services.GetService<IViewService>().CurrentView).CurrentWorldViewTechnique;
            }
        }

        [Fact]
        public void TheBattleScreenShowsACardPerUnitWithItsHealthAfterARoundAndHidesWhenTheBattleEnds()
        {
            Army army = this.scene.CreateArmy(this.Game.Empires[0], 2, new WorldPosition(2, 5));
            Army enemy = this.scene.CreateArmy(this.Game.Empires[1], 1, new WorldPosition(2, 6));
            IGuiService guiService = Services.GetService<IGuiService>();
            WorldEncounter worldEncounter = this.Attack(army, enemy);
            MetaPanelBattle screen = guiService.GetGuiPanel<MetaPanelBattle>();
            // The units queue becomes visible once the battle screen is shown.
            this.RunFrames(() => screen.BattleUnitsQueuePanel.IsVisible);

            Assert.True(screen.IsVisible);
            Assert.Same(worldEncounter.Encounter, screen.Encounter);
            Assert.Same(screen, guiService.GetGuiPanel<GameWorldScreen>().CurrentMetaPanel);
            Assert.True(guiService.GetGuiPanel<EndTurnPanel>().UserBattleLock);
            BattleUnitItem[] cards = screen.BattleUnitsQueuePanel.UnitsTable.GetChildren<BattleUnitItem>(false).ToArray();
            // One card for each unit in the battle: two units of the army and one of the enemy's.
            Assert.Equal(3, cards.Length);
            // Each label shows current health over 120.
            Assert.All(cards, card => Assert.Equal(string.Format("{0}/120", card.WorldBattleUnit.HealthCurrent), card.HealthArmorLabel.Text));
            Assert.Contains(cards, card => card.WorldBattleUnit.HealthCurrent < 100f);

            // Once the encounter is over, the screen hides, the end-turn lock is lifted and the
            // label layer is shown again.
            this.RunFrames(() => worldEncounter.Encounter == null);
            Assert.False(screen.IsVisible);
            Assert.False(guiService.GetGuiPanel<EndTurnPanel>().UserBattleLock);
            Assert.True(guiService.GetGuiPanel<CreepingNodeImprovementLabelLayerPanel>().IsVisible);
            Assert.False(guiService.GetGuiPanel<CreepingNodeImprovementLabelLayerPanel>().IsHidden);
        }

        [Fact]
        public void AHealMovesItsUnitsHealthMarkerTheWayAHitDoesFromTheOtherEnd()
        {
            Army army = this.scene.CreateArmy(this.Game.Empires[0], 2, new WorldPosition(1, 5));
            // 100 of health, so the kaiju falls in the battle.
            Army kaiju = this.CreateKaiju(new WorldPosition(1, 6), 100f);
            WorldEncounter worldEncounter = this.Attack(army, kaiju);
            MetaPanelBattle screen = Services.GetService<IGuiService>().GetGuiPanel<MetaPanelBattle>();
            this.RunFrames(() => screen.BattleUnitsQueuePanel.IsVisible);
            Ticket ticket;
            // The rally order is what heals the army's units, which gives the heals recorded
            // below.
            army.Empire.PlayerControllers.Client.PostOrder(new OrderSelectBattleAction(army.Empire.Index, worldEncounter.Encounter.GUID, army.GUID, "BattleActionUserRally"), out ticket, null);

            // The markers move down by 40 in half a second, as their prefab sets them.
            BattleUnitItem[] cards = screen.BattleUnitsQueuePanel.UnitsTable.GetChildren<BattleUnitItem>(false).Where(card => card.WorldBattleUnit.Unit.Garrison == army).ToArray();
            foreach (BattleUnitItem card in cards)
            {
                card.HealthChangeAnimation.GeneralPositionModifier.EndY = -40f;
                card.HealthChangeAnimation.GeneralPositionModifier.Duration = 0.5f;
            }

            // At each change of a unit's health, its marker starts at one end, and then moves.
            System.Collections.Generic.List<Tuple<float, HealthChangeAnimation, float, string, bool>> changes = new System.Collections.Generic.List<Tuple<float, HealthChangeAnimation, float, string, bool>>();
            foreach (BattleUnitItem card in cards)
            {
                HealthChangeAnimation marker = card.HealthChangeAnimation;
                // The handler captures the card's own marker and records the change, the marker's
                // height and label at that moment, and whether only the heal image is shown.
                card.WorldBattleUnit.EncounterUnit.SimulationPropertyChanged += (sender, e) => changes.Add(Tuple.Create(e.DiffValue, marker, marker.GeneralPositionModifier.AgeTransform.Y, marker.HealthLabel.Text, marker.HealInfoImage.AgeTransform.Visible && !marker.HitInfoImage.AgeTransform.Visible));
            }

            this.RunFrames(() => changes.Any(change => change.Item1 > 0f));
            // The last heal and the first hit are compared: a heal's marker starts at -40 and a
            // hit's at 0, the two ends of the same 40-unit move.
            Tuple<float, HealthChangeAnimation, float, string, bool> heal = changes.Last(change => change.Item1 > 0f);
            Tuple<float, HealthChangeAnimation, float, string, bool> hit = changes.First(change => change.Item1 < 0f);
            Assert.Equal(Tuple.Create(-40f, "+5", true), Tuple.Create(heal.Item3, heal.Item4, heal.Item5));
            Assert.Equal(Tuple.Create(0f, "-10", false), Tuple.Create(hit.Item3, hit.Item4, hit.Item5));
            this.RunFrames(() => worldEncounter.Encounter == null);
            this.scene.Disband(army);
            this.scene.Disband(kaiju);
        }

        [Fact]
        public void AKaijuThrowsItsProjectileAtTheUnitItTargetsWhichTheBattleCursorMarksOnceTheKaijuIsSelected()
        {
            // 60 of health, so the kaiju falls in the battle.
            Army kaiju = this.CreateKaiju(new WorldPosition(1, 7), 60f);
            Army army = this.scene.CreateArmy(this.Game.Empires[0], 1, new WorldPosition(1, 8));
            IGlobalPositionningService globalPositionning = this.Technique.GetService<IGlobalPositionningService>();
            // Impacts already in the scene, so that only the one thrown in this battle is picked
            // below.
            GameObject[] impacts = BattleScreenTests.Find("Prefabs/Battle/KaijuImpact(Clone)");
            WorldEncounter worldEncounter = this.Attack(kaiju, army);
            ICursorService cursorService = Services.GetService<ICursorService>();

            // The player's army is in the encounter: the battle cursor is current; each unit stands
            // on its tile of the battle.
            Assert.IsType<EncounterBattleWorldCursor>(cursorService.CurrentCursor);
            Assert.Equal(2, worldEncounter.WorldBattleUnits.Count);
            Assert.All(worldEncounter.WorldBattleUnits, unit => Assert.Equal(globalPositionning.Get3DPosition(unit.EncounterUnit.WorldPosition), unit.transform.position));
            WorldBattleUnit kaijuUnit = worldEncounter.WorldBattleUnits.Single(unit => unit.Unit == kaiju.StandardUnits[0]);
            WorldBattleUnit target = worldEncounter.WorldBattleUnits.Single(unit => unit.Unit == army.StandardUnits[0]);

            // After a round, the kaiju's projectile flies to its target; there, it bursts and its
            // trail runs back to the kaiju.
            GameObject[] trails = BattleScreenTests.Find("Prefabs/Battle/KaijuTrail(Clone)");
            this.RunFrames(() => BattleScreenTests.Find("Prefabs/Battle/KaijuImpact(Clone)").Except(impacts).Any());
            GameObject impact = BattleScreenTests.Find("Prefabs/Battle/KaijuImpact(Clone)").Except(impacts).First();
            LineRenderer trail = BattleScreenTests.Find("Prefabs/Battle/KaijuTrail(Clone)").Except(trails).First().GetComponent<LineRenderer>();
            Assert.True(impact.activeInHierarchy);
            Assert.True((impact.transform.position - target.transform.position).magnitude < 1e-3f);
            // The trail's circle sits halfway between the kaiju and its target, within a
            // thousandth.
            Assert.True((trail.transform.Find("Impact_Circles_3").position - ((kaijuUnit.transform.position + target.transform.position) / 2f)).magnitude < 1e-3f);

            // Selected, the kaiju's target tile is marked.
            Assert.Equal(target.WorldPosition, kaijuUnit.EncounterUnit.TargetedPosition);
            Services.GetService<ICursorTargetService>().Select(kaijuUnit.CursorTarget);
            GameObject marker = BattleScreenTests.Find("EncounterBattleWorldCursor_UnitTarget(Clone)").Single();
            Assert.True(marker.activeSelf);
            Assert.Equal(globalPositionning.Get3DPosition(target.WorldPosition), marker.transform.position);

            // Once the battle is over, the world encounter goes and the cursor is the world's again.
            this.RunFrames(() => worldEncounter.Encounter == null);
            Assert.IsType<WorldCursor>(cursorService.CurrentCursor);
            // Unity's bool conversion is false for a destroyed object, so the marker went with the
            // battle.
            Assert.False(marker);
            this.scene.Disband(army);
            this.scene.Disband(kaiju);
        }

        [Fact]
        public void ARallyRunsItsEffectFromItsUserTowardsTheOtherUnitItReached()
        {
            // 160 of health, so the kaiju falls in the battle.
            Army kaiju = this.CreateKaiju(new WorldPosition(2, 7), 160f);
            Army army = this.scene.CreateArmy(this.Game.Empires[0], 2, new WorldPosition(2, 8));
            WorldEncounter worldEncounter = this.Attack(kaiju, army);

            Ticket ticket;
            army.Empire.PlayerControllers.Client.PostOrder(new OrderSelectBattleAction(army.Empire.Index, worldEncounter.Encounter.GUID, army.GUID, "BattleActionUserRally"), out ticket, null);
            // Rally effects already in the scene are excluded by the lambda below.
            GameObject[] before = BattleScreenTests.Find("Rally(Clone)");
            Func<GameObject[]> effects = () => BattleScreenTests.Find("Rally(Clone)").Except(before).ToArray();
            this.RunFrames(() => effects().Length > 0);

            // The first user's effect reached both units: hop by hop, its chain goes from the user
            // to the other one.
            WorldBattleUnit user = worldEncounter.WorldBattleUnits.Single(unit => unit.transform.position == effects()[0].transform.position);
            WorldBattleUnit other = worldEncounter.WorldBattleUnits.Single(unit => unit != user && unit.Unit.Garrison == army);
            // Waits until some effect faces from the user towards the other unit of the army,
            // within a thousandth.
            this.RunFrames(() => effects().Any(fx => (fx.transform.forward - (other.transform.position - user.transform.position).normalized).magnitude < 1e-3f));
            Assert.All(effects(), fx => Assert.Equal(user.transform.position, fx.transform.position));

            this.RunFrames(() => worldEncounter.Encounter == null);
            this.scene.Disband(army);
            this.scene.Disband(kaiju);
        }

        private static GameObject[] Find(string name)
        {
            // FindObjectsOfType returns only active objects; names must match exactly, clone
            // suffix included.
            return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(item => item.name == name).ToArray();
        }

        /// <summary>
        /// Raises a kaiju for the other empire, with the health given, so that it falls in the
        /// battle, as the shared game's other empire keeps no army as strong as a kaiju.
        /// </summary>
        private Army CreateKaiju(WorldPosition worldPosition, float health)
        {
            // One unit of the first kaiju design, in the second empire.
            Army kaiju = this.scene.CreateArmy(this.Game.Empires[1], 1, worldPosition, "UnitDesignKaiju1");
            kaiju.StandardUnits[0].SetPropertyBaseValue(SimulationProperties.Health, health);
            return kaiju;
        }

        /// <summary>
        /// The attacker attacks the defender; the game runs until the encounter's battle is fought
        /// in the world view.
        /// </summary>
        private WorldEncounter Attack(Army attacker, Army defender)
        {
            Ticket ticket;
            attacker.Empire.PlayerControllers.Client.PostOrder(new OrderAttack(attacker.Empire.Index, attacker.GUID, defender.GUID), out ticket, null);
            WorldEncounter worldEncounter = null;
            this.RunFrames(() =>
            {
                // The lambda stores the encounter it finds in the captured variable, so the caller
                // gets the one that satisfied the condition.
                worldEncounter = this.Technique.WorldController.WorldEntities.OfType<WorldEncounter>().FirstOrDefault(item => item.Encounter != null && item.Encounter.Garrisons.Contains(attacker));
                return worldEncounter != null && worldEncounter.Encounter.EncounterState == EncounterState.BattleIsInProgress;
            });
            return worldEncounter;
        }

        /// <summary>
        /// Runs the player's frames, and the game's server and client with them, until the
        /// condition holds.
        /// </summary>
        private void RunFrames(Func<bool> condition)
        {
            // The condition is tested before the first frame, so one that already holds runs no
            // frames.
            for (int frame = 0; frame < 600 && !condition(); frame++)
            {
                Player.RunFrame();
                this.scene.GameClient.GameServer.Update();
                this.scene.GameClient.Update();
            }

            // If 600 frames pass without the condition holding, the test fails here instead of
            // running on.
            Assert.True(condition());
        }
    }
}
