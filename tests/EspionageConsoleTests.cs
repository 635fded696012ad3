/*
 * Drives the espionage screens, the infected cities list and the in-game console of the launched
 * game through their own buttons, toggles and keys, then checks the game state and labels that
 * result. Orders go through Post, which waits on the order's ticket. Console input goes through
 * Open, Enter, Press and Close, each of which advances Unity frames so the field can react. Tests
 * that change city properties, panel visibility, Steam subscriptions or event handlers put them
 * back in finally blocks, because the scene fixture outlives each test and
 * TheEspionageScreenDoesNotOpenWithoutItsPack needs the pack unsubscribed.
 */
namespace Tests
{
    using System;
    using System.Linq;

    using Cyrotor.Interop.Steamworks;
    using Cyrotor.Unity.Event;
    using Cyrotor.Unity.Framework;

    using UnityEngine;

    using Xunit;

    /// <summary>
    /// The espionage screen, the infected cities and the console, in the launched game.
    /// </summary>
    [Collection("Scene")]
    public class EspionageConsoleTests
    {
        /// <summary>
        /// Injected by xUnit. Every order, turn and frame in these tests runs through this scene.
        /// </summary>
        private readonly SceneFixture scene;

        public EspionageConsoleTests(SceneFixture scene)
        {
            this.scene = scene;
        }

        /// <summary>
        /// Looked up anew on each use, as are Console and LastLine below, so a test always reaches
        /// what the GUI service holds at that moment.
        /// </summary>
        private static IGuiService Gui
        {
            get
            {
                return Services.GetService<IGuiService>();
            }
        }

        private static InGameConsolePanel Console
        {
            get
            {
                return Services.GetService<IGuiService>().GetGuiPanel<InGameConsolePanel>();
            }
        }

        /// <summary>
        /// Text of the newest console line, which is the last child of LinesContainer. Last throws
        /// on an empty sequence, so read this only after something has been entered or received.
        /// </summary>
        private static string LastLine
        {
            get
            {
                return Console.LinesContainer.GetChildren().Last().GetComponent<ConsoleLine>().Label.Text;
            }
        }

        [Fact]
        public void TheEspionageScreenSendsASpyToAForeignCityThenRunsItsAction()
        {
            Empire player = this.scene.GameClient.Game.Empires[0];
            City city = this.scene.ForeignCity;
            DepartmentOfIntelligence intelligence = player.GetAgency<DepartmentOfIntelligence>();
            GameEspionageScreen screen = Gui.GetGuiPanel<GameEspionageScreen>();
            Unit hero = this.GenerateHero(player);
            EventAntiSpyResult antiSpyResult = null;
            // The as cast yields null for every other raised event, and ?? then keeps the result
            // already caught. As a result, antiSpyResult ends up holding the latest anti-spy
            // result raised while the handler is attached.
            EventHandler<EventRaiseEventArgs> handler = (sender, e) => antiSpyResult = (e.RaisedEvent as EventAntiSpyResult) ?? antiSpyResult;
            Services.GetService<IEventService>().EventRaise += handler;

            // Pack 11 has no store id of its own.
            SteamAPI.SteamApps.Subscribe(uint.MaxValue);
            try
            {
                // With the pack shared by the subscription above, Show makes the screen visible,
                // unlike in TheEspionageScreenDoesNotOpenWithoutItsPack.
                screen.Bind(player);
                screen.Show();
                Assert.True(screen.IsVisible);

                // The assign button picks the spy, then its city; the spy is on its way.
                screen.AssignSpyButton.Activate();
                // Single fails the test unless exactly one card holds the new hero. Switching that
                // card's toggle picks the spy, and the next line runs the scene until the city
                // picker is visible.
                Gui.GetGuiPanel<HeroSelectionModalPanel>().HeroesTable.GetChildren<HeroCard>(false).Single(card => card.Hero == hero).HeroToggle.Switch();
                ForeignCitiesModalPanel foreignCities = Gui.GetGuiPanel<ForeignCitiesModalPanel>();
                this.scene.RunUntil(() => foreignCities.IsVisible);
                foreignCities.CitiesTable.GetChildren<InfiltrationActionsSummaryLine>(false).Single(line => line.City == city).SelectionToggle.Switch();
                // The infiltration order is carried out by the game, so the screen is refreshed
                // only after the department reports the hero as OnGoing.
                this.scene.RunGame(() => intelligence.GetHeroInfiltrationProcessusState(hero.GUID) == InfiltrationProcessus.InfiltrationState.OnGoing);
                screen.RefreshContent();
                SpyCard spyCard = screen.ActiveSpiesTable.GetChildren<SpyCard>(false).Single();
                Assert.Same(hero, spyCard.Spy);
                Assert.Equal("2 turns to infiltrate", spyCard.InfiltrationProgress.Text);

                // Two turns later it is infiltrated, at level 1: its action of that level runs.
                this.scene.PlayTurn();
                this.scene.PlayTurn();
                screen.RefreshContent();
                // After the two turns, the spy card shows rank 1.
                Assert.Equal("1", spyCard.InfiltrationLevel.Rank.Text);
                EspionageActionPanel actions = Gui.GetGuiPanel<EspionageActionPanel>();
                Assert.Same(city, actions.City);
                // At level 1, the first action line is enabled and the second is not. Only the
                // first line's ActionButton is clicked.
                Assert.Equal(new[] { true, false }, actions.ActionsTable.GetChildren().Select(line => line.Enable));
                // Money is read before the action because the action is expected to add exactly 10
                // to EmpireMoney; for example, 100 becomes 110.
                float money = player.GetPropertyValue("EmpireMoney");
                actions.ActionsTable.GetChildren()[0].transform.Find("ActionButton").GetComponent<AgeControlButton>().Activate();
                // The action's outcome arrives as a raised event, so the game runs until the
                // handler has caught one.
                this.scene.RunGame(() => antiSpyResult != null);
                Assert.Equal(money + 10f, player.GetPropertyValue("EmpireMoney"));
                Assert.Same(city.Empire, antiSpyResult.Empire);
                Assert.Same(city, antiSpyResult.City);
                Assert.Same(player, antiSpyResult.EmpireWhoSpy);
                Assert.Equal(DepartmentOfIntelligence.AntiSpyResult.Nothing, antiSpyResult.AntiSpyResult);

                // Its close button takes the player back to the world screen.
                screen.transform.Find("CloseButton").GetComponent<AgeControlButton>().Activate();
                Assert.False(screen.IsVisible);
            }
            finally
            {
                // These run whether or not the asserts passed, so later tests start with the pack
                // not shared, no handler attached and the screen hidden.
                SteamAPI.SteamApps.Unsubscribe(uint.MaxValue);
                Services.GetService<IEventService>().EventRaise -= handler;
                screen.Hide(true);
            }
        }

