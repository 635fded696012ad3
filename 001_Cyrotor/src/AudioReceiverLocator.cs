/*
 * Each late update, moves this object along its parent's forward axis to a set fraction of the
 * parent's slant distance down to height zero, using the parent cached once in Start.
 */
using System;
using System.Collections;
using Cyrotor;
using UnityEngine;

public class AudioReceiverLocator : Cyrotor.Unity.Framework.Behaviour
{
    public float GroundDistancePercent;

    private Transform parentTransform;

    protected override IEnumerator Start()
    {
        Diagnostics.Assert(base.transform != null);
        parentTransform = base.transform.parent;
        yield break;
    }

    protected virtual void LateUpdate()
    {
        Diagnostics.Assert(base.transform != null && parentTransform != null);
        // Cos(90° − pitch) equals sin(pitch), so height 10 at pitch 30° gives 10 / 0.5 = 20.
        float groundDistance = parentTransform.position.y / Mathf.Cos((90f - parentTransform.eulerAngles.x) * ((float)Math.PI / 180f));
        base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, groundDistance * GroundDistancePercent);
    }
}
