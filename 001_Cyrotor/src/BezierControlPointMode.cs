/*
 * Names three modes for a Bezier control point: Free, Aligned and Mirrored.
 */
using System;
using Cyrotor;
using Cyrotor.Unity.Framework;
using UnityEngine;
using UnityObject = UnityEngine.Object;

public enum BezierControlPointMode
{
	Free,
	Aligned,
	Mirrored
}
