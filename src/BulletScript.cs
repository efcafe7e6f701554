/*
 * A component holding one GameObject reference, fireSource.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    public GameObject fireSource;
}
