/*
 * Fades every child renderer's materials in, or out when FadeOut is set, by scaling their _Opacity
 * float over Duration seconds, then removes itself. A material without _Opacity gets a replacement
 * shader, found by its shader's name plus Suffix or else by ReplacementShaderName, but only if
 * that shader has _Opacity. Materials keep their replacement shaders after a fade-out, and get
 * their original shaders back after a fade-in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldPawnFadeIn : MonoBehaviour
{
	public string ReplacementShaderName;

	public float Duration = 4.0f;

	public bool FadeOut;

	public string Suffix = " (Alpha)";

	protected virtual void Start()
	{
		StartCoroutine(FadeIn());
	}

	private IEnumerator FadeIn()
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		if (renderers != null)
		{
			List<KeyValuePair<Material, float>> materials = new List<KeyValuePair<Material, float>>();
			List<KeyValuePair<Material, Shader>> replacements = new List<KeyValuePair<Material, Shader>>();
			for (int index = 0; index < renderers.Length; index++)
			{
				Renderer r = renderers[index];
				// Renderer.materials instantiates this renderer's materials on first access, so
				// the fade changes only this object's copies.
				for (int jndex = 0; jndex < r.materials.Length; jndex++)
				{
					if (r.materials[jndex].HasProperty("_Opacity"))
					{
						// The material's own opacity is recorded as the level to fade towards or
						// from.
						float opacity = r.materials[jndex].GetFloat("_Opacity");
						materials.Add(new KeyValuePair<Material, float>(r.materials[jndex], opacity));
					}
					else
					{
						//The decent implementation would be a dictionnary from shader name to shader replacement
						//However, unity defines an hidden limit for serializable Dictionnaries of 4Mb which we cannot afford to reach with Endless Legend.
						string replacementShaderName = r.materials[jndex].shader.name + Suffix;
						Shader replacementShader = Shader.Find(replacementShaderName);
						if (replacementShader == null && !string.IsNullOrEmpty(ReplacementShaderName))
						{
							replacementShader = Shader.Find(ReplacementShaderName);
						}
						if (replacementShader != null)
						{
							Material replacementMaterial = new Material(replacementShader);
							if (replacementMaterial.HasProperty("_Opacity"))
							{
								// With a swapped shader, the reference level is the replacement
								// shader's default _Opacity, read from a temporary material.
								float opacity = replacementMaterial.GetFloat("_Opacity");
								materials.Add(new KeyValuePair<Material, float>(r.materials[jndex], opacity));
								replacements.Add(new KeyValuePair<Material, Shader>(r.materials[jndex], r.materials[jndex].shader));
								r.materials[jndex].shader = replacementShader;
							}
						}
					}
				}
			}
			// With no material that can fade, the component removes itself at once.
			if (materials.Count > 0)
			{
				// Progress grows by Time.deltaTime each frame, and for a fade-out it is inverted.
				// With Duration 4 and a stored opacity of 0.8, opacity at t = 1 is 0.8 × 0.25 =
				// 0.2 when fading in and 0.8 × 0.75 = 0.6 when fading out.
				for (float time = 0.0f; time < Duration; time += Time.deltaTime)
				{
					float progress = time / Duration;
					if (FadeOut)
					{
						progress = 1.0f - progress;
					}
					for (int index = 0; index < materials.Count; index++)
					{
						KeyValuePair<Material, float> material = materials[index];
						material.Key.SetFloat("_Opacity", materials[index].Value * progress);
					}
					yield return null;
				}
				// The loop stops just short of progress 1, so after a fade-in the opacity is
				// snapped to its stored value before the original shaders are restored.
				if (!FadeOut)
				{
					for (int index = 0; index < materials.Count; index++)
					{
						KeyValuePair<Material, float> material = materials[index];
						material.Key.SetFloat("_Opacity", materials[index].Value);
					}
					foreach (KeyValuePair<Material, Shader> replacement in replacements)
					{
						replacement.Key.shader = replacement.Value;
					}
				}
				// After a fade-out, any renderer with an _Opacity material is disabled; materials
				// left on a replacement shader count too, since that shader has _Opacity.
				if (FadeOut)
				{
					for (int index = 0; index < renderers.Length; index++)
					{
						Renderer r = renderers[index];
						for (int jndex = 0; jndex < r.materials.Length; jndex++)
						{
							if (r.materials[jndex].HasProperty("_Opacity"))
							{
								r.enabled = false;
								break;
							}
						}
					}
				}
			}
		}
		// DestroyImmediate(this) removes only this component, not its GameObject.
		StopAllCoroutines();
		DestroyImmediate(this);
	}
}
