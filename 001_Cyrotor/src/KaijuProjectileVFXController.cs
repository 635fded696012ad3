/*
 * Spawns the visuals for a projectile shot. On Start it plays a muzzle flash at its own transform,
 * then destroys the flash and itself five seconds later. SpawnHit places the impact, draws a line
 * trail from its position to the hit point with five markers along it, and starts a coroutine that
 * fades the line's alpha along a curve.
 */
using UnityEngine;
using System.Collections;

public class KaijuProjectileVFXController : MonoBehaviour {
	public GameObject vfx_muzzleflash;
	public GameObject vfx_trail;
	public GameObject vfx_impact;


	public AnimationCurve lineRenderOpacity;
	public Color startLineColor;
	public Color endLineColor;

	public bool debugMode;

	GameObject hitVFX;

	float vfxLifeTime = 5.0f;
	float lineRenderLifetime = 1.0f;

	// Use this for initialization
	void Start () {
	

		// In debug mode it aims at a scene object named Target and fires a hit at it straight
		// away.
		if (debugMode) {
			Transform target = GameObject.Find ("Target").transform;
			this.transform.rotation = Quaternion.LookRotation(target.position-this.transform.position);
			SpawnHit(target.position);
		}

		GameObject muzzleVFX = (GameObject)Instantiate (vfx_muzzleflash, this.transform.position, this.transform.rotation);
		Destroy (muzzleVFX, vfxLifeTime);
		Destroy (this.gameObject, vfxLifeTime);
	}

	IEnumerator LineRenderAnimation(GameObject vfx)
	{
		// Steps f by 0.03 once per frame, about 34 frames from 0 to 0.99; the RGB values come from
		// the line colors and the alpha from the curve at f.
		for(float f = 0f; f <=1 ; f+=0.03f )
		{
			f = Mathf.Clamp01(f);
			Color tempStart = new Color (startLineColor.r, startLineColor.g, startLineColor.b, lineRenderOpacity.Evaluate (f));
			Color tempEnd = new Color (endLineColor.r, endLineColor.g, endLineColor.b, lineRenderOpacity.Evaluate (f));


			vfx.GetComponent<LineRenderer>().SetColors(tempStart,tempEnd);
			yield return null;
		}
	}

	//Spawn the imact and trail particles, set the start and end colors for the line renderer
	//trail and projectile share the same spawn point, the center is the impact point
	public void SpawnHit (Vector3 target)
	{

		// Zeroing y keeps the impact's facing horizontal along the shot, whatever the height
		// difference.
		Quaternion temp = Quaternion.LookRotation(new Vector3(target.x-this.transform.position.x, 0f, target.z-this.transform.position.z));

		hitVFX = (GameObject)Instantiate (vfx_impact, target,temp);
		GameObject tempTrail = (GameObject)Instantiate (vfx_trail, this.transform.position, this.transform.rotation);
		tempTrail.GetComponent<LineRenderer>().SetPosition(0,this.transform.position);
		tempTrail.GetComponent<LineRenderer>().SetPosition(1, target);

		tempTrail.GetComponent<LineRenderer> ().SetColors (startLineColor, endLineColor);

		for (int i = 1; i <= 5; i++) 
		{
			// Places the children Impact_Circles_1 to 5 at i/6 of the way along the segment; a
			// shot from (0,0,0) to (6,0,0) puts them at x = 1 to 5. The trail prefab must contain
			// all five children.
			tempTrail.transform.Find("Impact_Circles_"+i.ToString()).transform.position= this.transform.position + ((target - this.transform.position)*i)/6;
		}


		Destroy (hitVFX, vfxLifeTime);
		Destroy (tempTrail, vfxLifeTime);

		StartCoroutine (LineRenderAnimation (tempTrail));
	}


}
