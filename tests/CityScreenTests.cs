/*
 * Drives the game's GUI in the shared scene and compares what its panels show with values read
 * from the game. Tests open panels by a click or by GuiService.Show, then run frames with
 * Player.RunFrame so that panels and tooltips refresh before they are read. A tooltip is raised by
 * setting AgeManager.Instance.OverrolledTransform to an element and cleared by setting it back to
 * null. Orders go through Post as empire 0 and run the game until their ticket is raised. Tests
 * that change the shared game undo those changes before returning, some of them in finally blocks.
 * This covers the kaiju's mode, a city's infection, an app subscription and a razed city's new
 * armies.
 */
namespace Tests
{
    using System.Linq;
    using System.Xml;

    using Cyrotor.Interop.Steamworks;
    using Cyrotor.Unity.Framework;
    using Cyrotor.Unity.Game.Orders;
    using Cyrotor.Unity.View;

    using UnityPlayer;

    using Xunit;

    /// <summary>
    /// The GUI service's screens of a launched game (the city screen, which a click on a city
    /// opens), the labels over the world and the tooltips over their elements, which the tooltip
    /// service builds from the features of their class.
    /// </summary>
    [Collection("Scene")]
    public class CityScreenTests
    {
        /// <summary>
        /// The same fixture that every test in the Scene collection uses, so changes to its game
        /// persist between tests.
        /// </summary>
        private readonly SceneFixture scene;

        public CityScreenTests(SceneFixture scene)
        {
            this.scene = scene;
        }

        /// <summary>
        /// Looked up from the global services on each access.
        /// </summary>
        private static IGuiService GuiService
        {
            get
            {
                return Services.GetService<IGuiService>();
            }
        }

        [Fact]
        public void AClickOnTheCityShowsItsScreenWithItsPopulationAndGrowthAndTheirNewValuesAfterATurn()
        {
            City city = this.scene.City;
            MetaPanelCity screen = CityScreenTests.GuiService.GetGuiPanel<MetaPanelCity>();
            // Clicking the city's tile opens its screen; the assertions below check that it shows
            // this city.
            this.scene.ClickAt(city.WorldPosition);

            Assert.True(screen.IsVisible);
            Assert.Same(city, screen.City);
            // While the city screen is shown, the layer of city labels over the world is hidden.
            Assert.False(CityScreenTests.GuiService.GetGuiPanel<CityLabelLayerPanel>().IsVisible);
            // Kept so that the values shown after the turn can be compared against it.
            string[] shown = CityScreenTests.Shown(screen.CityInfoPanel);
            Assert.Equal(CityScreenTests.Expected(city), shown);

            // Playing a turn and then running a frame lets the panel refresh.
            this.scene.PlayTurn();
            Player.RunFrame();
            Assert.Equal(CityScreenTests.Expected(city), CityScreenTests.Shown(screen.CityInfoPanel));
            // The shown values must still match the city and must also differ from those before
            // the turn, so the population or the growth line changed.
            Assert.NotEqual(shown, CityScreenTests.Shown(screen.CityInfoPanel));

            // The player cancels: the cursor goes back, the screen hides and lets the city go, and
            // the labels over the world show again.
            Assert.True(Services.GetService<ICursorService>().CurrentCursor.HandleCancelRequest());
            Assert.False(screen.IsVisible);
            Assert.Null(screen.City);
            Assert.True(CityScreenTests.GuiService.GetGuiPanel<CityLabelLayerPanel>().IsVisible);
        }

