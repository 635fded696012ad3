/*
 * Each test drives the shared scene fixture's launched game. Events go to the global event
 * service, and the test then reads the newest entries of the notification manager's list and the
 * razed-city panel fetched from the GUI service. Notifications pile up across the collection, so
 * the tests take the last entry or compare counts instead of expecting an empty list. The options
 * test binds a second options manager to the fixture's settings path, then rebinds the first one
 * so the services end where they started.
 */
namespace Tests
{
    using System.Linq;

    using Cyrotor.Unity.Event;
    using Cyrotor.Unity.Framework;
    using Cyrotor.Unity.Options;

    using UnityEngine;

    using Xunit;

    /// <summary>
    /// The launched game's events become notifications through the notification service, and pop
    /// up in the GUI service's panels as the options say; the options outlive a run.
    /// </summary>
    [Collection("Scene")]
    public class NotificationTests
    {
        private readonly SceneFixture scene;

        public NotificationTests(SceneFixture scene)
        {
            this.scene = scene;
        }

        /// <summary>
        /// The cast to the concrete manager is what exposes the Notifications list; it throws if
        /// the registered service is of another type.
        /// </summary>
        private GuiNotificationManager NotificationService
        {
            get
            {
                return (GuiNotificationManager)this.scene.GameClient.Game.Services.GetService<Cyrotor.Unity.Gui.IGuiNotificationService>();
            }
        }

        [Fact]
        public void ARazedCitysEventPopsUpItsNotificationAsItsOptionSays()
        {
            Empire player = this.scene.GameClient.Game.Empires[0];
            IGuiNotificationSettingsService options = Services.GetService<IGuiNotificationSettingsService>();
            NotificationPanelCityRazed panel = Services.GetService<IGuiService>().GetGuiPanel<NotificationPanelCityRazed>();
            // Set before notifying, so the first razing pops up whatever an earlier test in the
            // collection left in the option.
            options.AutoPopupNotificationCityRazed = true;

            Services.GetService<IEventService>().Notify(new EventCityRazed(player, this.scene.City.Region, this.scene.GameClient.Game.Empires[1]));

            // Last() takes the entry this event added, since the list still holds notifications
            // from earlier tests.
            GuiNotificationCityRazed notification = this.NotificationService.Notifications.OfType<GuiNotificationCityRazed>().Last();
            Assert.Equal("City razed", notification.Title);
            Assert.Equal(string.Format("The city of {0} has been razed by {1}.", this.scene.City.Region.LocalizedName, this.scene.GameClient.Game.Empires[1].LocalizedName), notification.Description);
            Assert.True(panel.IsVisible);
            Assert.Equal(notification.Description, panel.Description.Text);
            Assert.Equal(notification.Title, panel.Title.Text);

            // The panel's toggle switches the option off; the next razing is only listed.
            panel.GetComponentsInChildren<AgeControlToggle>().Single().Switch();
            Assert.False(options.AutoPopupNotificationCityRazed);
            // Hidden here, so the false IsVisible below can only mean the second razing did not
            // pop the panel up.
            panel.Hide(false);
            // The razer is a minor empire named "Minor", which is why the expected description
            // below ends with "the Minor minor faction".
            Services.GetService<IEventService>().Notify(new EventCityRazed(player, this.scene.City.Region, new MinorEmpire("Minor", null, 0)));

            GuiNotificationCityRazed listed = this.NotificationService.Notifications.OfType<GuiNotificationCityRazed>().Last();
            Assert.NotSame(notification, listed);
            Assert.Equal(string.Format("The city of {0} has been razed by the Minor minor faction.", this.scene.City.Region.LocalizedName), listed.Description);
            Assert.False(panel.IsVisible);
        }

        [Fact]
        public void AnEventThatItsNotificationRefusesOrThatIsNotThePlayersMakesNone()
        {
            Empire player = this.scene.GameClient.Game.Empires[0];
            // The count is taken first because the shared list is never empty; an unchanged count
            // proves neither event below added an entry.
            int count = this.NotificationService.Notifications.Count;

            // The player's event with a null razer.
            Services.GetService<IEventService>().Notify(new EventCityRazed(player, this.scene.City.Region, null));
            // An event whose empire is the AI's, with the player as razer.
            Services.GetService<IEventService>().Notify(new EventCityRazed(this.scene.GameClient.Game.Empires[1], this.scene.City.Region, player));

            Assert.Equal(count, this.NotificationService.Notifications.Count);
        }

        [Fact]
        public void AnOptionChangedInOneRunIsReadBackInTheNext()
        {
            OptionsManager run = Object.FindObjectOfType<OptionsManager>();
            Assert.Equal("Standard", Services.GetService<IGuiSettingsService>().EmpireColorPalette);
            Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationMedalFailed = true;

            // A second manager reading the same settings path, so the values the services report
            // below count as read back from the file.
            OptionsManager nextRun = new GameObject("Options").AddComponent<OptionsManager>();
            nextRun.SettingsPath = this.scene.SettingsPath;
            nextRun.StartCoroutine(nextRun.BindServices());

            Assert.True(Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationMedalFailed);
            // An option the test left alone stays false, so the true value above is not just every
            // option being on.
            Assert.False(Services.GetService<IGuiNotificationSettingsService>().AutoPopupNotificationMedalCompleted);
            Object.Destroy(nextRun.gameObject);
            // Rebinding the scene's own manager after the second one is destroyed leaves the
            // services bound to it for later tests.
            run.StartCoroutine(run.BindServices());
        }
    }
}
