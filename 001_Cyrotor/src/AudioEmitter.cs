/*
 * Exposes the framework's audio emitter under a global, namespace-free name and adds no members.
 */
using System.Diagnostics;
using Cyrotor;
using Cyrotor.Unity.Behaviours;
using Cyrotor.Unity.Framework;
using UnityEngine;
using UnityEngine.Audio;
using Debug = UnityEngine.Debug;

public class AudioEmitter : global::Cyrotor.Unity.Audio.AudioEmitter
{
}