        [Fact]
        public void WithPack20TheScreenOfACityInTheKaijusRegionHasItsInfluenceButtonWhichSelectsAndCentresTheKaiju()
        {
            // Single requires exactly one kaiju empire in the game.
            Kaiju kaiju = this.scene.GameClient.Game.Empires.OfType<KaijuEmpire>().Single().GetAgency<KaijuCouncil>().Kaiju;
            City city = this.scene.ForeignCity;
            // The kaiju's starting position, to which the finally block moves it back.
            WorldPosition home = kaiju.WorldPosition;
            IWorldPositionningService worldPositionning = this.scene.GameClient.Game.Services.GetService<IWorldPositionningService>();
            MetaPanelCity screen = CityScreenTests.GuiService.GetGuiPanel<MetaPanelCity>();

            // The city stands in the kaiju's region, whose effects are registered again at each
            // turn's beginning (another test may have set the kaiju free or founded the city again).
            this.scene.PlayTurn();
            Assert.NotEmpty(city.GetRegionalEffects());
            // The subscription lasts only for this test; the finally block removes it.
            SteamAPI.SteamApps.Subscribe(988450u);
            try
            {
                CityScreenTests.GuiService.Show(typeof(MetaPanelCity), city);
                KaijuInfluencePanel panel = screen.KaijuInfluencePanel;
                Assert.True(panel.IsVisible);
                // Of the three influence buttons, only the first is shown.
                Assert.Equal(new[] { true, false, false }, new[] { panel.KaijuAButton, panel.KaijuBButton, panel.KaijuCButton }.Select(button => button.AgeTransform.Visible));

                this.scene.AssertShowsKaiju(kaiju, () => panel.KaijuAButton.Activate());
                // Using the button also hides the influence panel.
                Assert.False(panel.IsVisible);

                // The region panel hides an infected city's trade routes, and shows them again
                // for a healthy city.
                RegionPanel regionPanel = CityScreenTests.GuiService.GetGuiPanel<RegionPanel>();
                // The infection is reset in finally, so a failing assertion doesn't leave the city
                // infected.
                city.IsInfected = true;
                CityScreenTests.GuiService.Show(typeof(MetaPanelCity), city);
                Assert.False(regionPanel.TradeRoutes.Visible);
                // Showing the scene's own city, which is not infected, brings the trade routes
                // back.
                CityScreenTests.GuiService.Show(typeof(MetaPanelCity), this.scene.City);
                Assert.True(regionPanel.TradeRoutes.Visible);

                // Tamed, the kaiju rises as an army that stands away from its garrison: the button
                // centres the army.
                Assert.Equal(PostOrderResponse.Processed, this.Post(new OrderTameKaiju(0, kaiju)));
                Assert.Equal(PostOrderResponse.Processed, this.Post(new OrderKaijuChangeMode(kaiju, false, true, true)));
                // The army is moved to the first tile of the kaiju's region that holds no army, so
                // that it stands apart from the garrison.
                kaiju.KaijuArmy.SetWorldPositionAndTeleport(kaiju.Region.WorldPositions.First(tile => worldPositionning.GetArmyAtPosition(tile) == null));
                this.scene.PlayTurn();
                CityScreenTests.GuiService.Show(typeof(MetaPanelCity), city);
                this.scene.AssertShowsKaiju(kaiju, () => panel.KaijuAButton.Activate());
            }
            finally
            {
                city.IsInfected = false;
                // Cleanup for the army mode: the army is moved to the first valid settling tile of
                // the region at (4, 2), the mode is switched back, and the kaiju is moved to its
                // home.
                if (kaiju.OnArmyMode())
                {
                    // The army settles where a kaiju may, and the kaiju goes back home, free.
                    kaiju.KaijuArmy.SetWorldPositionAndTeleport(worldPositionning.GetRegion(new WorldPosition(4, 2)).WorldPositions.First(tile => KaijuCouncil.IsPositionValidForSettleKaiju(tile, kaiju)));
                    this.Post(new OrderKaijuChangeMode(kaiju, true, false, true));
                    kaiju.KaijuEmpire.GetAgency<KaijuCouncil>().MoveKaiju(home);
                }

                // Checked rather than assumed, because the test may have failed before the tame
                // order.
                if (kaiju.IsTamed())
                {
                    this.Post(new OrderUntameKaiju(kaiju));
                }

                SteamAPI.SteamApps.Unsubscribe(988450u);
                // The screen is hidden whatever the outcome, so the next test starts with it
                // closed.
                screen.Hide(true);
            }
        }

