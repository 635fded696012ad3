/*
 * Opens the kaiju, creeping node and fortress screens, the kaiju list and several notification
 * panels of the launched game, then checks what they show and do. WithTamedKaiju tames the world's
 * single kaiju for a test and untames it afterwards if it is still tamed; every test that needs a
 * kaiju runs inside it. Entities are made with GUIDs from the game's entity repository. Tests undo
 * their subscriptions, notification options, panels and orders in finally blocks, so the shared
 * scene is left as they found it.
 */
namespace Tests
{
    using System;
    using System.Linq;

    using Cyrotor.Interop.Steamworks;
    using Cyrotor.Unity.Framework;
    using Cyrotor.Unity.Game.Orders;

    using UnityPlayer;

    using Xunit;

    /// <summary>
    /// The screens that the GUI service shows for a kaiju, a creeping node and a fortress of a
    /// launched game, and the kaiju list's lines.
    /// </summary>
    [Collection("Scene")]
    public class KaijuScreensTests
    {
        private readonly SceneFixture scene;

        public KaijuScreensTests(SceneFixture scene)
        {
            this.scene = scene;
        }

        private static IGuiService GuiService
        {
            get
            {
                return Services.GetService<IGuiService>();
            }
        }

        /// <summary>
        /// Read through the scene's client on each use, as is Repository below.
        /// </summary>
        private global::Game Game
        {
            get
            {
                return this.scene.GameClient.Game;
            }
        }

        private IGameEntityRepositoryService Repository
        {
            get
            {
                return this.Game.Services.GetService<IGameEntityRepositoryService>();
            }
        }

        private global::PointOfInterest PointOfInterest
        {
            get
            {
                // The first point of interest over all regions, with a region whose
                // PointOfInterests is null counting as empty. It is recomputed on every use, so
                // the node and fortress tests address the same one while the world stays
                // unchanged.
                return this.Game.World.Regions.SelectMany(region => region.PointOfInterests ?? new global::PointOfInterest[0]).First();
            }
        }

        [Fact]
        public void TheKaijuScreenOfAKaijuInItsGarrisonShowsItsRegionAndGarrisonAndInArmyModeHidesThem()
        {
            this.WithTamedKaiju(kaiju =>
            {
                MetaPanelKaiju screen = KaijuScreensTests.GuiService.GetGuiPanel<MetaPanelKaiju>();
                KaijuRegionPanel regionPanel = screen.GetComponentsInChildren<KaijuRegionPanel>().Single();
                KaijuGarrisonPanel garrisonPanel = screen.GetComponentsInChildren<KaijuGarrisonPanel>().Single();
                GarrisonControlPanel controlPanel = screen.GetComponentsInChildren<GarrisonControlPanel>().Single();
                // Clicking the kaiju's world position selects it, which makes the kaiju screen the
                // world screen's current meta panel.
                this.scene.ClickAt(kaiju.WorldPosition);

                Assert.Same(screen, KaijuScreensTests.GuiService.GetGuiPanel<GameWorldScreen>().CurrentMetaPanel);
                Assert.True(regionPanel.IsVisible);
                Assert.Equal(kaiju.Region.LocalizedName, regionPanel.RegionName.Text);
                // The controlling empire image must be the small logo that GuiEmpire builds for
                // the region's owner.
                Assert.Equal(new GuiEmpire(kaiju.Region.Owner).GetImageTexture(GuiPanel.IconSize.LogoSmall, kaiju.Empire).name, regionPanel.ControllingEmpireImage.Image.name);
                Assert.True(controlPanel.IsVisible);
                Assert.Same(kaiju.KaijuGarrison, garrisonPanel.KaijuGarrison);
                Assert.Equal("1 unit of 4", garrisonPanel.Title.Text);

                // The kaiju rises as an army, which takes its monster: the screen shown again has
                // no owner's column.
                Unit monster = kaiju.KaijuGarrison.Units.Single(unit => unit.UnitDesign.Tags.Contains(Kaiju.MonsterUnitTag));
                // The army is built by hand around the monster and set as the kaiju's army. The
                // finally block puts the monster back in the garrison and clears the army, so the
                // kaiju is back in its garrison when WithTamedKaiju untames it.
                KaijuArmy army = new KaijuArmy(this.Repository.GenerateGUID()) { Kaiju = kaiju };
                army.AddUnit(monster);
                kaiju.KaijuArmy = army;
                try
                {
                    // Showing the screen again with the army set, then running a frame, hides the
                    // region and control panels.
                    screen.Show(kaiju);
                    Player.RunFrame();
                    Assert.True(screen.IsVisible);
                    Assert.False(regionPanel.IsVisible);
                    Assert.False(controlPanel.IsVisible);
                }
                finally
                {
                    kaiju.KaijuGarrison.AddUnit(monster);
                    kaiju.KaijuArmy = null;
                    screen.Hide(true);
                    Player.RunFrame();
                }
            });
        }

