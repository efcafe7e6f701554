/*
 * Holds one GameObject, set to Player's child named Wings.
 */
using UnityEngine;

public class RaceHandler : MonoBehaviour
{
    public GameObject wings;
}