        [Fact]
        public void TheTechnologyListShowsEachTechnologyAndTheToggleOfThePickedOneStaysOn()
        {
            TechnologyListPanel panel = CityScreenTests.GuiService.GetGuiPanel<TechnologyListPanel>();
            panel.Show();

            TechnologyLine[] lines = panel.TechnologiesTable.GetChildren<TechnologyLine>(false).ToArray();
            // The list holds exactly these three technologies, in this order.
            Assert.Equal(new[] { "TechnologyDefinitionMasonry", "TechnologyDefinitionArchitecture", "TechnologyDefinitionPottery" }, lines.Select(line => line.Technology.Name.ToString()));
            TechnologyLine masonry = lines[0];
            Assert.Equal("%TechnologyDefinitionMasonryTitle", masonry.TechnologyNameLabel.Text);
            Assert.Equal("Gui/DynamicBitmaps/Technologies/techMasonrySmall", masonry.TechnologyImage.Image.name);
            // The line's tooltip carries the player's empire and the constructibles the technology
            // unlocks, here Architecture alone.
            MultipleConstructibleTooltipData data = (MultipleConstructibleTooltipData)masonry.AgeTransform.AgeTooltip.ClientData;
            Assert.Same(this.scene.GameClient.Game.Empires[0], data.Empire);
            Assert.Equal(new[] { "TechnologyDefinitionArchitecture" }, data.Constructibles.Select(unlock => unlock.Name.ToString()));

            // A click on the line's toggle picks the technology; the list refreshes on the next
            // frame and the toggle still marks it.
            masonry.SelectionToggle.Switch();
            Player.RunFrame();

            // CurrentTechnology is static, so a pick made here is seen by any later code until it
            // is cleared.
            Assert.Same(masonry.Technology, TechnologyLine.CurrentTechnology);
            // Only the picked line's toggle is on.
            Assert.Equal(new[] { true, false, false }, lines.Select(line => line.SelectionToggle.State));
            // Switching the same toggle again clears the pick at once, without a frame.
            masonry.SelectionToggle.Switch();
            Assert.Null(TechnologyLine.CurrentTechnology);

            // A double click on the line researches it.
            DepartmentOfScience science = this.scene.GameClient.Game.Empires[0].GetAgency<DepartmentOfScience>();
            // Masonry goes from available to researched by the double click, which also leaves no
            // technology picked.
            Assert.Equal(DepartmentOfScience.ConstructibleElement.State.Available, science.GetTechnologyState(masonry.Technology));
            masonry.DoubleClickButton.DoubleClick();
            Assert.Equal(DepartmentOfScience.ConstructibleElement.State.Researched, science.GetTechnologyState(masonry.Technology));
            Assert.Null(TechnologyLine.CurrentTechnology);
            // The panel is hidden so the next test starts from a closed list.
            panel.Hide(true);
        }

        [Fact]
        public void TheTooltipOverAnElementShowsTheFeaturesOfItsClassFromItsData()
        {
            TechnologyListPanel panel = CityScreenTests.GuiService.GetGuiPanel<TechnologyListPanel>();
            panel.Show();
            TechnologyLine masonry = panel.TechnologiesTable.GetChildren<TechnologyLine>(false).First();

            // Marking the line as the hovered element and running a frame makes the tooltip
            // service build its tooltip.
            AgeManager.Instance.OverrolledTransform = masonry.AgeTransform;
            Player.RunFrame();

            // Single requires exactly one feature category under an object named
            // TooltipTechnology.
            PanelFeatureCategory category = UnityEngine.Object.FindObjectsOfType<PanelFeatureCategory>().Single(feature => feature.transform.parent.name == "TooltipTechnology");
            Assert.True(category.IsVisible);
            Assert.Equal("%TechnologyDefinitionMasonryTitle", category.Title.Text);
            // For masonry, the tooltip's pillar range feature stays hidden.
            Assert.False(UnityEngine.Object.FindObjectOfType<PanelFeaturePillarRange>().AgeTransform.Visible);

            // Clearing the hovered element and running a frame hides the tooltip again.
            AgeManager.Instance.OverrolledTransform = null;
            Player.RunFrame();
            Assert.False(category.IsVisible);
            panel.Hide(true);
        }