        [Fact]
        public void ATamedKaijuIsSetFreeThroughItsScreensButtonOnceThePlayerAnswersYes()
        {
            this.WithTamedKaiju(kaiju =>
            {
                MetaPanelKaiju screen = KaijuScreensTests.GuiService.GetGuiPanel<MetaPanelKaiju>();
                GarrisonControlPanel controlPanel = screen.GetComponentsInChildren<GarrisonControlPanel>().Single();

                // With pack 19 shared (it has no store id of its own), the buttons list their costs.
                SteamAPI.SteamApps.Subscribe(uint.MaxValue);
                screen.Show(kaiju);
                try
                {
                    // RefreshCanExecute re-evaluates the set-free action before its button's
                    // Enable is read.
                    GarrisonActionButton setFree = controlPanel.ActionsTable.GetChildren<GarrisonActionButton>(false).Single(item => item.GarrisonAction.Name == "GarrisonActionSetFreeKaiju");
                    setFree.RefreshCanExecute();
                    Assert.True(setFree.ActionButton.AgeTransform.Enable);
                    setFree.ActionButton.Activate();

                    // Activating the button asks for confirmation first, and only Yes sends the
                    // release. Once the kaiju is free, WithTamedKaiju skips its own untame step.
                    Assert.True(MessagePanel.Instance.IsVisible);
                    Assert.Equal("%ConfirmOrderReleaseKaiju", MessagePanel.Instance.Message.Text);
                    MessagePanel.Instance.YesButton.Activate();
                    this.scene.RunGame(() => !kaiju.IsTamed());
                    Assert.False(MessagePanel.Instance.IsVisible);
                }
                finally
                {
                    // This runs whether or not the asserts passed, so later tests see the pack not
                    // shared.
                    SteamAPI.SteamApps.Unsubscribe(uint.MaxValue);
                    screen.Hide(true);
                }
            });
        }

        [Fact]
        public void TheCreepingNodeScreenShowsTheNodesGrowthAndTheNodesPanelAndLabelsFollowTheEmpiresNodes()
        {
            Empire player = this.Game.Empires[0];
            CreepingNodesPanel nodesPanel = KaijuScreensTests.GuiService.GetGuiPanel<CreepingNodesPanel>();
            nodesPanel.Show();
            // The node is built for the player on the shared point of interest and linked both
            // ways: the point of interest takes the node's GUID, and the repository registers the
            // node. The nodes panel then counts "0 (+1)".
            CreepingNode node = new CreepingNode(this.Repository.GenerateGUID(), player, this.PointOfInterest)
            {
                NodeDefinition = Databases.GetDatabase<CreepingNodeImprovementDefinition>().GetValue("CreepingNodeImprovementLuxuryExtractor")
            };
            this.PointOfInterest.CreepingNodeGUID = node.GUID;
            this.Repository.Register(node);
            try
            {
                Assert.Equal("0 (+1)", nodesPanel.CreepingNodesCount.Text);
                MetaPanelCreepingNode screen = KaijuScreensTests.GuiService.GetGuiPanel<MetaPanelCreepingNode>();
                screen.Show(node);
                Player.RunFrame();

                CreepingNodeInfoPanel info = KaijuScreensTests.GuiService.GetGuiPanel<CreepingNodeInfoPanel>();
                Assert.True(info.IsVisible);
                Assert.Same(node, info.Node);
                // In the totals table, the first row's child named "2Value" holds the value
                // checked here.
                AgePrimitiveLabel food = info.TotalValuesTable.GetChildren()[0].GetChildren().Single(child => child.name == "2Value").GetComponent<AgePrimitiveLabel>();
                Assert.Equal("2", food.Text);
                ResourceLeech leech = info.ResourcesTable.GetChildren<ResourceLeech>(false).Single();
                Assert.Equal("ResourceLuxury1", leech.ResourceName.Text);
                Assert.Equal("2", leech.ResourceValue.Text);

                // The node's world entity has its construction label: three turns to go.
                CreepingNodeConstructionLabel label = KaijuScreensTests.GuiService.GetGuiPanel<CreepingNodeConstructionLabelLayerPanel>().LabelsTable.GetChildren<CreepingNodeConstructionLabel>(false).Single(item => item.Node == node);
                Assert.True(label.LabelGroup.Visible);
                Assert.Equal("3\\7708\\", label.DurationLabel.Text);
                screen.Hide(true);
                Player.RunFrame();
                // Hiding the screen and running a frame unbinds the info panel from the node.
                Assert.Null(info.Node);
            }
            finally
            {
                // The node is destroyed by an order, and the scene waits until the repository no
                // longer holds it. The assertions after the finally expect this to bring the count
                // back to "0 (+0)" and to leave the point of interest without a valid
                // CreepingNodeGUID.
                player.PlayerControllers.Client.PostOrder(new OrderDestroyCreepingNode(player.Index, node.GUID));
                this.scene.RunGame(() => !this.Repository.Contains(node.GUID));
                nodesPanel.Hide(true);
            }

            Assert.Equal("0 (+0)", nodesPanel.CreepingNodesCount.Text);
            Assert.False(this.PointOfInterest.CreepingNodeGUID.IsValid);
        }

