/*
 * Holds one level's layout for levelSpawner: spawn transform, pickup, finish and civilian
 * placements, camera poses, escape flag and instruction text.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelDetails : MonoBehaviour
{


    public Transform player;
    public GameObject[] PickupPoint;
    public GameObject FinishPoint;

    public Transform[] civillian;

    public bool isEscapelevel;
    public string mainString;

    public Transform InitialCameraPos;
    public Transform FinishCamPos;
    public Transform PickupCamPos;
}