        [Fact]
        public void TheEspionageScreenDoesNotOpenWithoutItsPack()
        {
            GameEspionageScreen screen = Gui.GetGuiPanel<GameEspionageScreen>();

            // Nothing here subscribes to the pack, so Show leaves the screen hidden and the
            // control banner does not switch to the espionage screen. This relies on the other
            // tests unsubscribing in their finally blocks.
            screen.Bind(this.scene.GameClient.Game.Empires[0]);
            screen.Show();

            Assert.False(screen.IsVisible);
            Assert.NotEqual(GameScreenType.Espionage, Gui.GetGuiPanel<ControlBanner>().CurrentScreen);
        }

        [Fact]
        public void ACityIsInfiltratedByOneSpyOfAnEmpireAndNeverByItsOwn()
        {
            Empire player = this.scene.GameClient.Game.Empires[0];
            City city = this.scene.ForeignCity;
            Unit spy = this.GenerateHero(player);
            Unit other = this.GenerateHero(player);

            // Three orders come from the same empire. Infiltrating its own city fails
            // preprocessing, the foreign city is accepted, and a second spy sent to that same
            // foreign city also fails, since one spy of the empire already holds it.
            Assert.Equal(PostOrderResponse.PreprocessHasFailed, this.Post(player, new OrderToggleInfiltration(0, spy.GUID, this.scene.City.GUID, false, true)));
            Assert.Equal(PostOrderResponse.Processed, this.Post(player, new OrderToggleInfiltration(0, spy.GUID, city.GUID, false, true)));
            Assert.Equal(PostOrderResponse.PreprocessHasFailed, this.Post(player, new OrderToggleInfiltration(0, other.GUID, city.GUID, false, true)));

            // Called back, the spy is locked for a turn.
            Assert.Equal(PostOrderResponse.Processed, this.Post(player, new OrderChangeHeroAssignment(0, spy.GUID, Cyrotor.Unity.Game.GameEntityGUID.Zero)));
            // The state is None right after the recall, so the refusal below comes from the lock
            // and not from an infiltration still under way.
            Assert.Equal(InfiltrationProcessus.InfiltrationState.None, player.GetAgency<DepartmentOfIntelligence>().GetHeroInfiltrationProcessusState(spy.GUID));
            Assert.Equal(PostOrderResponse.PreprocessHasFailed, this.Post(player, new OrderToggleInfiltration(0, spy.GUID, city.GUID, false, true)));
        }

