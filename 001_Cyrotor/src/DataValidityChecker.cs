/*
 * Empty Unity component with no members beyond what MonoBehaviour provides.
 */
using UnityEngine;

public class DataValidityChecker : MonoBehaviour
{
}
