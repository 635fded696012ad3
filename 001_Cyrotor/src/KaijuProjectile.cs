using UnityEngine;

/// <summary>
/// Creates a VFX controller at spawn and hands it the position where the projectile is destroyed.
/// </summary>
public class KaijuProjectile : MonoBehaviour {
	// this script is attached to the projectiles, it handles their collision when destroyed

	void Start()
	{	
		controller = (GameObject)Instantiate(KaijuVFXcontroller, this.transform.position, this.transform.rotation);
	}

	//When the gameobject is destroyed, the hit position is sent to the VFX controller, which spawns the VFX
	void OnDestroy()
	{
		// Relies on the controller still existing; the controller destroys itself vfxLifeTime
		// seconds after its Start.
		controller.GetComponent<KaijuProjectileVFXController>().SpawnHit(this.transform.position);
	}

	public GameObject KaijuVFXcontroller;
	GameObject controller;
}
