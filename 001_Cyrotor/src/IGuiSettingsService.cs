/*
 * Declares two constrained GUI options as a service: a latent, priority-10 high-definition toggle
 * and a non-latent, priority-20 palette drop list.
 */
using Cyrotor.Unity.Options;

public interface IGuiSettingsService : Cyrotor.Unity.Framework.IService
{
	[OptionTypeConstrained]
	[OptionTypeToggle("HighDefinitionUI", Priority = 10, Latent = true)]
	bool HighDefinitionUI { get; set; }

	[OptionTypeConstrained]
	[OptionTypeEmpireColorPaletteDropList("EmpireColorPalette", Priority = 20, Latent = false)]
	string EmpireColorPalette { get; set; }
}