        [Fact]
        public void TheInfiltrationSummaryListsTheForeignCitiesAndSortsThemByTheChosenColumn()
        {
            City city = this.scene.ForeignCity;
            InfiltrationActionsSummaryModalPanel summary = Gui.GetGuiPanel<InfiltrationActionsSummaryModalPanel>();
            // The base value is set and the city refreshed before the panel is shown, and both are
            // undone in finally. A base of 30 shows on the line as "30%".
            city.SetPropertyBaseValue("CityAntiSpy", 30f);
            city.Refresh(false);
            try
            {
                summary.Show();

                InfiltrationActionsSummaryLine line = summary.InfiltratedCitiesTable.GetChildren<InfiltrationActionsSummaryLine>(false).Single();
                Assert.Same(city, line.City);
                Assert.Equal("30%", line.AntiSpyLevelLabel.Text);
                Assert.EndsWith(city.Region.LocalizedName, line.CityNameLabel.Text);
                // Comparable follows the sort column: the city name text by default, the raw
                // anti-spy value 30f once sorted by that header, and then the owner label text.
                // SendMessage calls ChangeSortMethod by name on the panel's components, passing
                // the header's GameObject as its argument.
                Assert.Equal(line.CityNameLabel.Text, line.Comparable);
                summary.gameObject.SendMessage("ChangeSortMethod", summary.AntiSpyLevelHeader.gameObject);
                Assert.Equal(30f, line.Comparable);
                summary.gameObject.SendMessage("ChangeSortMethod", summary.OwnerHeader.gameObject);
                Assert.Equal(line.OwnerLabel.Text, line.Comparable);
            }
            finally
            {
                city.SetPropertyBaseValue("CityAntiSpy", 0f);
                city.Refresh(false);
                summary.Hide(true);
            }
        }

        [Fact]
        public void TheAntiSpyFeatureWeighsTheResultsOfACitysAntiSpyValueAndShowsItsOwnerTheRoundUpToCome()
        {
            City city = this.scene.City;
            PanelFeatureAntiSpyResume feature = Gui.GetGuiPanel<PanelFeatureAntiSpyResume>();
            // With CityAntiSpy at 40, the expected shares are 60, 20 and 20 for nothing, wounded
            // and captured, which sum to 100. Their bracketed changes, -10, +5 and +5, sum to
            // zero. RoundUpProgress is put at 0 for the test and back to -1 in finally.
            city.SetPropertyBaseValue("CityAntiSpy", 40f);
            city.SetPropertyBaseValue("RoundUpProgress", 0f);
            city.Refresh(false);
            try
            {
                // The tooltip data passes the city along with the CityAntiSpy property name, so
                // the feature reads the value set above.
                feature.Show(null, new SimulationPropertyTooltipData("CityAntiSpy", "CityAntiSpy", city));

                Assert.Equal(
                    new[] { "%NothingTitle: 60.0% #12CA00#(-10.0%)#REVERT#", "%WoundedTitle: 20.0% #12CA00#(+5.0%)#REVERT#", "%CapturedTitle: 20.0% #12CA00#(+5.0%)#REVERT#" },
                    feature.EffectMapper.EffectsList.GetChildren<AgePrimitiveLabel>(false).Select(label => label.Text));
            }
            finally
            {
                city.SetPropertyBaseValue("CityAntiSpy", 0f);
                city.SetPropertyBaseValue("RoundUpProgress", -1f);
                city.Refresh(false);
                feature.Hide(true);
            }
        }