        [Fact]
        public void APillarFeatureOverAConstructibleThatIsNoPillarShowsNothing()
        {
            Empire player = this.scene.GameClient.Game.Empires[0];
            // A fresh element whose tooltip has the Technology class and carries Pottery's data,
            // owned by the player.
            AgeTransform element = new UnityEngine.GameObject("Element").AddComponent<AgeTransform>();
            AgeTooltip tooltip = element.gameObject.AddComponent<AgeTooltip>();
            tooltip.Class = "Technology";
            tooltip.ClientData = new ConstructibleTooltipData(player, player, Databases.GetDatabase<DepartmentOfScience.ConstructibleElement>().GetValue("TechnologyDefinitionPottery"));

            AgeManager.Instance.OverrolledTransform = element;
            Player.RunFrame();

            PanelFeaturePillar pillar = UnityEngine.Object.FindObjectOfType<PanelFeaturePillar>();
            // The pillar feature counts as shown, yet its transform is hidden, so nothing of it is
            // drawn.
            Assert.True(pillar.IsVisible);
            Assert.False(pillar.AgeTransform.Visible);
            // The hovered element is cleared so that later tests start without a tooltip.
            AgeManager.Instance.OverrolledTransform = null;
            Player.RunFrame();
        }

        [Fact]
        public void ALabelStandsOverEachCityAndPointOfInterestOfTheWorldViewAndACitysGoesWithIt()
        {
            PointOfInterestLayerPanel panel = CityScreenTests.GuiService.GetGuiPanel<PointOfInterestLayerPanel>();
            CityLabelLayerPanel cityPanel = CityScreenTests.GuiService.GetGuiPanel<CityLabelLayerPanel>();
            City foreignCity = this.scene.ForeignCity;
            // A frame is run so the layers show before their visibility is checked.
            Player.RunFrame();
            Assert.True(panel.IsVisible);
            Assert.True(cityPanel.IsVisible);

            // Regions whose PointOfInterests is null add no points.
            PointOfInterest[] points = this.scene.GameClient.Game.World.Regions.SelectMany(region => region.PointOfInterests ?? new PointOfInterest[0]).ToArray();
            PointOfInterestLabel[] labels = panel.LabelsTable.GetChildren<PointOfInterestLabel>(false).ToArray();
            Assert.NotEmpty(points);
            // There is one label per point, in the same order as the regions and their points.
            Assert.Equal(points, labels.Select(label => label.PointOfInterest));
            foreach (PointOfInterestLabel label in labels)
            {
                // The pillage sub-label shows exactly when an army is pillaging the point or the
                // point carries the pillage status tag.
                bool pillage = label.PointOfInterest.ArmyPillaging.IsValid || label.PointOfInterest.SimulationObject.Tags.Contains(DepartmentOfDefense.PillageStatusDescriptor);
                Assert.Equal(pillage, label.PillageSubLabel.AgeTransform.Visible);
            }

            // The mouse over a label gives the mouse cursor the label's look until it leaves.
            GuiManager mouseCursor = (GuiManager)Services.GetService<IMouseCursorService>();
            AgeManager.Instance.OverrolledTransform = labels[0].AgeTransform;
            // Setting the hovered element pushes the key at once, without running a frame;
            // clearing it removes the key.
            Assert.Equal(typeof(PointOfInterestLabel).ToString(), mouseCursor.MouseCursorKeys.Last());
            AgeManager.Instance.OverrolledTransform = null;
            Assert.DoesNotContain(mouseCursor.MouseCursorKeys, key => key == typeof(PointOfInterestLabel).ToString());

            // The razed city's garrison leaves in a new army, which goes too once the city is
            // founded again.
            Assert.Equal(new[] { this.scene.City, foreignCity }, this.CityLabels(cityPanel));
            DepartmentOfDefense defense = foreignCity.Empire.GetAgency<DepartmentOfDefense>();
            // Snapshot of the foreign empire's armies before the razing, used below to pick out
            // the new ones.
            Army[] armies = defense.Armies.ToArray();
            // The city is tagged as razed, with the razing due next turn, and then the turn is
            // played.
            foreignCity.SimulationObject.Tags.AddTag(City.TagCityStatusRazed);
            foreignCity.TurnWhenToProceedWithRazing = this.scene.GameClient.Game.Turn + 1;
            this.scene.PlayTurn();
            Player.RunFrame();
            // Only the player's city keeps a label.
            Assert.Equal(new[] { this.scene.City }, this.CityLabels(cityPanel));
            Assert.NotNull(this.scene.ForeignCity);
            // Each army that is not in the snapshot is disbanded.
            foreach (Army army in defense.Armies.Except(armies).ToArray())
            {
                this.scene.Disband(army);
            }
        }

