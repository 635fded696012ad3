// Framework replacement: Cyrotor.Unity.Options' options service, a manager of the scene. Each
// settings service (an interface of services whose properties carry option attributes) is served
// by a proxy whose properties are the options: each is registered from its attribute, under the
// attribute's title, with its default (a toggle is off, a drop list holds its first item); a
// change is written to the settings file of this machine at once, and the file is read back at
// the next start.
namespace Cyrotor.Unity.Options
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Xml.Linq;

    using Cyrotor.Unity.Framework;

    /// <summary>
    /// The options service. The settings file is SettingsPath when it is set, else the command
    /// line's --settings=PATH, else Options.xml in the product's folder of the user's local
    /// application data.
    /// </summary>
    public class OptionsManager : Manager
    {
        private readonly Dictionary<string, Option> options = new Dictionary<string, Option>();

        public string SettingsPath { get; set; }

        public override IEnumerator BindServices()
        {
            yield return base.BindServices();
            if (string.IsNullOrEmpty(this.SettingsPath))
            {
                string argument = Environment.GetCommandLineArgs().FirstOrDefault(item => item.StartsWith("--settings=", StringComparison.Ordinal));
                this.SettingsPath = (argument != null) ? argument.Substring("--settings=".Length) : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), UnityEngine.Application.productName, "Options.xml");
            }

            MethodInfo addService = typeof(Services).GetMethod("AddService");
            foreach (Type settings in OptionsManager.FindSettingsServices())
            {
                foreach (PropertyInfo property in settings.GetProperties())
                {
                    OptionTypeAttribute attribute = property.GetCustomAttribute<OptionTypeAttribute>();
                    if (attribute != null)
                    {
                        this.options[attribute.Title] = new Option(attribute, property.PropertyType);
                    }
                }

                object proxy = DispatchProxy.Create(settings, typeof(SettingsProxy));
                ((SettingsProxy)proxy).OptionsManager = this;
                addService.MakeGenericMethod(settings).Invoke(null, new object[] { proxy });
            }

            this.Load();
        }

        public object GetValue(string name)
        {
            return this.options[name].Value;
        }

        /// <summary>
        /// Changes an option and writes the settings file.
        /// </summary>
        public void SetValue(string name, object value)
        {
            this.options[name].Value = value;
            this.Save();
        }

        private static IEnumerable<Type> FindSettingsServices()
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(assembly => assembly.GetTypes())
                .Where(type => type.IsInterface && typeof(IService).IsAssignableFrom(type) && type.GetProperties().Any(property => property.IsDefined(typeof(OptionTypeAttribute))));
        }

        private void Load()
        {
            if (!File.Exists(this.SettingsPath))
            {
                return;
            }

            foreach (XElement element in XDocument.Load(this.SettingsPath).Root.Elements("Option"))
            {
                Option option;
                if (this.options.TryGetValue((string)element.Attribute("Name"), out option))
                {
                    option.Value = Convert.ChangeType((string)element.Attribute("Value"), option.Type, CultureInfo.InvariantCulture);
                }
            }
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(this.SettingsPath)));
            XElement root = new XElement("Options", this.options.Select(pair => new XElement("Option", new XAttribute("Name", pair.Key), new XAttribute("Value", Convert.ToString(pair.Value.Value, CultureInfo.InvariantCulture) ?? string.Empty))));
            root.Save(this.SettingsPath);
        }

        /// <summary>
        /// An option: the type of its value, and the value.
        /// </summary>
        private sealed class Option
        {
            public Option(OptionTypeAttribute attribute, Type type)
            {
                this.Type = type;
                OptionTypeDropListAttribute dropList = attribute as OptionTypeDropListAttribute;
                if (dropList != null)
                {
                    this.Value = dropList.Items.FirstOrDefault();
                }
                else if (type.IsValueType)
                {
                    this.Value = Activator.CreateInstance(type);
                }
            }

            public Type Type { get; private set; }

            public object Value { get; set; }
        }

        /// <summary>
        /// A settings service: each property reads or changes the option its attribute names. A
        /// read-only XIndex property gives the place of option X's value in its drop list.
        /// </summary>
        public class SettingsProxy : DispatchProxy
        {
            internal OptionsManager OptionsManager { get; set; }

            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                PropertyInfo property = targetMethod.DeclaringType.GetProperties().First(item => item.GetMethod == targetMethod || item.SetMethod == targetMethod);
                OptionTypeAttribute attribute = property.GetCustomAttribute<OptionTypeAttribute>();
                if (attribute == null)
                {
                    string name = property.Name.Substring(0, property.Name.Length - "Index".Length);
                    OptionTypeDropListAttribute dropList = (OptionTypeDropListAttribute)targetMethod.DeclaringType.GetProperty(name).GetCustomAttribute<OptionTypeAttribute>();
                    return Array.IndexOf(dropList.Items, this.OptionsManager.GetValue(dropList.Title));
                }

                if (targetMethod == property.SetMethod)
                {
                    this.OptionsManager.SetValue(attribute.Title, args[0]);
                    return null;
                }

                return this.OptionsManager.GetValue(attribute.Title);
            }
        }
    }
}
