/*
 * Switches a four-part particle effect and its decal on or off every frame from the public status
 * flag, and tints three materials according to isFlame. Start caches the particle systems and
 * renderers of the assigned objects, so all five objects must be assigned before it runs. The
 * orb's play state alone decides whether all four systems are started or stopped, which keeps Play
 * and Stop from being called every frame.
 */
using UnityEngine;

public class ParticleControler : MonoBehaviour {

	public GameObject orb;
	public GameObject center;
	public GameObject lightShaft;
	public GameObject floor;
	public GameObject decal;

	ParticleSystem orbParticle;
	ParticleSystem centerParticle;
	ParticleSystem lightShaftPaticle;
	ParticleSystem floorPaticle;

	ParticleSystemRenderer orbRenderer;
	ParticleSystemRenderer centerRenderer;
	ParticleSystemRenderer floorRenderer;
	Renderer decalRenderer;

	/// <summary>
	/// Read every frame, so changing it at runtime switches the effect on the next Update.
	/// </summary>
	public bool status = true;
	public bool isFlame;

	// Use this for initialization
	void Start () 
	{
		decalRenderer = decal.GetComponent<Renderer>();
		orbParticle = orb.GetComponent<ParticleSystem>();
		centerParticle = center.GetComponent<ParticleSystem>();
		lightShaftPaticle = lightShaft.GetComponent<ParticleSystem>();
		floorPaticle = floor.GetComponent<ParticleSystem>();

		orbRenderer = orb.GetComponent<ParticleSystemRenderer>();
		centerRenderer = center.GetComponent<ParticleSystemRenderer>();
		floorRenderer = floor.GetComponent<ParticleSystemRenderer>();

	}

	// Update is called once per frame
	void Update () 
	{
		ParticleSystem.EmissionModule floorEmission = floorPaticle.emission;
		Material floorMat = floorRenderer.material;
		// When off, floor emission trickles at 2 particles per second; when on, it runs at 15. The
		// rate is written every frame, even while the systems are stopped.
		if(!status){
			floorEmission.rate = new ParticleSystem.MinMaxCurve(2,2);
			if(orbParticle.isPlaying){
				orbParticle.Stop(true);
				lightShaftPaticle.Stop(true);
				centerParticle.Stop(true);
				floorPaticle.Stop(true);
			}
			decal.SetActive(false);
		}
		else{
			floorEmission.rate = new ParticleSystem.MinMaxCurve(15,15);
			if(orbParticle.isStopped){
				orbParticle.Play(true);
				lightShaftPaticle.Play(true);
				centerParticle.Play(true);
				floorPaticle.Play(true);
			}
			decal.SetActive(true);
		}
		// Only the alpha differs: 1 when isFlame is set and 0 otherwise, written to the
		// _WinterSensitivity color. Reading material gives each renderer its own material
		// instance.
		Vector4 colorOne = new Vector4(1, 1, 1, 1);
		Vector4 colorTow = new Vector4(1, 1, 1, 0);
		if(isFlame)
		{
			orbRenderer.material.SetColor("_WinterSensitivity", colorOne);
			centerRenderer.material.SetColor("_WinterSensitivity", colorOne);
			decalRenderer.material.SetColor("_WinterSensitivity", colorOne);
		}
		else{
			orbRenderer.material.SetColor("_WinterSensitivity", colorTow);
			centerRenderer.material.SetColor("_WinterSensitivity", colorTow);
			decalRenderer.material.SetColor("_WinterSensitivity", colorTow);
		}
	}
}
