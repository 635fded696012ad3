using System;

using UnityEngine;

using System.Collections.Generic;

public class TesterCamera : MonoBehaviour
{
    private bool paused;

    private float savedTimeScale;

    [Range(1f, 10f)]
    public float mouseSensitivity = 3f;

    public List<GameObject> toggleable = new List<GameObject>();

    /// <summary>
    /// The initial look target, used once in Start.
    /// </summary>
    private Vector3 aimpoint = new Vector3(0f, 0.5f, 0f);

    public TesterCamera()
    { }

    private void Start()
    {
        transform.rotation = Quaternion.LookRotation(aimpoint - transform.position);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.I))
        {
            foreach (GameObject item in toggleable)
            {
                item.SetActive(true);
            }
        }

        if (Input.GetKeyUp(KeyCode.I))
        {
            foreach (GameObject item in toggleable)
            {
                item.SetActive(false);
            }
        }

        if (Input.GetKeyDown(KeyCode.KeypadMinus))
        {
            // Each keypad press changes the scale by 0.1 with no limit on the result.
            Time.timeScale -= 0.1f;
        }

        if (Input.GetKeyDown(KeyCode.KeypadPlus))
        {
            Time.timeScale += 0.1f;
        }

        // Pausing stores the current scale and resuming restores it, so a scale set by a key or
        // button while paused is replaced on resume.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (paused)
            {
                paused = false;
                Time.timeScale = savedTimeScale;
            }
            else
            {
                savedTimeScale = Time.timeScale;
                Time.timeScale = 0f;
                paused = true;
            }
        }

        // Holding either mouse button orbits the camera about the world origin: horizontal motion
        // turns it around world up, vertical motion tilts it around its own right axis.
        if (Input.GetMouseButton(1) || Input.GetMouseButton(0))
        {
            transform.RotateAround(Vector3.zero, Vector3.up, Input.GetAxis("Mouse X") * mouseSensitivity);
            transform.RotateAround(Vector3.zero, transform.right, Input.GetAxis("Mouse Y") * -mouseSensitivity);
        }

        // Scrolling moves the camera along its forward direction, three units per unit of scroll
        // input and not scaled by frame time.
        transform.Translate(transform.forward * Input.GetAxis("Mouse ScrollWheel") * 3f, Space.World);
    }

    private void OnGUI()
    {
        if (Input.GetKey(KeyCode.I))
        {
            return;
        }

        // The panel is 600 by 50 pixels with its top edge 100 pixels above the bottom of the
        // screen.
        GUILayout.BeginArea(new Rect(0f, Screen.height - 100, 600f, 50f));
        GUILayout.BeginHorizontal();
        GUILayout.Box("Animation Time Scale = " + Time.timeScale.ToString("F2"));

        if (GUILayout.Button("100%"))
        {
            Time.timeScale = 1f;
        }

        if (GUILayout.Button("50%"))
        {
            Time.timeScale = 0.5f;
        }

        if (GUILayout.Button("10%"))
        {
            Time.timeScale = 0.1f;
        }

        if (GUILayout.Button("1%"))
        {
            Time.timeScale = 0.01f;
        }

        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }
}
