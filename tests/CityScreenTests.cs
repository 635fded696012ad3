namespace Tests
{
    using System.Linq;
    using System.Xml;

    using Cyrotor.Unity.Framework;

    using UnityPlayer;

    using Xunit;

    /// <summary>
    /// The GUI service's screens of a launched game and the tooltips over their elements, which
    /// the tooltip service builds from the features of their class.
    /// </summary>
    [Collection("Scene")]
    public class CityScreenTests
    {
        private readonly SceneFixture scene;

        public CityScreenTests(SceneFixture scene)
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

        [Fact]
        public void TheTechnologyListShowsEachTechnologyAndTheToggleOfThePickedOneStaysOn()
        {
            TechnologyListPanel panel = CityScreenTests.GuiService.GetGuiPanel<TechnologyListPanel>();
            panel.Show();

            TechnologyLine[] lines = panel.TechnologiesTable.GetChildren<TechnologyLine>(false).ToArray();
            Assert.Equal(new[] { "TechnologyDefinitionMasonry", "TechnologyDefinitionArchitecture", "TechnologyDefinitionPottery" }, lines.Select(line => line.Technology.Name.ToString()));
            TechnologyLine masonry = lines[0];
            Assert.Equal("%TechnologyDefinitionMasonryTitle", masonry.TechnologyNameLabel.Text);
            Assert.Equal("Gui/DynamicBitmaps/Technologies/techMasonrySmall", masonry.TechnologyImage.Image.name);
            MultipleConstructibleTooltipData data = (MultipleConstructibleTooltipData)masonry.AgeTransform.AgeTooltip.ClientData;
            Assert.Same(this.scene.GameClient.Game.Empires[0], data.Empire);
            Assert.Equal(new[] { "TechnologyDefinitionArchitecture" }, data.Constructibles.Select(unlock => unlock.Name.ToString()));

            // A click on the line's toggle, as its prefab wires it, picks the technology; the list
            // refreshes on the next frame and the toggle still marks it.
            masonry.SelectionToggle.OnSwitchObject = masonry.gameObject;
            masonry.SelectionToggle.OnSwitchMethod = "OnSwitchLine";
            masonry.SelectionToggle.Switch();
            Player.RunFrame();

            Assert.Same(masonry.Technology, TechnologyLine.CurrentTechnology);
            Assert.Equal(new[] { true, false, false }, lines.Select(line => line.SelectionToggle.State));
            masonry.SelectionToggle.Switch();
            Assert.Null(TechnologyLine.CurrentTechnology);
            panel.Hide(true);
        }

        [Fact]
        public void TheTooltipOverAnElementShowsTheFeaturesOfItsClassFromItsData()
        {
            TechnologyListPanel panel = CityScreenTests.GuiService.GetGuiPanel<TechnologyListPanel>();
            panel.Show();
            TechnologyLine masonry = panel.TechnologiesTable.GetChildren<TechnologyLine>(false).First();

            AgeManager.Instance.OverrolledTransform = masonry.AgeTransform;
            Player.RunFrame();

            PanelFeatureCategory category = UnityEngine.Object.FindObjectsOfType<PanelFeatureCategory>().Single(feature => feature.transform.parent.name == "TooltipTechnology");
            Assert.True(category.IsVisible);
            Assert.Equal("%TechnologyDefinitionMasonryTitle", category.Title.Text);
            Assert.False(UnityEngine.Object.FindObjectOfType<PanelFeaturePillarRange>().AgeTransform.Visible);

            AgeManager.Instance.OverrolledTransform = null;
            Player.RunFrame();
            Assert.False(category.IsVisible);
            panel.Hide(true);
        }

        [Fact]
        public void APillarFeatureOverAConstructibleThatIsNoPillarShowsNothing()
        {
            Empire player = this.scene.GameClient.Game.Empires[0];
            AgeTransform element = new UnityEngine.GameObject("Element").AddComponent<AgeTransform>();
            AgeTooltip tooltip = element.gameObject.AddComponent<AgeTooltip>();
            tooltip.Class = "Technology";
            tooltip.ClientData = new ConstructibleTooltipData(player, player, Databases.GetDatabase<DepartmentOfScience.ConstructibleElement>().GetValue("TechnologyDefinitionPottery"));

            AgeManager.Instance.OverrolledTransform = element;
            Player.RunFrame();

            PanelFeaturePillar pillar = UnityEngine.Object.FindObjectOfType<PanelFeaturePillar>();
            Assert.True(pillar.IsVisible);
            Assert.False(pillar.AgeTransform.Visible);
            AgeManager.Instance.OverrolledTransform = null;
            Player.RunFrame();
        }

        [Fact]
        public void ALabelStandsOverEachPointOfInterestOfTheWorldViewWithItsPillageBadge()
        {
            PointOfInterestLayerPanel panel = CityScreenTests.GuiService.GetGuiPanel<PointOfInterestLayerPanel>();
            Assert.True(panel.IsVisible);
            Player.RunFrame();

            PointOfInterest[] points = this.scene.GameClient.Game.World.Regions.SelectMany(region => region.PointOfInterests ?? new PointOfInterest[0]).ToArray();
            PointOfInterestLabel[] labels = panel.LabelsTable.GetChildren<PointOfInterestLabel>(false).ToArray();
            Assert.NotEmpty(points);
            Assert.Equal(points, labels.Select(label => label.PointOfInterest));
            foreach (PointOfInterestLabel label in labels)
            {
                bool pillage = label.PointOfInterest.ArmyPillaging.IsValid || label.PointOfInterest.SimulationObject.Tags.Contains(DepartmentOfDefense.PillageStatusDescriptor);
                Assert.Equal(pillage, label.PillageSubLabel.AgeTransform.Visible);
            }
        }

        [Fact]
        public void APropertiesValueFeatureGivesEachPropertyItsOwnSymbolWhenANameIsEmpty()
        {
            City city = this.scene.City;
            XmlDocument document = new XmlDocument();
            document.LoadXml("<Feature Name=\"PropertiesValue\"><Property Name=\"Population\" Symbol=\"Citizen\" /><Property Name=\"\" Symbol=\"Ghost\" /><Property Name=\"CityGrowthStock\" /></Feature>");
            PanelFeaturePropertiesValue feature = CityScreenTests.GuiService.GetGuiPanel<PanelFeaturePropertiesValue>();
            feature.FeatureDescription = document.DocumentElement;

            feature.Show(null, city);

            Assert.Equal(string.Format("{0} %CitizenSymbol  {1} %CityGrowthStockSymbol", city.GetPropertyValue(SimulationProperties.Population), city.GetPropertyValue(SimulationProperties.CityGrowthStock)), feature.Title.Text);
            feature.Hide(true);
        }
    }
}
