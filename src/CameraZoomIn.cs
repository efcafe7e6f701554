/*
 * Holds a bool and a GameObject; Gameplay sets touchToLookAround.
 */
using UnityEngine;

public class CameraZoomIn : MonoBehaviour
{
    public bool isZoomed;
    public GameObject touchToLookAround;
}