        [Fact]
        public void TheFortressScreenShowsItsRegionUntilItIsHidden()
        {
            Fortress fortress = new Fortress(this.Repository.GenerateGUID(), this.PointOfInterest);
            MetaPanelFortress screen = KaijuScreensTests.GuiService.GetGuiPanel<MetaPanelFortress>();
            OceanicRegionPanel regionPanel = KaijuScreensTests.GuiService.GetGuiPanel<OceanicRegionPanel>();
            // Showing the fortress's screen and running a frame opens the oceanic region panel on
            // the fortress's region and binds the fortress info panel.
            screen.Show(fortress);
            Player.RunFrame();

            Assert.True(regionPanel.IsVisible);
            Assert.Equal(fortress.Region.LocalizedName, regionPanel.RegionName.Text);
            Assert.Same(fortress, KaijuScreensTests.GuiService.GetGuiPanel<FortressInfoPanel>().Fortress);

            // Hiding the screen and running a frame hides the region panel and clears its region.
            screen.Hide(true);
            Player.RunFrame();
            Assert.False(regionPanel.IsVisible);
            Assert.Null(regionPanel.Region);
        }

        [Fact]
        public void AKaijuLineDisabledDuringAnEncounterIsEnabledAgainAfterIt()
        {
            this.WithTamedKaiju(kaiju =>
            {
                KaijuListPanel list = KaijuScreensTests.GuiService.GetGuiPanel<KaijuListPanel>();
                list.Bind(kaiju.Empire, null);
                list.Show(kaiju.KaijuGarrison);
                Player.RunFrame();
                KaijuLine line = list.KaijusTable.GetChildren<KaijuLine>(false).Single();
                Assert.Same(kaiju, line.Kaiju);
                try
                {
                    // DisableIfGarrisonIsInEncounter is called by hand after each change. Joining
                    // an encounter as a contender disables the kaiju's line, and leaving enables
                    // it again.
                    kaiju.KaijuGarrison.JoinEncounterAsContender(new Encounter(this.Repository.GenerateGUID()));
                    line.DisableIfGarrisonIsInEncounter();
                    Assert.False(line.AgeTransform.Enable);

                    kaiju.KaijuGarrison.LeaveEncounter();
                    line.DisableIfGarrisonIsInEncounter();
                    Assert.True(line.AgeTransform.Enable);
                }
                finally
                {
                    // Leaving again covers an assert that failed while the garrison was still in
                    // the encounter.
                    kaiju.KaijuGarrison.LeaveEncounter();
                    list.Hide(true);
                    list.Unbind();
                    Player.RunFrame();
                }
            });
        }

