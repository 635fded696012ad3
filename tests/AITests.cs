/*
 * Runs the shared scene's game through AI turns and checks what the AI player decides: a commander
 * sent to tame the kaiju, a manta commander, a behaviour tree node's choice of city to fortify, a
 * request's interest, hero scoring and assignment, and saving and reloading its blackboard. Every
 * test in the "Scene" collection shares one SceneFixture, so each test undoes its changes to
 * power, positions, action points, armies and heroes in a finally block. Empire, AIPlayer and
 * Kaiju are looked up again from the current game on each use. PlayAITurn ends the turn, then runs
 * the game until the end-turn service allows ending the next one.
 */
namespace Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using Cyrotor;
    using Cyrotor.Unity.AI.BehaviourTree;
    using Cyrotor.Unity.Framework;
    using Cyrotor.Unity.Game.Orders;
    using Cyrotor.Unity.Simulation;

    using Xunit;

    /// <summary>
    /// xUnit runs the tests of one collection one after another over the same fixture instance, so
    /// whatever a test leaves in the game is what the next one starts from.
    /// </summary>
    [Collection("Scene")]
    public class AITests
    {
        private readonly SceneFixture scene;

        public AITests(SceneFixture scene)
        {
            this.scene = scene;
        }

        /// <summary>
        /// Read through the fixture's client on each use; the save test swaps the game manager's
        /// game for a while and sets it back in its finally block.
        /// </summary>
        private global::Game Game
        {
            get
            {
                return this.scene.GameClient.Game;
            }
        }

        /// <summary>
        /// Gets the empire that the AI plays (the second, by default).
        /// </summary>
        private MajorEmpire Empire
        {
            get
            {
                // The cast throws if the second empire is not a MajorEmpire.
                return (MajorEmpire)this.Game.Empires[1];
            }
        }

        private AIPlayer AIPlayer
        {
            get
            {
                // Single throws unless exactly one AI player is bound to that empire.
                return this.Game.Services.GetService<AIScheduler>().AIPlayers.Single(player => player.Empire == this.Empire);
            }
        }

        private Kaiju Kaiju
        {
            get
            {
                // Requires exactly one KaijuEmpire in the game; its council's kaiju is the one
                // every kaiju test targets.
                return this.Game.Empires.OfType<KaijuEmpire>().Single().GetAgency<KaijuCouncil>().Kaiju;
            }
        }

        [Fact]
        public void TheAIsArmyIsGivenOrdersByItsMissionsTreeAndMovesThenTamesTheKaiju()
        {
            Army army = this.Empire.GetAgency<DepartmentOfDefense>().Armies[0];
            Kaiju kaiju = this.Kaiju;
            IWorldPositionningService worldPositionning = this.Game.Services.GetService<IWorldPositionningService>();
            // From (3,5) the kaiju is four tiles away, which the next assertion pins; the later
            // distances of 2 and 1 are counted from it.
            WorldPosition start = new WorldPosition(3, 5);
            army.SetWorldPositionAndTeleport(start);
            Assert.Equal(4, worldPositionning.GetDistance(army.WorldPosition, kaiju.WorldPosition));
            try
            {
                // Twice as strong as the kaiju, the army is worth sending.
                this.SetMilitaryPower(army, 200f);
                this.PlayAITurn();
                AICommander_KaijuAdquisition commander = this.AIPlayer.GetEntity<AIEntity_Empire>().Commanders.OfType<AICommander_KaijuAdquisition>().Single();
                Assert.Same(kaiju, commander.Kaiju);
                // The AI data of the army is reached through the scheduler's static services,
                // keyed by the army's GUID.
                AIData_Army armyData = AIScheduler.Services.GetService<IAIDataRepositoryAIHelper>().GetAIData<AIData_Army>(army.GUID);
                Assert.Same(commander.Missions.Single(), armyData.CommanderMission);
                Assert.Equal("AttackAndTameKaijuDefault", armyData.ArmyMission.AIBehaviorTree.Name.ToString());

                // The tree's order took it two tiles on its way, a turn's movement.
                Assert.Equal(2, worldPositionning.GetDistance(army.WorldPosition, kaiju.WorldPosition));
                // The message is kept and read again after the next turn, so the test sees the
                // same object move from Pending to Obtained.
                EvaluableMessage_AttackAndTameKaiju message = this.AIPlayer.Blackboard.FindFirst<EvaluableMessage_AttackAndTameKaiju>(BlackboardLayerID.Empire, match => match.KaijuGUID == kaiju.GUID);
                Assert.Equal(EvaluableMessage.EvaluableMessageState.Pending, message.EvaluationState);

                // Next to the kaiju, it tames it; the request is then obtained.
                this.PlayAITurn();
                Assert.Equal(1, worldPositionning.GetDistance(army.WorldPosition, kaiju.WorldPosition));
                Assert.Same(this.Empire, kaiju.Empire);
                Assert.Equal(EvaluableMessage.EvaluableMessageState.Obtained, message.EvaluationState);
                Assert.Equal(BlackboardMessage.StateValue.Message_Success, message.State);
            }
            finally
            {
                // 10 is the power every test restores, so each test starts from the same baseline.
                this.SetMilitaryPower(army, 10f);
                // Taming hands the kaiju to the AI's empire; the untame order and the wait give it
                // back before the next test.
                if (kaiju.IsTamed())
                {
                    this.Empire.PlayerControllers.Client.PostOrder(new OrderUntameKaiju(kaiju));
                    this.scene.RunGame(() => !kaiju.IsTamed());
                }

                // Two more turns after the army is put back are what let the AI drop its
                // commander, which the next assertion requires.
                army.SetWorldPositionAndTeleport(start);
                this.PlayAITurn();
                this.PlayAITurn();
                Assert.Empty(this.AIPlayer.GetEntity<AIEntity_Empire>().Commanders);
                // Waits until the kaiju's region holds at least one effect again before the test
                // ends.
                this.scene.RunGame(() => kaiju.Region.Effects.Count > 0);
            }
        }

        [Fact]
        public void AnArmyOfMantasGetsItsMantaCommanderWhoseMissionGivesItOrders()
        {
            // One unit of the manta design at (5,5).
            Army army = this.scene.CreateArmy(this.Empire, 1, new WorldPosition(5, 5), "UnitDesignManta");
            try
            {
                this.PlayAITurn();
                AICommander_Manta commander = this.AIPlayer.GetEntity<AIEntity_Empire>().Commanders.OfType<AICommander_Manta>().Single();
                Assert.Equal(army.GUID, commander.ForceArmyGUID);
                Assert.Same(commander.Missions.Single(), AIScheduler.Services.GetService<IAIDataRepositoryAIHelper>().GetAIData<AIData_Army>(army.GUID).CommanderMission);
                // Leaving its creation tile during that single turn shows that the mission's order
                // was carried out.
                Assert.NotEqual(new WorldPosition(5, 5), army.WorldPosition);
            }
            finally
            {
                // After disbanding, one AI turn is enough for the manta commander to go.
                this.scene.Disband(army);
                this.PlayAITurn();
                Assert.Empty(this.AIPlayer.GetEntity<AIEntity_Empire>().Commanders);
            }
        }

        [Fact]
        public void TheCityToFortifyIsRefusedToAnArmyOnlyWhenTheFortifyActionRefusesIt()
        {
            City city = this.scene.City;
            Army army = city.Empire.GetAgency<DepartmentOfDefense>().Armies[0];
            WorldPosition position = army.WorldPosition;
            ArmyAction_Fortify fortify = (ArmyAction_Fortify)Databases.GetDatabase<ArmyAction>().GetValue("ArmyActionFortify");
            // The node reads its candidates from "$Cities" and writes the chosen one to "$City";
            // the tree it runs in is built by hand below rather than by the AI.
            AIBehaviorTreeNode_Decorator_SelectCityToFortify node = new AIBehaviorTreeNode_Decorator_SelectCityToFortify { TargetListVarName = "$Cities", Output_TargetVarName = "$City" };
            AIBehaviorTree tree = new AIBehaviorTree(null);
            tree.Variables["$Army"] = army;
            tree.Variables["$Cities"] = new List<IWorldPositionable> { city };
            // Initialize must succeed before Execute is called on the node.
            Assert.True(node.Initialize(tree));
            // Standing on the city leaves action points as the only condition that can vary
            // between the two halves of the test.
            army.SetWorldPositionAndTeleport(city.WorldPosition);
            try
            {
                // One action point left, the cost: both let the army fortify.
                Assert.Equal(1f, fortify.GetCostInActionPoints());
                // The same flags list is passed by ref to both calls; the refusal's flag is
                // checked after the second one.
                List<StaticString> flags = new List<StaticString>();
                Assert.True(fortify.CanExecute(army, ref flags));
                Assert.Equal(State.Success, node.Execute(tree));
                Assert.Same(city, tree.Variables["$City"]);

                // Half a point left: both refuse.
                foreach (Unit unit in army.StandardUnits)
                {
                    // With half a point spent on every unit, the army falls short of the one-point
                    // cost.
                    unit.SetPropertyBaseValue(SimulationProperties.ActionPointsSpent, 0.5f);
                }

                Assert.False(fortify.CanExecute(army, ref flags));
                Assert.Contains(ArmyAction.NoCanDoWhileNotEnoughActionPointsLeft, flags);
                Assert.Equal(State.Failure, node.Execute(tree));
                // The failure comes with an error code on the tree, checked by value.
                Assert.Equal(33, tree.ErrorCode);
            }
            finally
            {
                // Spent action points and position are restored so that other tests see the army
                // unchanged.
                foreach (Unit unit in army.StandardUnits)
                {
                    unit.SetPropertyBaseValue(SimulationProperties.ActionPointsSpent, 0f);
                }

                army.SetWorldPositionAndTeleport(position);
            }
        }

        [Fact]
        public void TheInterestOfARequestToTameTheKaijuGrowsWithTheArmysPower()
        {
            Army army = this.Empire.GetAgency<DepartmentOfDefense>().Armies[0];
            Kaiju kaiju = this.Kaiju;
            WorldPosition position = army.WorldPosition;
            // (3,7) is the tile that makes the kaiju a turn away in the expected interest.
            army.SetWorldPositionAndTeleport(new WorldPosition(3, 7));
            try
            {
                // A tenth of the kaiju's power against twice it, a turn away: a tenth of a half.
                this.SetMilitaryPower(army, 20f);
                this.PlayAITurn();
                EvaluableMessage_AttackAndTameKaiju message = this.AIPlayer.Blackboard.FindFirst<EvaluableMessage_AttackAndTameKaiju>(BlackboardLayerID.Empire, match => match.KaijuGUID == kaiju.GUID);
                // 20 of power gives 0.05; doubling it to 40 gives 0.1 below, so interest grows in
                // proportion to power here.
                Assert.Equal(0.05f, (float)message.Interest, 5);

                this.SetMilitaryPower(army, 40f);
                this.PlayAITurn();
                Assert.Equal(0.1f, (float)message.Interest, 5);
                // At this interest no commander is created.
                Assert.Empty(this.AIPlayer.GetEntity<AIEntity_Empire>().Commanders);

                // A motivation out of its bounds gives the marker interest.
                message.SetInterest(2f, 0.5f);
                // Bounds the values passed to SetInterest are out of give this fixed interest
                // instead of a computed one.
                Assert.Equal(0.1234f, (float)message.Interest, 5);
            }
            finally
            {
                this.SetMilitaryPower(army, 10f);
                army.SetWorldPositionAndTeleport(position);
            }
        }

        [Fact]
        public void AnArmysNeedOfAHeroIsScoredWhenEveryArmyHasNoPower()
        {
            Army[] armies = this.Empire.GetAgency<DepartmentOfDefense>().Armies.ToArray();
            try
            {
                foreach (Army army in armies)
                {
                    // Zero power on every army, so no army can be strong enough on its own.
                    this.SetMilitaryPower(army, 0f);
                }

                this.PlayAITurn();
                AILayer_HeroAssignation layer = this.AIPlayer.GetEntity<AIEntity_Empire>().GetLayer<AILayer_HeroAssignation>();
                // Only armies that have units are scored; SetMilitaryPower leaves an empty army
                // untouched.
                foreach (Army army in armies.Where(army => army.StandardUnits.Count > 0))
                {
                    Assert.True(layer.GetAssignationScore(army) > 0f);
                }
            }
            finally
            {
                foreach (Army army in armies)
                {
                    this.SetMilitaryPower(army, 10f);
                }
            }
        }

        [Fact]
        public void AHeroGeneratedForTheAIsEmpireIsAssignedToAGarrisonOfIt()
        {
            Ticket ticket;
            // The ticket is raised once the order has been processed, which the next line waits
            // for.
            this.Empire.PlayerControllers.Client.PostOrder(new OrderGenerateHero(this.Empire.Index), out ticket, null);
            this.scene.RunGame(() => ticket.Raised);
            // Taken as the new hero because it is the last in the department's list.
            Unit hero = this.Empire.GetAgency<DepartmentOfEducation>().Heroes.Last();
            try
            {
                this.PlayAITurn();
                this.scene.RunGame(() => hero.Garrison != null);
                Assert.Same(this.Empire, hero.Garrison.Empire);
            }
            finally
            {
                // The hero is taken out of its garrison and unregistered, so that later tests find
                // no extra hero.
                if (hero.Garrison != null)
                {
                    hero.Garrison.SetHero(null);
                }

                this.Game.Services.GetService<IGameEntityRepositoryService>().Unregister(hero);
            }
        }

        [Fact]
        public void TheAIsBlackboardIsSavedWithTheGameAndReadBack()
        {
            global::Game game = this.Game;
            Blackboard blackboard = this.AIPlayer.Blackboard;
            // A bribe request with 42 and 7 for the GUIDs that are read back below.
            EvaluableMessage_Bribe bribe = new EvaluableMessage_Bribe(42UL, 7UL);
            // Interest set from 0.5 and 0.5, expected back as 0.25 after loading.
            bribe.SetInterest(0.5f, 0.5f);
            bribe.UpdateBuyEvaluation("Test", 3UL, 12f, 4, 0.5f, 9UL);
            // Validating the only buy evaluation makes it the chosen one, read back as Purchased.
            bribe.ValidateBuyEvaluation(bribe.BuyEvaluations[0]);
            blackboard.AddMessage(bribe);
            // A fixed file name in the temporary folder, overwritten by each run.
            string path = Path.Combine(Path.GetTempPath(), "AITests.GameSave.xml");
            // The save coroutine is run to completion before the next line, so the file is
            // complete when the bribe is cancelled.
            Coroutine.StartCoroutine(game.Services.GetService<IGameSerializationService>().SaveGameAsync("Test", path)).RunUntilIsFinished();
            // Cancelled only after saving, so the file holds the validated request while the live
            // blackboard does not.
            bribe.Cancel();

            // Kept so that its Game can be set back to the shared one in the finally block.
            GameManager gameManager = (GameManager)Services.GetService<Cyrotor.Unity.Game.IGameService>();
            GameClient client = new GameClient(new GameServer(new global::Game()), new GameSettings(this.scene.GameClient.Settings.WorldFilePath, 2, new[] { 1 }, path));
            global::Game loaded = client.Game;
            try
            {
                // Up to 100 updates, until the loaded game has empires and every one of them has a
                // client controller; if it never gets there, the assertions below fail.
                for (int frame = 0; frame < 100 && !(loaded.Empires.Length > 0 && loaded.Empires.All(empire => empire.PlayerControllers.Client != null)); frame++)
                {
                    client.Update();
                }

                Blackboard read = loaded.Services.GetService<AIScheduler>().AIPlayers.Single().Blackboard;
                EvaluableMessage_Bribe readBribe = read.FindFirst<EvaluableMessage_Bribe>(BlackboardLayerID.Empire, match => true);
                Assert.Equal(bribe.ID, readBribe.ID);
                Assert.Equal(42UL, readBribe.VillageGUID);
                Assert.Equal(7UL, readBribe.GlobalObjectiveMessageID);
                Assert.Equal(EvaluableMessage.EvaluableMessageState.Validate, readBribe.EvaluationState);
                Assert.Equal(0.25f, (float)readBribe.Interest);
                Assert.Same(readBribe.BuyEvaluations.Single(), readBribe.ChosenBuyEvaluation);
                Assert.Equal(BuyEvaluation.EvaluationState.Purchased, readBribe.ChosenBuyEvaluation.State);
                Assert.Equal(12f, readBribe.ChosenBuyEvaluation.DustCost);
                // Every other message is compared in order by type name, ID and interest, so the
                // load must keep order as well as content.
                Assert.Equal(
                    blackboard.GetMessages<EvaluableMessage>(BlackboardLayerID.Empire, match => match != bribe).Select(match => match.GetType().Name + "#" + match.ID + "@" + (float)match.Interest),
                    read.GetMessages<EvaluableMessage>(BlackboardLayerID.Empire, match => match != readBribe).Select(match => match.GetType().Name + "#" + match.ID + "@" + (float)match.Interest));
            }
            finally
            {
                gameManager.Game = game;
                // Client, server and loaded game are disposed of so that only the shared game
                // remains.
                client.Dispose();
                client.GameServer.Dispose();
                loaded.Dispose();
                // The shared game's current season type is added back as a global simulation tag.
                SimulationGlobal.AddGlobalTag(game.Services.GetService<ISeasonService>().GetCurrentSeason().SeasonDefinition.SeasonType);
            }
        }

        /// <summary>
        /// Splits the power evenly over the standard units: 200 over two units gives 100 each. An
        /// army without units is left unchanged, and nothing is divided by zero.
        /// </summary>
        private void SetMilitaryPower(Army army, float power)
        {
            foreach (Unit unit in army.StandardUnits)
            {
                unit.SetPropertyBaseValue(SimulationProperties.MilitaryPower, power / army.StandardUnits.Count);
            }
        }

        /// <summary>
        /// Plays a turn, then runs the game until the AI has played the next one.
        /// </summary>
        private void PlayAITurn()
        {
            this.scene.PlayTurn();
            // The method group CanEndTurn itself is the condition that RunGame polls.
            this.scene.RunGame(this.Game.Services.GetService<IEndTurnService>().CanEndTurn);
        }
    }
}
