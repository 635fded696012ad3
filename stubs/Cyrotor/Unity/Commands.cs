// Framework replacement: Cyrotor.Unity.Framework's command service, which runs the console's
// commands: each is registered under its name, and a typed line whose first word names one runs
// it with the line's other words; what it prints goes out to the listeners of the output.
namespace Cyrotor.Unity.Framework
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// What a command printed.
    /// </summary>
    public class CommandOutputEventArgs : EventArgs
    {
        public CommandOutputEventArgs(string output)
        {
            this.Output = output;
        }

        public string Output { get; private set; }
    }

    /// <summary>
    /// A command: its name, and what it does with the words that follow it; it gives back what
    /// it prints (empty for nothing).
    /// </summary>
    public class Command
    {
        private readonly Func<string[], string> execute;

        public Command(string name, Func<string[], string> execute)
        {
            this.Name = name;
            this.execute = execute;
        }

        public string Name { get; private set; }

        public string Execute(string[] arguments)
        {
            return this.execute(arguments) ?? string.Empty;
        }
    }

    /// <summary>
    /// The service that runs the registered commands.
    /// </summary>
    public interface ICommandService : IService
    {
        event EventHandler<CommandOutputEventArgs> Output;

        IEnumerable<Command> Commands { get; }

        void RegisterCommand(Command command);

        void UnregisterCommand(Command command);

        /// <summary>
        /// Runs the command that the line's first word names, case aside; false when none does.
        /// </summary>
        bool Execute(string commandLine);
    }

    /// <summary>
    /// The scene's command service.
    /// </summary>
    public class CommandManager : Manager, ICommandService
    {
        private readonly List<Command> commands = new List<Command>();

        public event EventHandler<CommandOutputEventArgs> Output;

        public IEnumerable<Command> Commands
        {
            get
            {
                return this.commands;
            }
        }

        public override IEnumerator BindServices()
        {
            yield return base.BindServices();
            Services.AddService<ICommandService>(this);
        }

        /// <summary>
        /// Registers a command; it takes the place of one of the same name.
        /// </summary>
        public void RegisterCommand(Command command)
        {
            this.commands.RemoveAll(item => string.Equals(item.Name, command.Name, StringComparison.OrdinalIgnoreCase));
            this.commands.Add(command);
        }

        public void UnregisterCommand(Command command)
        {
            this.commands.Remove(command);
        }

        public bool Execute(string commandLine)
        {
            string[] words = (commandLine ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            Command command = (words.Length == 0) ? null : this.commands.FirstOrDefault(item => string.Equals(item.Name, words[0], StringComparison.OrdinalIgnoreCase));
            if (command == null)
            {
                return false;
            }

            string output = command.Execute(words.Skip(1).ToArray());
            if (this.Output != null)
            {
                this.Output(this, new CommandOutputEventArgs(output));
            }

            return true;
        }
    }
}