        [Fact]
        public void TheTrackerShowsTheActiveQuestsStepAndAMedalsEventsPopUpItsLastOrFailedStepAndOutcome()
        {
            Empire player = this.Game.Empires[0];
            IGuiNotificationSettingsService options = Services.GetService<IGuiNotificationSettingsService>();
            Quest quest = new Quest(this.Repository.GenerateGUID(), Databases.GetDatabase<QuestDefinition>().GetValue("QuestMedalExploration"));
            // Both medal pop-up options are switched on so the events below open their panels, and
            // they are switched off in finally.
            options.AutoPopupNotificationMedalCompleted = true;
            options.AutoPopupNotificationMedalFailed = true;
            try
            {
                // The player follows the quest: the tracker shows its first step in progress.
                QuestJournal journal = player.GetAgency<DepartmentOfInternalAffairs>().QuestJournal;
                CurrentQuestPanel tracker = KaijuScreensTests.GuiService.GetGuiPanel<CurrentQuestPanel>();
                tracker.Show();
                // Setting and clearing the journal's active quest shows and hides the tracker
                // frame. The title and step labels hold localization keys.
                journal.ActiveQuest = quest;
                Assert.True(tracker.Frame.Visible);
                Assert.Equal("%QuestMedalExplorationTitle", tracker.QuestTitle.Text);
                Assert.Equal("%QuestMedalExplorationStep1Title", tracker.QuestStepItem.StepTitle.Text);
                journal.ActiveQuest = null;
                Assert.False(tracker.Frame.Visible);
                tracker.Hide(true);

                // A completed medal shows the quest's second step and its outcome, while the
                // failed medal below shows the first step.
                Services.GetService<Cyrotor.Unity.Event.IEventService>().Notify(new EventMedalCompleted(player, quest));
                Player.RunFrame();
                NotificationPanelMedalCompleted completed = KaijuScreensTests.GuiService.GetGuiPanel<NotificationPanelMedalCompleted>();
                Assert.True(completed.IsVisible);
                Assert.Equal("%QuestMedalExplorationStep2Title", completed.MedalStepItem.StepTitle.Text);
                Assert.Equal("%QuestMedalExplorationOutcome", completed.MedalDescription.SummaryDescription.Text);
                completed.Hide(true);

                // The other empire won it first; the player has never met it.
                quest.QuestState = QuestState.Failed;
                // With the quest failed and the winner variable set to 1, the description is
                // expected to carry the unknown-empire key instead of an empire name.
                quest.QuestVariables[QuestDefinition.WinnerVariableName] = new QuestRegisterVariable { Value = 1 };
                Services.GetService<Cyrotor.Unity.Event.IEventService>().Notify(new EventMedalFailed(player, quest, 0));
                Player.RunFrame();
                NotificationPanelMedalFailed failed = KaijuScreensTests.GuiService.GetGuiPanel<NotificationPanelMedalFailed>();
                Assert.True(failed.IsVisible);
                Assert.Equal("%QuestMedalExplorationStep1Title", failed.MedalStepItem.StepTitle.Text);
                Assert.Equal(string.Format("%NotificationMedalFailedDescription", "%QuestMedalExplorationTitle", "%UnknownEmpire"), failed.MedalDescription.SummaryDescription.Text);
                failed.Hide(true);
            }
            finally
            {
                options.AutoPopupNotificationMedalCompleted = false;
                options.AutoPopupNotificationMedalFailed = false;
            }
        }

