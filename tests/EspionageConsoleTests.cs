namespace Tests
{
    using System.Linq;

    using Cyrotor.Interop.Steamworks;
    using Cyrotor.Unity.Framework;

    using UnityEngine;

    using Xunit;

    /// <summary>
    /// The espionage screen, the infected cities and the console, in the launched game.
    /// </summary>
    [Collection("Scene")]
    public class EspionageConsoleTests
    {
        private readonly SceneFixture scene;

        public EspionageConsoleTests(SceneFixture scene)
        {
            this.scene = scene;
        }

        private static InGameConsolePanel Console
        {
            get
            {
                return Services.GetService<IGuiService>().GetGuiPanel<InGameConsolePanel>();
            }
        }

        private static string LastLine
        {
            get
            {
                return Console.LinesContainer.GetChildren().Last().GetComponent<ConsoleLine>().Label.Text;
            }
        }

        [Fact]
        public void ATypedLineRunsItsCommandOrGoesToTheServerAsChat()
        {
            Console.Show();

            Enter("/w nobody hello");
            Assert.Equal("No player is named nobody.", LastLine);
            Assert.Equal(Console.AnnouncementColor, Console.LinesContainer.GetChildren().Last().GetComponent<ConsoleLine>().Label.TintColor);

            Enter("hello all");
            this.scene.RunGame(() => LastLine.EndsWith("hello all"));
            Assert.EndsWith(string.Format("] #{0}#Player1#REVERT#: hello all", this.scene.GameClient.Game.Empires[0].Color.GetAgeCompatibleColorCode()), LastLine);
        }

        [Fact]
        public void WhispersAndEmpireMessagesTakeTheirSenderAndReceiverForms()
        {
            Empire player = this.scene.GameClient.Game.Empires[0];
            Empire other = this.scene.GameClient.Game.Empires[1];
            Console.Show();

            Enter("/w AI2 psst");
            this.scene.RunGame(() => LastLine.EndsWith("psst"));
            Assert.EndsWith("] To AI2: psst", LastLine);
            Enter("/e ai2 truce");
            this.scene.RunGame(() => LastLine.EndsWith("truce"));
            Assert.EndsWith("] To " + other.LocalizedName + ": truce", LastLine);

            // The answers of the other empire's player come from the server.
            string from = string.Format("#{0}#AI2#REVERT#", other.Color.GetAgeCompatibleColorCode());
            this.Receive(ChatMessageType.Player, "no");
            Assert.EndsWith("] From " + from + ": no", LastLine);
            this.Receive(ChatMessageType.Empire, "never");
            Assert.EndsWith(string.Format("] {0} ({1}) to {2}: never", from, other.LocalizedName, player.LocalizedName), LastLine);
        }

        [Fact]
        public void TheHistoryMovesARepeatedLineToItsEndAndTabCompletesToTheLongestSharedPrefix()
        {
            ICommandService commandService = Services.GetService<ICommandService>();
            commandService.RegisterCommand(new Command("reset", arguments => "reset done"));
            commandService.RegisterCommand(new Command("resetall", arguments => string.Empty));
            Console.Show();

            Enter("reset");
            Assert.Equal("reset done", LastLine);
            Enter("resetall");
            Enter("reset");
            Assert.Equal("reset", Press(KeyCode.UpArrow));
            Assert.Equal("resetall", Press(KeyCode.UpArrow));
            Assert.NotEqual("reset", Press(KeyCode.UpArrow));

            // Twenty lines later, the history holds the last twenty.
            for (int line = 0; line < 20; line++)
            {
                Enter("reset" + line);
            }

            Enter("reset5");
            Assert.Equal("reset0", Enumerable.Range(0, 20).Select(press => Press(KeyCode.UpArrow)).ToList().Last());

            Console.InputTextfield.ReplaceInputText("re");
            Assert.Equal("reset", Press(KeyCode.Tab));
        }

        private static string Press(KeyCode key)
        {
            Input.SetKey(key, true);
            Console.gameObject.SendMessage("OnKeyDownCB");
            Input.SetKey(key, false);
            return Console.InputTextfield.AgePrimitiveLabel.Text;
        }

        private void Receive(ChatMessageType type, string text)
        {
            this.scene.GameClient.Receive(new GameServerChatMessage(new ChatMessageDescriptor(type, new SteamID(2), this.scene.GameClient.SteamIDUser, text)).Pack());
            this.scene.RunGame(() => LastLine.EndsWith(text));
        }

        private static void Enter(string line)
        {
            Console.InputTextfield.ReplaceInputText(line);
            Console.gameObject.SendMessage("OnValidateCB");
        }
    }
}
