/*
 * Holds object fields; Gameplay sets three and Wire the rest.
 */
using UnityEngine;

public class FlyingControl : MonoBehaviour
{
    public GameObject rifle, zoomBtn, PunchBtn, ShootBtn, KickBtn, dropRifleButton, crossHair;
    public Camera ZoomedCam;
}