        [Fact]
        public void ADiscoveredMinorFactionAndABeginningSeasonPopUpTheirPanels()
        {
            Empire player = this.Game.Empires[0];
            IGuiNotificationSettingsService options = Services.GetService<IGuiNotificationSettingsService>();
            MinorFaction faction = Databases.GetDatabase<Faction>().OfType<MinorFaction>().First();
            options.AutoPopupNotificationMinorFactionDiscovery = true;
            options.AutoPopupNotificationSeasonChange = true;
            try
            {
                // Discovery is notified for the first minor faction in the faction database, at
                // world position (0, 0).
                Services.GetService<Cyrotor.Unity.Event.IEventService>().Notify(new EventMinorFactionDiscovery(player, faction, new WorldPosition(0, 0)));
                Player.RunFrame();
                NotificationPanelMinorFactionDiscovery discovery = KaijuScreensTests.GuiService.GetGuiPanel<NotificationPanelMinorFactionDiscovery>();
                Assert.True(discovery.IsVisible);
                Assert.Same(faction, discovery.MinorFactionSlot.MinorFaction);
                discovery.Hide(true);

                ISeasonService seasons = this.Game.Services.GetService<ISeasonService>();
                Season season = seasons.GetCurrentSeason();
                // Forcing winter raises the season-change panel. The season type read beforehand
                // is forced back once the panel is hidden.
                seasons.ForceCurrentSeason(Season.ReadOnlyWinter);
                Player.RunFrame();
                NotificationPanelDustEclipseEnded seasonPanel = KaijuScreensTests.GuiService.GetGuiPanel<NotificationPanelDustEclipseEnded>();
                Assert.True(seasonPanel.IsVisible);
                Assert.Equal("%EventSeasonChangeWinterTitle", seasonPanel.Title.Text);
                Assert.Equal("Winter begins, of normal difficulty.", seasonPanel.Description.Text);
                seasonPanel.Hide(true);
                seasons.ForceCurrentSeason(season.SeasonDefinition.SeasonType);
            }
            finally
            {
                options.AutoPopupNotificationMinorFactionDiscovery = false;
                options.AutoPopupNotificationSeasonChange = false;
            }
        }

        [Fact]
        public void ATamedKaijuPopsUpItsNotificationNamingTheKaijuAndItsTamerItsToggleSwitchesItsOptionAndItsButtonShowsTheKaiju()
        {
            IGuiNotificationSettingsService options = Services.GetService<IGuiNotificationSettingsService>();
            NotificationPanelKaijuTamed panel = KaijuScreensTests.GuiService.GetGuiPanel<NotificationPanelKaijuTamed>();
            // The option is on before the kaiju is tamed, so the taming inside WithTamedKaiju is
            // what pops up the panel. The finally block turns the option off even though the
            // toggle below already did.
            options.AutoPopupNotificationKaijuTamed = true;
            try
            {
                this.WithTamedKaiju(kaiju =>
                {
                    Assert.True(panel.IsVisible);
                    Assert.Equal("Kaiju tamed", panel.Title.Text);
                    // The description names the kaiju's unit design and its tamer, Highlanders.
                    Assert.Equal("UnitDesignKaiju1 has been tamed by Highlanders.", panel.Description.Text);

                    // The toggle shows the option that the notification reads, and switches it.
                    AgeControlToggle toggle = panel.GetComponentsInChildren<AgeControlToggle>().Single();
                    Assert.True(toggle.AgeTransform.Visible);
                    Assert.True(toggle.State);
                    toggle.Switch();
                    // Switching the toggle turns the option off at once.
                    Assert.False(options.AutoPopupNotificationKaijuTamed);

                    // Its show-location button selects the kaiju, whose screen opens, and centres
                    // the view on it.
                    this.scene.AssertShowsKaiju(kaiju, () => panel.transform.Find("ShowLocationButton").GetComponent<AgeControlButton>().Activate());
                    // Following the shown location also closes the notification panel.
                    Assert.False(panel.IsVisible);
                });
            }
            finally
            {
                options.AutoPopupNotificationKaijuTamed = false;
            }
        }

        /// <summary>
        /// The player's empire tames the world's kaiju for the test, then sets it free.
        /// </summary>
        private void WithTamedKaiju(Action<Kaiju> test)
        {
            Empire player = this.Game.Empires[0];
            // The game holds a single KaijuEmpire, and its council's kaiju is the one tamed.
            Kaiju kaiju = this.Game.Empires.OfType<KaijuEmpire>().Single().GetAgency<KaijuCouncil>().Kaiju;
            // The kaiju is tamed by order with an empty cost array, and the scene runs until
            // IsTamed turns true before the test starts.
            player.PlayerControllers.Client.PostOrder(new OrderTameKaiju(player.Index, kaiju) { TameCost = new IConstructionCost[0] });
            this.scene.RunGame(() => kaiju.IsTamed());
            try
            {
                test(kaiju);
            }
            finally
            {
                // The untame order is posted only if the kaiju is still tamed, since a test may
                // have set it free itself.
                if (kaiju.IsTamed())
                {
                    player.PlayerControllers.Client.PostOrder(new OrderUntameKaiju(kaiju));
                    this.scene.RunGame(() => !kaiju.IsTamed());
                }
            }
        }
    }
}