        [Fact]
        public void AnOvergrownCitysLineQueuesItsRazeThenCancelsIt()
        {
            Empire player = this.scene.GameClient.Game.Empires[0];
            City city = this.scene.City;
            ConstructionQueue queue = player.GetAgency<DepartmentOfIndustry>().GetConstructionQueue(city);
            InfectedCitiesListPanel panel = Gui.GetGuiPanel<InfectedCitiesListPanel>();
            // Marking the city infected, with the player as its last non-infected owner, is what
            // puts it as the single line of the player's infected list. Both values are reset in
            // finally.
            city.IsInfected = true;
            city.LastNonInfectedOwnerIndex = player.Index;
            try
            {
                panel.Bind(player, null);
                panel.Show();
                InfectedCityLine line = panel.InfectedCitiesTable.GetChildren<InfectedCityLine>(false).Single();
                Assert.Same(city, line.InfectedCity);
                Assert.Equal(city.Region.LocalizedName, line.RegionTitle.Text);
                Assert.True(line.RazeOvergrownCityButton.AgeTransform.Enable);
                // FidsTypes and FidsColors pair up one to one, so their counts must match.
                Assert.Equal(InfectedCityLine.FidsTypes.Count, InfectedCityLine.FidsColors.Count);

                // Razing asks first; the raze is queued in the city's construction queue.
                line.RazeOvergrownCityButton.Activate();
                MessagePanel.Instance.YesButton.Activate();
                // The raze is queued by the game, so the scene runs until the queue holds exactly
                // one item.
                this.scene.RunGame(() => queue.Length == 1);
                Assert.Equal("CityConstructibleActionInfectedRaze", queue.Peek().ConstructibleElement.Name.ToString());
                Assert.True(line.ActionToogle.State);

                // Clicked again, the queued raze is cancelled.
                line.RazeOvergrownCityButton.Activate();
                // No Yes is pressed this time: the second click empties the queue without the
                // message panel being answered.
                this.scene.RunGame(() => queue.Length == 0);
                Assert.False(line.ActionToogle.State);
            }
            finally
            {
                panel.Hide(true);
                panel.Unbind();
                city.IsInfected = false;
                city.LastNonInfectedOwnerIndex = -1;
            }
        }

        [Fact]
        public void ATypedLineRunsItsCommandOrGoesToTheServerAsChat()
        {
            Open();

            // A whisper to an unknown name is answered at once, with no RunGame needed, and it
            // appears in the console's announcement colour.
            Enter("/w nobody hello");
            Assert.Equal("No player is named nobody.", LastLine);
            Assert.Equal(Console.AnnouncementColor, Console.LinesContainer.GetChildren().Last().GetComponent<ConsoleLine>().Label.TintColor);

            // Typed key by key, with no error logged; Backspace takes the last character back.
            System.IO.TextWriter console = System.Console.Out;
            System.IO.StringWriter log = new System.IO.StringWriter();
            System.Console.SetOut(log);
            try
            {
                // Each char is cast to KeyCode, whose values for lowercase letters, space and
                // Backspace equal their character codes. The trailing '\b' removes one l, so
                // "hello alll" becomes "hello all".
                foreach (char key in "hello alll\b")
                {
                    Press((KeyCode)key);
                }

                Assert.Equal("hello all", Console.InputTextfield.AgePrimitiveLabel.Text);
                Press(KeyCode.Return);
            }
            finally
            {
                System.Console.SetOut(console);
            }

            Assert.DoesNotContain("Error", log.ToString());
            // Chat goes through the server, so the line shows up only after the game runs. It
            // names Player1 in the first empire's colour code.
            this.scene.RunGame(() => LastLine.EndsWith("hello all"));
            Assert.EndsWith(string.Format("] #{0}#Player1#REVERT#: hello all", this.scene.GameClient.Game.Empires[0].Color.GetAgeCompatibleColorCode()), LastLine);

            // Enter on an empty line lets the focus go, which closes the console.
            Close();
            Assert.False(Console.IsVisible);
            Assert.True(Console.IsDiscreet);
        }

        [Fact]
        public void WhispersAndEmpireMessagesTakeTheirSenderAndReceiverForms()
        {
            Empire player = this.scene.GameClient.Game.Empires[0];
            Empire other = this.scene.GameClient.Game.Empires[1];
            Open();

            // A whisper to the player AI2 shows as "To AI2". The empire message is addressed with
            // the lowercase "ai2", is still matched, and shows the other empire's localized name.
            Enter("/w AI2 psst");
            this.scene.RunGame(() => LastLine.EndsWith("psst"));
            Assert.EndsWith("] To AI2: psst", LastLine);
            Enter("/e ai2 truce");
            this.scene.RunGame(() => LastLine.EndsWith("truce"));
            Assert.EndsWith("] To " + other.LocalizedName + ": truce", LastLine);

            // The answers of the other empire's player come from the server.
            string from = string.Format("#{0}#AI2#REVERT#", other.Color.GetAgeCompatibleColorCode());
            // Each answer is fed in as a server message from SteamID 2 and awaited. A player
            // message reads "From" plus the coloured sender, while an empire message also names
            // the sender's empire and the receiving empire.
            this.Receive(ChatMessageType.Player, "no");
            Assert.EndsWith("] From " + from + ": no", LastLine);
            this.Receive(ChatMessageType.Empire, "never");
            Assert.EndsWith(string.Format("] {0} ({1}) to {2}: never", from, other.LocalizedName, player.LocalizedName), LastLine);
            Close();
        }

