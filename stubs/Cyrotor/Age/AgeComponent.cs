// Framework replacement: the base of the GUI toolkit's controls, primitives and modifiers (global
// namespace): each one stands on the AgeTransform of its game object, which is added with it.
using UnityEngine;

/// <summary>
/// A part of a GUI element, on the game object of the element's AgeTransform.
/// </summary>
public abstract class AgeComponent : MonoBehaviour
{
    public AgeTransform AgeTransform
    {
        get
        {
            return this.GetComponent<AgeTransform>() ?? this.gameObject.AddComponent<AgeTransform>();
        }
    }
}