        [Fact]
        public void APropertiesValueFeatureGivesEachPropertyItsOwnSymbolWhenANameIsEmpty()
        {
            City city = this.scene.City;
            XmlDocument document = new XmlDocument();
            // The first property has a symbol, the second has an empty name and a symbol, and the
            // third has no symbol.
            document.LoadXml("<Feature Name=\"PropertiesValue\"><Property Name=\"Population\" Symbol=\"Citizen\" /><Property Name=\"\" Symbol=\"Ghost\" /><Property Name=\"CityGrowthStock\" /></Feature>");
            PanelFeaturePropertiesValue feature = CityScreenTests.GuiService.GetGuiPanel<PanelFeaturePropertiesValue>();
            feature.FeatureDescription = document.DocumentElement;

            feature.Show(null, city);

            // The empty-named property adds nothing, and the one without a symbol uses its name
            // plus Symbol; two spaces separate the entries. With a population of 3 and a stock of
            // 12, this gives "3 %CitizenSymbol  12 %CityGrowthStockSymbol".
            Assert.Equal(string.Format("{0} %CitizenSymbol  {1} %CityGrowthStockSymbol", city.GetPropertyValue(SimulationProperties.Population), city.GetPropertyValue(SimulationProperties.CityGrowthStock)), feature.Title.Text);
            feature.Hide(true);
        }
        private City[] CityLabels(CityLabelLayerPanel panel)
        {
            // Ordered by empire index so the result doesn't depend on the order of the table's
            // children.
            return panel.LabelsTable.GetChildren<CityLabel>(false).Select(label => label.City).OrderBy(city => city.Empire.Index).ToArray();
        }

        /// <summary>
        /// Posts an order as the player does, and runs the game until its ticket comes back.
        /// </summary>
        private PostOrderResponse Post(Order order)
        {
            Ticket ticket;
            // Orders are always posted by empire 0, the player.
            this.scene.GameClient.Game.Empires[0].PlayerControllers.Client.PostOrder(order, out ticket, null);
            this.scene.RunGame(() => ticket.Raised);
            return ticket.Result;
        }

        /// <summary>
        /// Builds the same two strings as Shown, in the same order. For a population of 3, the
        /// growth limit is the one for a population of 4. With a stock of 12, a limit of 40 and a
        /// net growth of 5, the second string reads "12/40 (+5)".
        /// </summary>
        private static string[] Expected(City city)
        {
            float population = city.GetPropertyValue(SimulationProperties.Population);
            return new[] { population.ToString(), string.Format("{0}/{1} (+{2})", city.GetPropertyValue(SimulationProperties.CityGrowthStock), DepartmentOfTheInterior.ComputeGrowthLimit(city.SimulationObject, population + 1f), city.GetPropertyValue(SimulationProperties.NetCityGrowth)) };
        }

        private static string[] Shown(CityInfoPanel info)
        {
            // Population first and growth second, matching the order of Expected.
            return new[] { info.PopulationValue.Text, info.GrowthValue.Text };
        }
    }
}
