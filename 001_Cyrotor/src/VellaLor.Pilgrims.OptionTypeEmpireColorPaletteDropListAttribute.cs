/*
 * Supplies the entries of the option drop list for empire colour palettes. It returns the names of
 * all palettes in the database, cached in static fields and rebuilt when the runtime hash key
 * changes. When no palettes are found, "Standard" is the only entry.
 */
using System.Linq;
using UnityEngine;
using Cyrotor;
using Cyrotor.Unity;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Options;
using Cyrotor.Unity.Runtime;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Session;
using Cyrotor.Unity.Sound;
public class OptionTypeEmpireColorPaletteDropListAttribute : OptionTypeDropListAttribute
{
    private static string runtimeHash;
    private static string[] paletteNames;

    public override string[] Items
    {
        get
        {
            // With no runtime service the key stays empty; because the cached hash starts as null,
            // the first read still loads the palettes.
            string text = string.Empty;

            var service = Services.GetService<Cyrotor.Unity.Runtime.IRuntimeService>();
            if (service != null)
            {
                text = service.Runtime.HashKey;
            }

            if (text != OptionTypeEmpireColorPaletteDropListAttribute.runtimeHash)
            {
                OptionTypeEmpireColorPaletteDropListAttribute.runtimeHash = text;
                var database = Databases.GetDatabase<Palette>(false);
                // Without a palette database the previously cached names are kept.
                if (database != null)
                {
                    OptionTypeEmpireColorPaletteDropListAttribute.paletteNames = database.Select((Palette palette) => (string)palette.Name).ToArray<string>();
                }
            }

            if (OptionTypeEmpireColorPaletteDropListAttribute.paletteNames == null || OptionTypeEmpireColorPaletteDropListAttribute.paletteNames.Length == 0)
            {
                OptionTypeEmpireColorPaletteDropListAttribute.paletteNames = new string[]
                {
                    "Standard"
                };
            }

            return OptionTypeEmpireColorPaletteDropListAttribute.paletteNames;
        }

        // Assigned values are discarded; the list always comes from the getter.
        set
        {
        }
    }

    public OptionTypeEmpireColorPaletteDropListAttribute(string title) : base(title)
    {
    }
}
