/*
 * Drives a staged effects scene: callers fire particle groups by stage index, trigger character
 * animations by name, and switch the camera from its looping first clip to a second clip, which
 * returns to the first after four seconds.
 */
using System;
using UnityEngine;
using System.Collections;

public class OGV_Flames_SceneEventFxControl : MonoBehaviour
{
    public OGVeffectList[] effectList;

    public GameObject _sceneCharacter;
    public GameObject _sceneCamera;

    public AnimationClip cameraClip01;
    public AnimationClip cameraClip02;

    private Animation _animation;

    public float clip01Speed = 0.1f;
    public float clip02Speed = 0.1f;

    public void SpawnFX(int stage)
    {
        // Only the upper bound is checked; a valid stage indexes one group in effectList.
        if (stage < effectList.Length)
        {
            foreach (GameObject a in effectList[stage].effects)
            {
                // Every object in the group must carry a ParticleSystem, since the result of
                // GetComponent is used directly.
                a.GetComponent<ParticleSystem>().Play();
            }
        }

        else
            Debug.Log("**OGV_Flames_SceneEventFxControl : Invalid effect stage **");
    }
    
    public void TriggerCharacterAnimation (string animTrigger)
    {
        _sceneCharacter.GetComponent<Animator> ().SetTrigger (animTrigger);
    }

    /// <summary>
    /// Start must run before TriggerCameraAnimation, because it fills _animation, and the clip
    /// names registered here are the keys used to set their speeds.
    /// </summary>
    void Start()
    {
        // get the camera animation from the camera object 
        _animation = _sceneCamera.GetComponent<Animation>();
        // add animation clips
        _animation.AddClip(cameraClip01, "clip01");
        _animation.AddClip(cameraClip02, "clip02");
        //Set animation speed
        _animation["clip01"].speed = clip01Speed;
        // Both speeds default to 0.1, so each clip plays at a tenth of its authored rate unless
        // changed in the inspector.
        _animation["clip02"].speed = clip02Speed;

        _animation.clip = cameraClip01;
        _animation.Play();
    }

    public void TriggerCameraAnimation ()
    {
        _animation.clip = cameraClip02;
        _animation.Play();
        

        // Each call starts its own coroutine, so calling twice within four seconds makes the
        // camera return to clip01 once for each call.
        StartCoroutine(TriggerIdle());
    }

    IEnumerator TriggerIdle()
    {
        yield return new WaitForSeconds(4.0f);
        _animation.clip = cameraClip01;
        _animation.Play();
     }

    //subclass to enable a Array of arrays in the inspector
	[Serializable]
	public class OGVeffectList
	{
        /// <summary>
        /// One stage's group of effect objects, all played together by SpawnFX.
        /// </summary>
        public GameObject[] effects;
	}
}
