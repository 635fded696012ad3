/*
 * Empty Unity component with no fields or behaviour of its own.
 */
using Cyrotor;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Sound;
using UnityEngine;

public class NetworkSynchronizedClock : MonoBehaviour
{
}
