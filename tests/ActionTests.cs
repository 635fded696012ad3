/*
 * Drives the running game scene through army and garrison actions as a player would, checking each
 * action's refusals, the cursor it opens and what it changes in the game. Each test takes an
 * action from the action database and asks it for its refusals through CanExecute. It then runs
 * the action either through the interface (a click on the army's tile, then on the action's line
 * in the modal panel) or directly, pumping the scene until the order's ticket is raised. Every
 * test shares one SceneFixture, so each one undoes its changes in a finally block: armies, cursor,
 * diplomacy, kaiju and fortress.
 */
namespace Tests
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using Cyrotor;
    using Cyrotor.Unity.Event;
    using Cyrotor.Unity.Framework;
    using Cyrotor.Unity.Game.Orders;
    using Cyrotor.Unity.View;

    using UnityEngine;

    using Xunit;

    using Cursor = Cyrotor.Unity.View.Cursor;

    /// <summary>
    /// The collection makes xUnit inject the same SceneFixture into each test here and run these
    /// tests one at a time, so whatever a test leaves in the game is seen by the next.
    /// </summary>
    [Collection("Scene")]
    public class ActionTests
    {
        private readonly SceneFixture scene;

        /// <summary>
        /// xUnit builds a new instance for each test, so this wait runs before every test. The
        /// click helpers cast and compare CurrentCursor, so it must exist first.
        /// </summary>
        public ActionTests(SceneFixture scene)
        {
            this.scene = scene;
            this.scene.RunUntil(() => this.CursorService.CurrentCursor != null);
        }

        /// <summary>
        /// Read through the fixture's client on each access, so it always returns the game
        /// currently running in the shared scene.
        /// </summary>
        private global::Game Game
        {
            get
            {
                return this.scene.GameClient.Game;
            }
        }

        /// <summary>
        /// The empire at index 0 is treated as the player: Post sends every order through its
        /// client, and the created armies belong to it.
        /// </summary>
        private Empire Player
        {
            get
            {
                return this.Game.Empires[0];
            }
        }

        /// <summary>
        /// Fetched from the static Services registry on each read, not from the game's own
        /// services, which the world-positioning property uses instead.
        /// </summary>
        private ICursorService CursorService
        {
            get
            {
                return Services.GetService<ICursorService>();
            }
        }

        [Fact]
        public void AClickOnAnArmyOnItsCitysDistrictFortifiesTheCityFromItsListAndAClickOnNothingGoesBack()
        {
            // The army is created on the tile (1, 3) and only returned once it has stopped moving
            // there.
            Army army = this.CreateArmy(1, new WorldPosition(1, 3));
            ArmyAction fortify = Databases.GetDatabase<ArmyAction>().GetValue("ArmyActionFortify");
            City city = this.scene.City;
            // Read before the action so the boost can be checked as a difference: with a recovery
            // of 5, fortify must leave 15.
            float recovery = city.GetPropertyValue(SimulationProperties.CityDefensePointRecoveryPerTurn);
            try
            {
                // Without its action point, the army is refused what it may do with it.
                ArmyAction.SpendSomeNumberOfActionPoints(army, 1f);
                // Equal against a one-element array means the action-point flag is the only
                // refusal, not merely one of several.
                Assert.Equal(new StaticString[] { ArmyAction.NoCanDoWhileNotEnoughActionPointsLeft }, ActionTests.Refusals(fortify, army));
                // A new turn gives the army its action point back, so the list of refusals becomes
                // empty.
                this.scene.PlayTurn();
                Assert.Empty(ActionTests.Refusals(fortify, army));

                // The army is picked before the district it stands on; its list runs the action.
                this.ClickAction(fortify, army);
                // Pumps the game until the booster tag lands on the city; only then is the
                // recovery value checked.
                this.scene.RunGame(() => city.SimulationObject.Tags.Contains("BoosterFortify"));
                Assert.Equal(recovery + 10f, city.GetPropertyValue(SimulationProperties.CityDefensePointRecoveryPerTurn));
                Assert.False(army.HasEnoughActionPoint(1f));
                // After fortifying, the refusal list holds exactly the cooldown flag.
                Assert.Equal(new StaticString[] { ArmyActionWithCooldown.NoCanDoWhileCooldownInProgress }, ActionTests.Refusals(fortify, army));

                // A click on an empty tile takes the cursor back, to each cursor before it in turn:
                // from the city's, the army's; from the army's, the world's, without the list.
                this.scene.ClickAt(city.WorldPosition);
                // Compares exact types, so a subclass of the expected cursor would fail.
                Assert.Equal(typeof(DistrictWorldCursor), this.CursorService.CurrentCursor.GetType());
                this.scene.ClickAt(new WorldPosition(0, 9));
                Assert.Equal(typeof(ArmyWorldCursor), this.CursorService.CurrentCursor.GetType());
                this.scene.ClickAt(new WorldPosition(0, 9));
                Assert.Equal(typeof(WorldCursor), this.CursorService.CurrentCursor.GetType());
                // Once the cursor is back on the world cursor, the army's action panel is hidden
                // as well.
                Assert.False(Services.GetService<IGuiService>().GetGuiPanel<ArmyActionModalPanel>().IsVisible);
            }
            finally
            {
                this.scene.Disband(army);
            }
        }

        [Fact]
        public void TheListOfTheSelectedArmyFollowsItsArmyWhenItMoves()
        {
            Army army = this.CreateArmy(1, new WorldPosition(1, 3));
            ArmyAction fortify = Databases.GetDatabase<ArmyAction>().GetValue("ArmyActionFortify");
            ArmyActionModalPanel panel = Services.GetService<IGuiService>().GetGuiPanel<ArmyActionModalPanel>();
            // The lambda reads the panel's table again on each call, so it sees the line as
            // rebuilt after the move. Single needs exactly one visible line for fortify.
            Func<bool> fortifyEnabled = () => panel.ActionsTable.GetChildren<ArmyActionLine>(true).Single(item => item.AgeTransform.Visible && item.ArmyAction == fortify).ActionButton.AgeTransform.Enable;
            try
            {
                this.scene.PlayTurn();
                // Waits until the army's cursor target exists in the scene, so the click on its
                // tile below has something to hit.
                this.scene.RunUntil(() => UnityEngine.Object.FindObjectsOfType<ArmyWorldCursorTarget>().Any(target => target.WorldArmy != null && target.WorldArmy.Army == army));
                this.scene.ClickAt(army.WorldPosition);
                Assert.True(fortifyEnabled());

                // Off its city's region, the shown list no longer lets it fortify.
                Assert.Equal(PostOrderResponse.Processed, this.Post(new OrderGoTo(0, army.GUID, new WorldPosition(1, 5))));
                Assert.Equal(new WorldPosition(1, 5), army.WorldPosition);
                Assert.False(fortifyEnabled());
            }
            finally
            {
                this.scene.Disband(army);
                // Puts the world cursor back, since the click in this test left the army's cursor
                // current.
                this.CursorService.ChangeCursorBack(typeof(WorldCursor));
            }
        }

        [Fact]
        public void ASiegeIsLaidAndLiftedByItsOrderAndAtPeaceTheWarPanelOpensInstead()
        {
            Empire enemy = this.Game.Empires[1];
            City city = this.scene.City;
            // Chooses a tile for the enemy army: the first exploitation district of the city that
            // holds no army and where a ground army may stop. First throws if there is no such
            // district.
            WorldPosition tile = city.Districts.First(district => district.Type == DistrictType.Exploitation && this.WorldPositionning.GetArmyAtPosition(district.WorldPosition) == null && this.Game.Services.GetService<IPathfindingService>().IsTileStopable(district.WorldPosition, PathfindingMovementCapacity.Ground, PathfindingFlags.None)).WorldPosition;
            Army army = this.scene.CreateArmy(enemy, 1, tile);
            this.scene.RunUntil(() => !army.IsMoving);
            ArmyAction_Siege siege = (ArmyAction_Siege)Databases.GetDatabase<ArmyAction>().GetValue("ArmyActionSiege");
            // Taken from the enemy's side. Its state is saved so that the finally block can
            // restore it after the test forces peace.
            DiplomaticRelation relation = enemy.GetAgency<DepartmentOfForeignAffairs>().GetDiplomaticRelation(this.Player);
            DiplomaticRelationState state = relation.State;
            try
            {
                Assert.Empty(ActionTests.Refusals(siege, army));
                // The siege is a toggle: this first run lays it, and the second run below, on the
                // same army, lifts it.
                this.Execute(siege, army);
                Assert.Same(enemy, city.BesiegingEmpire);
                Assert.True(siege.IsToggled(army));
                Assert.True(army.SimulationObject.Tags.Contains(DepartmentOfTheInterior.ArmyStatusBesiegerDescriptorName));

                this.Execute(siege, army);
                Assert.Null(city.BesiegingEmpire);
                Assert.False(army.SimulationObject.Tags.Contains(DepartmentOfTheInterior.ArmyStatusBesiegerDescriptorName));

                // At peace, the war declaration panel asks the player about the city's owner.
                relation.State = new DiplomaticRelationState(DiplomaticRelationState.Names.Peace);
                Ticket ticket;
                // Called directly instead of through Execute, because no order goes out: the
                // ticket comes back null and the panel opens in its place.
                siege.Execute(army, enemy.PlayerControllers.Client, out ticket, null);
                WarDeclarationModalPanel panel = Services.GetService<IGuiService>().GetGuiPanel<WarDeclarationModalPanel>();
                Assert.Null(ticket);
                Assert.True(panel.IsVisible);
                Assert.Same(this.Player, panel.Empire);
                Assert.Null(city.BesiegingEmpire);
                // Hidden here so that the open panel does not carry over into later tests.
                panel.Hide(true);
            }
            finally
            {
                // Restores the saved state even when an assertion failed, so that later tests
                // start from the diplomacy they expect.
                relation.State = state;
                this.scene.Disband(army);
            }
        }

        [Fact]
        public void AnActionThatNeedsAPackNotOwnedIsRefused()
        {
            Army army = this.CreateArmy(1, new WorldPosition(2, 0));
            ArmyAction fastTravel = Databases.GetDatabase<ArmyAction>().GetValue("ArmyActionFastTravel");
            try
            {
                // Precondition for the refusal below: the pack is not shared in this scene.
                Assert.False(Services.GetService<IDownloadableContentService>().IsShared("MimicsPack"));
                // The action is refused with exactly one flag, the hidden one.
                Assert.Equal(new StaticString[] { ArmyAction.NoCanDoWhileHidden }, ActionTests.Refusals(fastTravel, army));
            }
            finally
            {
                this.scene.Disband(army);
            }
        }

        [Fact]
        public void TheTeleportCursorRefusesATileOutOfRangeAndTeleportsTheArmyToOneInRange()
        {
            // Placed on (1, 6), so that (1, 8) is two tiles away and (1, 9) is three.
            Army army = this.CreateArmy(1, new WorldPosition(1, 6));
            ArmyAction_TeleportInRange teleport = (ArmyAction_TeleportInRange)Databases.GetDatabase<ArmyAction>().GetValue("ArmyActionTeleportInRange");
            try
            {
                // The data gives an army a range of two tiles: its list runs the action.
                this.ClickAction(teleport, army);
                Cursor cursor = this.CursorService.CurrentCursor;
                Assert.IsType<ArmyActionTeleportInRangeWorldCursor>(cursor);

                WorldPosition outOfRange = new WorldPosition(1, 9);
                // A distance of 3 places this tile one beyond the range of two.
                Assert.Equal(3, this.WorldPositionning.GetDistance(army.WorldPosition, outOfRange));
                this.scene.ClickAt(outOfRange);
                // A refused tile leaves the very same cursor instance in place.
                Assert.Same(cursor, this.CursorService.CurrentCursor);

                WorldPosition inRange = new WorldPosition(1, 8);
                this.scene.ClickAt(inRange);
                // Waits first for the army to reach the tile, then for its move to end, before
                // checking that the cursor changed and the point was spent.
                this.scene.RunGame(() => army.WorldPosition == inRange);
                this.scene.RunUntil(() => !army.IsMoving);
                Assert.NotSame(cursor, this.CursorService.CurrentCursor);
                Assert.False(army.HasEnoughActionPoint(1f));
                // Contains rather than Equal, so other flags may appear next to the cooldown.
                Assert.Contains(ArmyActionWithCooldown.NoCanDoWhileCooldownInProgress, ActionTests.Refusals(teleport, army));

                // With a range of one tile, the action is not offered: it would have no tile.
                army.SetPropertyBaseValue(SimulationProperties.TeleportationRange, 1f);
                Assert.Equal(new StaticString[] { ArmyAction_TeleportInRange.NotEnoughRange }, ActionTests.Refusals(teleport, army));
            }
            finally
            {
                this.scene.Disband(army);
            }
        }

        [Fact]
        public void AnArmyOfSettlersPillagesTheImprovedPointOfInterestOfAnotherEmpireFromItsList()
        {
            // Single requires exactly one improved point of interest in the foreign city's region.
            PointOfInterest pointOfInterest = this.scene.ForeignCity.Region.PointOfInterests.Single(point => point.PointOfInterestImprovement != null);
            // Built from the settler design, so that resettling is offered to it as well as
            // pillaging.
            Army army = this.scene.CreateArmy(this.Player, 1, new WorldPosition(2, 9), "UnitDesignSettler");
            this.scene.RunUntil(() => !army.IsMoving);
            ArmyAction pillage = Databases.GetDatabase<ArmyAction>().GetValue("ArmyActionTogglePillage");
            try
            {
                // Its settler may resettle where no city stands; next to the point, its list
                // runs the pillage, whose cursor takes the point.
                Assert.Empty(ActionTests.Refusals(Databases.GetDatabase<ArmyAction>().GetValue("ArmyActionResettle"), army));
                this.ClickAction(pillage, army);
                Assert.IsType<ArmyActionTargetSelectionWorldCursor>(this.CursorService.CurrentCursor);
                this.scene.ClickAt(pointOfInterest.WorldPosition);
                // Pumps until the army reports pillaging; the point must then name that army as
                // its pillager.
                this.scene.RunGame(() => army.IsPillaging);
                Assert.Equal(army.GUID, pointOfInterest.ArmyPillaging);
            }
            finally
            {
                // Posting the toggle a second time stops the pillage before the army is disbanded.
                // It runs even after a failed assertion.
                this.Post(new OrderTogglePillage(0, army.GUID));
                this.scene.Disband(army);
            }
        }

        [Fact]
        public void AKaijusGarrisonActionButtonRunsItsActionsAndIsDisabledWhileItsMigrationCoolsDown()
        {
            // Single requires exactly one kaiju empire in the game. Its council's kaiju is the one
            // tamed, moved and then released below.
            Kaiju kaiju = this.Game.Empires.OfType<KaijuEmpire>().Single().GetAgency<KaijuCouncil>().Kaiju;
            // Saved so that ReleaseKaiju can put the kaiju back here afterwards.
            WorldPosition home = kaiju.WorldPosition;
            MetaPanelKaiju screen = Services.GetService<IGuiService>().GetGuiPanel<MetaPanelKaiju>();
            GarrisonControlPanel controlPanel = screen.GetComponentsInChildren<GarrisonControlPanel>().Single();
            bool relocated = false;
            // The OR assignment keeps the flag true once any relocation event has been raised,
            // whatever events come after it.
            EventHandler<EventRaiseEventArgs> handler = (sender, e) => relocated |= e.RaisedEvent is EventKaijuRelocated;
            // Subscribed for the whole test and removed in the finally block, so that the handler
            // does not outlive the test.
            Services.GetService<IEventService>().EventRaise += handler;
            try
            {
                // Taming makes the player the kaiju's owner, which is what lets the kaiju screen
                // below hold the garrison's action buttons.
                Assert.Equal(PostOrderResponse.Processed, this.Post(new OrderTameKaiju(0, kaiju)));

                // The owner's kaiju screen holds a button for each of its garrison's actions.
                screen.Show(kaiju);
                // Searches the table again on each call, so it finds the buttons rebuilt each time
                // the screen is shown. Single needs one button per action name.
                Func<string, GarrisonActionButton> button = name => controlPanel.ActionsTable.GetChildren<GarrisonActionButton>(true).Single(item => item.GarrisonAction.Name == name);

                // The migration's cursor moves the kaiju to a tile of another region.
                Assert.True(button("GarrisonActionMigrateKaiju").ActionButton.AgeTransform.Enable);
                button("GarrisonActionMigrateKaiju").ActionButton.Activate();
                Assert.IsType<GarrisonActionMigrateKaijuWorldPlacementCursor>(this.CursorService.CurrentCursor);
                MetaPanelPlacement placement = Services.GetService<IGuiService>().GetGuiPanel<MetaPanelPlacement>();
                Assert.True(placement.IsVisible);
                Assert.Equal("%GarrisonMigrateKaijuCursorCaption", placement.PlacementCaption.Text);
                // The first tile of the region holding (4, 2) on which the council allows the
                // kaiju to settle.
                WorldPosition destination = this.WorldPositionning.GetRegion(new WorldPosition(4, 2)).WorldPositions.First(tile => KaijuCouncil.IsPositionValidForSettleKaiju(tile, kaiju));
                this.scene.ClickAt(destination);
                Assert.Equal(destination, kaiju.WorldPosition);
                Assert.Equal(this.WorldPositionning.GetRegion(destination), kaiju.Region);
                Assert.True(relocated);
                Assert.False(placement.IsVisible);

                // The placement screen took the kaiju screen's place. Shown again, while the
                // migration cools down, its button is disabled and says why.
                screen.Show(kaiju);
                Assert.False(button("GarrisonActionMigrateKaiju").ActionButton.AgeTransform.Enable);
                // The tooltip text is looked for as the key built from "%", the cooldown flag and
                // "Description".
                Assert.Contains("%" + GarrisonActionWithCooldown.NoCanDoWhileCooldownInProgress + "Description", button("GarrisonActionMigrateKaiju").AgeTransform.AgeTooltip.Content);

                // The kaiju rises as an army of its owner.
                Assert.True(button("GarrisonActionRiseKaiju").ActionButton.AgeTransform.Enable);
                button("GarrisonActionRiseKaiju").ActionButton.Activate();
                // Pumps until the kaiju is in army mode. Its army must then belong to the player,
                // stand where the kaiju was, and leave the garrison empty.
                this.scene.RunGame(() => kaiju.OnArmyMode());
                Assert.Contains(kaiju.KaijuArmy, this.Player.GetAgency<DepartmentOfDefense>().Armies);
                Assert.Equal(destination, kaiju.KaijuArmy.WorldPosition);
                Assert.Equal(0, kaiju.KaijuGarrison.UnitsCount);
            }
            finally
            {
                // Removed first, so that ReleaseKaiju's orders do not feed a handler from a
                // finished test.
                Services.GetService<IEventService>().EventRaise -= handler;
                screen.Hide(true);
                this.ReleaseKaiju(kaiju, home);
            }
        }

        [Fact]
        public void AKaijusArmyGoesAlongItsPathAndSettlesThereWhereItsCursorClicked()
        {
            Kaiju kaiju = this.Game.Empires.OfType<KaijuEmpire>().Single().GetAgency<KaijuCouncil>().Kaiju;
            WorldPosition home = kaiju.WorldPosition;
            ArmyAction settle = Databases.GetDatabase<ArmyAction>().GetValue("ArmyActionSettleKaiju");
            try
            {
                Assert.Equal(PostOrderResponse.Processed, this.Post(new OrderTameKaiju(0, kaiju)));
                // Turns the tamed kaiju into its army, which the next line reads.
                Assert.Equal(PostOrderResponse.Processed, this.Post(new OrderKaijuChangeMode(kaiju, false, true, true)));
                KaijuArmy army = kaiju.KaijuArmy;
                Assert.Empty(ActionTests.Refusals(settle, army));

                // A tile of a city is no place to settle: nothing is ordered.
                this.ClickAction(settle, army);
                this.scene.ClickAt(this.scene.City.WorldPosition);
                // Lets the game run before checking that the kaiju is still an army, so any order
                // the click might have sent has been given a chance to happen.
                this.scene.RunGame(() => true);
                Assert.True(kaiju.OnArmyMode());

                // In another region, a free tile: the army walks there, then settles.
                WorldPosition destination = this.WorldPositionning.GetRegion(new WorldPosition(4, 2)).WorldPositions.Where(tile => KaijuCouncil.IsPositionValidForSettleKaiju(tile, kaiju)).OrderBy(tile => this.WorldPositionning.GetDistance(tile, army.WorldPosition)).First();
                this.ClickAction(settle, army);
                this.scene.ClickAt(destination);
                // Waits until the player's transportation department holds a pending go-to for
                // this army: the click ordered a walk, not an instant settle.
                this.scene.RunGame(() => this.Player.GetAgency<DepartmentOfTransportation>().ArmiesWithPendingGoToInstructions.Any(instruction => instruction.ArmyGUID == army.GUID));
                // Plays at most three turns and stops as soon as the kaiju leaves army mode. If it
                // settles after the second turn, the third is not played.
                for (int turn = 0; turn < 3 && kaiju.OnArmyMode(); turn++)
                {
                    this.scene.PlayTurn();
                }

                this.scene.RunGame(() => kaiju.OnGarrisonMode());
                Assert.Equal(destination, kaiju.WorldPosition);
                Assert.Equal(this.WorldPositionning.GetRegion(destination), kaiju.Region);
                Assert.DoesNotContain(army, this.Player.GetAgency<DepartmentOfDefense>().Armies);
            }
            finally
            {
                // Runs whether the test passed or not, so that the single kaiju ends up in its
                // garrison at home, untamed, for the other kaiju test.
                this.ReleaseKaiju(kaiju, home);
            }
        }

        [Fact]
        public void AFleetsUnitsGoIntoTheFortressItsEmpireOccupies()
        {
            Region region = this.WorldPositionning.GetRegion(new WorldPosition(1, 7));
            // The region's array is saved because RaiseFortress replaces it with a longer one. The
            // finally block puts this array back.
            PointOfInterest[] pointsOfInterest = region.PointOfInterests;
            Fortress fortress = this.RaiseFortress(new WorldPosition(1, 7));
            Army fleet = this.CreateArmy(2, new WorldPosition(1, 8));
            // Copied before the transfer so that they can be compared afterwards with the
            // fortress's units, in the same order.
            Unit[] units = fleet.Units.ToArray();
            FleetAction_TransferToFortress transfer = (FleetAction_TransferToFortress)Databases.GetDatabase<ArmyAction>().GetValue(FleetAction_TransferToFortress.ReadOnlyName);
            try
            {
                List<IGameEntity> targets = new List<IGameEntity>();
                List<StaticString> failureFlags = new List<StaticString>();
                // The action fills in its possible targets. The fortress's point of interest must
                // be the only one.
                transfer.FillTargets(fleet, targets, ref failureFlags);
                Assert.Same(fortress.PointOfInterest, targets.Single());

                // A fortress with fewer slots left than the fleet needs is refused.
                fortress.SetPropertyBaseValue(SimulationProperties.MaximumUnitSlotCount, 1f);
                fortress.Refresh(false);
                // The filled target list is passed on as the action's parameter, as the action
                // receives it when it is chosen.
                Assert.Contains(ArmyAction_TransferUnits.NotEnoughSlotsInNeighbouringGarrisonForTransfer, ActionTests.Refusals(transfer, fleet, targets));
                fortress.SetPropertyBaseValue(SimulationProperties.MaximumUnitSlotCount, 4f);
                fortress.Refresh(false);
                Assert.Empty(ActionTests.Refusals(transfer, fleet, targets));

                // A click on the fleet's tile selects it; its action's cursor picks the fortress
                // that a click points at, not a tile with none.
                // The selected fleet's list of actions runs the transfer, which opens its cursor.
                this.scene.RunUntil(() => UnityEngine.Object.FindObjectsOfType<PointOfInterestCursorTarget>().Any(target => target.WorldPointOfInterest != null && target.WorldPointOfInterest.PointOfInterest == fortress.PointOfInterest));
                this.ClickAction(transfer, fleet);
                Cursor cursor = this.CursorService.CurrentCursor;
                Assert.IsType<ArmyActionTargetSelectionWorldCursor>(cursor);
                // (0, 8) holds no fortress, so the click is ignored and the same cursor stays.
                this.scene.ClickAt(new WorldPosition(0, 8));
                Assert.Same(cursor, this.CursorService.CurrentCursor);

                this.scene.ClickAt(fortress.WorldPosition);
                // Pumps until both units of the fleet are in the fortress. The fleet must then no
                // longer be among the player's armies.
                this.scene.RunGame(() => fortress.UnitsCount == 2);
                Assert.Equal(units, fortress.StandardUnits);
                Assert.DoesNotContain(fleet, this.Player.GetAgency<DepartmentOfDefense>().Armies);

                // With the pack of fortresses owned, a click on the player's fortress selects it and
                // marks its tile, with no exception logged.
                this.CursorService.ChangeCursorBack(typeof(WorldCursor));
                // The subscription is undone in the outer finally block.
                Cyrotor.Interop.Steamworks.SteamAPI.SteamApps.Subscribe(uint.MaxValue);
                // Standard output is captured for the click alone so that its log can be searched.
                // The inner finally block restores it even if the click throws.
                System.IO.TextWriter console = System.Console.Out;
                System.IO.StringWriter log = new System.IO.StringWriter();
                System.Console.SetOut(log);
                try
                {
                    this.scene.ClickAt(fortress.WorldPosition);
                }
                finally
                {
                    System.Console.SetOut(console);
                }

                // A plain text search: any logged line that contains the word fails the test.
                Assert.DoesNotContain("Exception", log.ToString());
                // The cast throws unless the current cursor is a fortress cursor.
                Assert.Same(fortress, ((FortressWorldCursor)this.CursorService.CurrentCursor).Fortress);
            }
            finally
            {
                Cyrotor.Interop.Steamworks.SteamAPI.SteamApps.Unsubscribe(uint.MaxValue);
                this.scene.Disband(fleet);
                // Undoes RaiseFortress in reverse: the region loses the naval empire and gets back
                // its old points, both entities leave the repository, and the cursor goes back to
                // the world cursor.
                region.NavalEmpire = null;
                region.PointOfInterests = pointsOfInterest;
                IGameEntityRepositoryService repository = this.Game.Services.GetService<IGameEntityRepositoryService>();
                repository.Unregister(fortress.PointOfInterest.GUID);
                repository.Unregister(fortress.GUID);
                this.CursorService.ChangeCursorBack(typeof(WorldCursor));
            }
        }

        /// <summary>
        /// Taken from the game's own services on every read, unlike the cursor service, which comes
        /// from the static registry.
        /// </summary>
        private IWorldPositionningService WorldPositionning
        {
            get
            {
                return this.Game.Services.GetService<IWorldPositionningService>();
            }
        }

        /// <summary>
        /// Raises an army of the player's, once its arrival on its tile is over.
        /// </summary>
        private Army CreateArmy(int unitCount, WorldPosition worldPosition)
        {
            Army army = this.scene.CreateArmy(this.Player, unitCount, worldPosition);
            this.scene.RunUntil(() => !army.IsMoving);
            return army;
        }

        /// <summary>
        /// The list starts empty, so it holds exactly what this one call added. CanExecute's return
        /// value is ignored, and the parameters are passed through unchanged, such as the fleet's
        /// targets.
        /// </summary>
        private static List<StaticString> Refusals(ArmyAction armyAction, Army army, params object[] parameters)
        {
            List<StaticString> failureFlags = new List<StaticString>();
            armyAction.CanExecute(army, ref failureFlags, parameters);
            return failureFlags;
        }

        /// <summary>
        /// Runs an action, or opens its cursor, as the player does: a click on the army's tile
        /// selects it, and a click on the action's line of its list.
        /// </summary>
        private void ClickAction(ArmyAction armyAction, Army army)
        {
            // Waits for the army's cursor target, then clicks its tile. The cast throws if the
            // click selected anything other than an army cursor.
            this.scene.RunUntil(() => UnityEngine.Object.FindObjectsOfType<ArmyWorldCursorTarget>().Any(target => target.WorldArmy != null && target.WorldArmy.Army == army));
            this.scene.ClickAt(army.WorldPosition);
            Assert.Same(army, ((ArmyWorldCursor)this.CursorService.CurrentCursor).Army);
            // Single needs exactly one visible line for the action in the army's panel.
            ArmyActionLine line = Services.GetService<IGuiService>().GetGuiPanel<ArmyActionModalPanel>().ActionsTable.GetChildren<ArmyActionLine>(true).Single(item => item.AgeTransform.Visible && item.ArmyAction == armyAction);
            // Checked before activating, so that a refused action fails here instead of at
            // whatever the test checks next.
            Assert.True(line.ActionButton.AgeTransform.Enable);
            line.ActionButton.Activate();
        }

        /// <summary>
        /// Runs the action through the client of the army's own empire, so that it also works for
        /// the enemy army in the siege test. It waits for the ticket to be raised and then requires
        /// a processed result.
        /// </summary>
        private void Execute(ArmyAction armyAction, Army army, params object[] parameters)
        {
            Ticket ticket;
            armyAction.Execute(army, ((Empire)army.Empire).PlayerControllers.Client, out ticket, null, parameters);
            this.scene.RunGame(() => ticket.Raised);
            Assert.Equal(PostOrderResponse.Processed, ticket.Result);
        }

        /// <summary>
        /// Posts through the player's client and returns the result instead of asserting on it, so
        /// that cleanup code can post without failing.
        /// </summary>
        private PostOrderResponse Post(Order order)
        {
            Ticket ticket;
            this.Player.PlayerControllers.Client.PostOrder(order, out ticket, null);
            this.scene.RunGame(() => ticket.Raised);
            return ticket.Result;
        }

        /// <summary>
        /// Sets the kaiju back in its garrison, on its tile, and free.
        /// </summary>
        private void ReleaseKaiju(Kaiju kaiju, WorldPosition home)
        {
            // Back to garrison mode first, then moved home, then untamed. Each step is skipped
            // when the kaiju is already in that state, so this is harmless after a test that
            // failed early.
            if (kaiju.OnArmyMode())
            {
                this.Post(new OrderKaijuChangeMode(kaiju, true, false, true));
            }

            kaiju.KaijuEmpire.GetAgency<KaijuCouncil>().MoveKaiju(home);
            if (kaiju.IsTamed())
            {
                this.Post(new OrderUntameKaiju(kaiju));
            }

            this.CursorService.ChangeCursorBack(typeof(WorldCursor));
        }

        /// <summary>
        /// Puts a fortress on a tile, held by the naval empire and occupied by the player: the
        /// world file has no sea.
        /// </summary>
        private Fortress RaiseFortress(WorldPosition worldPosition)
        {
            IGameEntityRepositoryService repository = this.Game.Services.GetService<IGameEntityRepositoryService>();
            Region region = this.WorldPositionning.GetRegion(worldPosition);
            // A naval empire built for this fortress alone. It is not added to the game's list of
            // empires.
            NavalEmpire navalEmpire = new NavalEmpire("NavalEmpire", null, 0);
            // Initialize returns an enumerator, which Run drives to its end before the empire is
            // used.
            ActionTests.Run(navalEmpire.Initialize());
            PointOfInterestDefinition definition = new PointOfInterestDefinition { WorldPosition = worldPosition };
            definition.Overrides["Type"] = Fortress.Citadel;
            // The point carries the player as its empire and the region of the tile. The fortress
            // built on it is occupied by the player.
            PointOfInterest pointOfInterest = new PointOfInterest(repository.GenerateGUID(), definition) { Region = region, Empire = this.Player };
            Fortress fortress = new Fortress(repository.GenerateGUID(), pointOfInterest) { Occupant = this.Player };
            fortress.SetPropertyBaseValue(SimulationProperties.MaximumUnitSlotCount, 4f);
            navalEmpire.GetAgency<PirateCouncil>().Fortresses.Add(fortress);
            region.NavalEmpire = navalEmpire;
            // Builds a new array with the point appended, leaving the caller's saved array
            // unchanged so that it can be restored later.
            region.PointOfInterests = region.PointOfInterests.Concat(new[] { pointOfInterest }).ToArray();
            // Registered so that lookups by GUID find both of them. The test's finally block
            // unregisters them again.
            repository.Register(pointOfInterest);
            repository.Register(fortress);
            return fortress;
        }

        /// <summary>
        /// Drives a coroutine's enumerator to its end, stepping into any enumerator it yields,
        /// depth first. Other yielded values, such as null, are passed over without waiting.
        /// </summary>
        private static void Run(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                if (routine.Current is IEnumerator)
                {
                    ActionTests.Run((IEnumerator)routine.Current);
                }
            }
        }
    }
}
