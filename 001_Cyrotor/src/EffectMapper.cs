using System.Collections.Generic;
using Cyrotor.Unity.Gui.SimulationEffect;
using UnityEngine;

/// <summary>
/// Shows a list of effects, a line each: its height follows the lines.
/// </summary>
public class EffectMapper : MonoBehaviour
{
	public AgeTransform EffectsList;

	public List<EffectDescription> Effects { get; private set; }

	public void LoadEffects(List<EffectDescription> effectDescriptions, bool showTitle)
	{
		this.Effects = new List<EffectDescription>(effectDescriptions);
		base.GetComponent<AgeTransform>().Height = (float)(this.Effects.Count * new AgeFont().LineHeight);
	}
}