        [Fact]
        public void TheHistoryMovesARepeatedLineToItsEndAndTabCompletesToTheLongestSharedPrefix()
        {
            ICommandService commandService = Services.GetService<ICommandService>();
            // The two commands share the prefix "reset", which gives tab completion a point to
            // stop at.
            commandService.RegisterCommand(new Command("reset", arguments => "reset done"));
            commandService.RegisterCommand(new Command("resetall", arguments => string.Empty));
            Open();

            Enter("reset");
            Assert.Equal("reset done", LastLine);
            Enter("resetall");
            // Entering "reset" again moves it to the end of the history instead of adding a copy.
            // Up therefore gives reset, then resetall, and then not reset.
            Enter("reset");
            Assert.Equal("reset", Press(KeyCode.UpArrow));
            Assert.Equal("resetall", Press(KeyCode.UpArrow));
            Assert.NotEqual("reset", Press(KeyCode.UpArrow));

            // Twenty lines later, the history holds the last twenty.
            for (int line = 0; line < 20; line++)
            {
                Enter("reset" + line);
            }

            // Worked through: reset0 to reset19 fill the twenty slots and push out the older
            // lines. Re-entering reset5 moves it to the end, leaving reset0 to reset4, reset6 to
            // reset19, then reset5. Twenty Up presses start at reset5 and end on the oldest entry,
            // reset0.
            Enter("reset5");
            Assert.Equal("reset0", Enumerable.Range(0, 20).Select(press => Press(KeyCode.UpArrow)).ToList().Last());

            Console.InputTextfield.ReplaceInputText("re");
            // Both registered commands start with "reset", so Tab stops at that shared prefix
            // rather than choosing resetall.
            Assert.Equal("reset", Press(KeyCode.Tab));
            Close();
        }

        /// <summary>
        /// Shows the console out of its discreet mode, which gives its text field the focus; its
        /// validation comes at the next frame.
        /// </summary>
        private static void Open()
        {
            Console.Show();
            Console.IsDiscreet = false;
            UnityPlayer.Player.RunFrame();
        }

        private static void Close()
        {
            // An empty line lets the focus go, and the extra frame lets the console close before
            // the caller checks it.
            Enter(string.Empty);
            UnityPlayer.Player.RunFrame();
        }

        /// <summary>
        /// Types a key for a frame.
        /// </summary>
        private static string Press(KeyCode key)
        {
            // The key is held for exactly one frame and then released, so it registers as a single
            // press. The field's text afterwards is returned for the caller to check.
            Input.SetKey(key, true);
            UnityPlayer.Player.RunFrame();
            Input.SetKey(key, false);
            return Console.InputTextfield.AgePrimitiveLabel.Text;
        }

        private void Receive(ChatMessageType type, string text)
        {
            // The sender is SteamID 2 and the receiver is this client's user. The message is
            // packed into the form GameClient.Receive takes, and the scene runs until its text
            // ends the console.
            this.scene.GameClient.Receive(new GameServerChatMessage(new ChatMessageDescriptor(type, new SteamID(2), this.scene.GameClient.SteamIDUser, text)).Pack());
            this.scene.RunGame(() => LastLine.EndsWith(text));
        }

        private Unit GenerateHero(Empire empire)
        {
            Assert.Equal(PostOrderResponse.Processed, this.Post(empire, new OrderGenerateHero(empire.Index)));
            // The new hero is taken as the last entry in the education department's list.
            return empire.GetAgency<DepartmentOfEducation>().Heroes.Last();
        }

        private PostOrderResponse Post(Empire empire, Cyrotor.Unity.Game.Orders.Order order)
        {
            Ticket ticket;
            // PostOrder hands back a ticket. The scene runs until the ticket is raised, and its
            // Result tells whether the order was processed or failed in preprocessing.
            empire.PlayerControllers.Client.PostOrder(order, out ticket, null);
            this.scene.RunGame(() => ticket.Raised);
            return ticket.Result;
        }

        private static void Enter(string line)
        {
            // The whole line replaces the field's text at once, and Return submits it.
            Console.InputTextfield.ReplaceInputText(line);
            Press(KeyCode.Return);
        }
    }
}
