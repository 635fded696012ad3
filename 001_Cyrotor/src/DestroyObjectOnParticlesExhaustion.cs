using System.Linq;
using UnityEngine;

/// <summary>
/// Destroys its game object once none of its particle systems plays any longer.
/// </summary>
public class DestroyObjectOnParticlesExhaustion : MonoBehaviour
{
	private void Update()
	{
		if (base.GetComponentsInChildren<ParticleSystem>().All((ParticleSystem particleSystem) => particleSystem.isStopped))
		{
			Object.Destroy(base.gameObject);
		}
	}
}
