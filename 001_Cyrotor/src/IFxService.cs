/*
 * Service contract in which an effect is obtained by name, with an optional audio emitter, as a
 * ulong id, and is then played, scaled, stopped or queried by that id.
 */
using UnityEngine;
using Cyrotor;
using Cyrotor.Unity.Framework;

public
interface IFxService : IService
{
    ulong Get(string fxName, AudioEmitter audioEmitter = null);

    bool IsLooping(ulong fxID);

    void Play(ulong fxID, float speedScale = 1);

    void ScaleSpeed(ulong fxID, float speedScale);

    void SetSoundEventName(ulong fxID, string soundEventName);

    void Stop(ulong fxID);

    bool TryGetTransform(ulong fxID, out Transform transform);
}
