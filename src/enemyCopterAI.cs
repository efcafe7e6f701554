/*
 * An empty component, added with a NavMeshAgent to EnemyCopter.
 */
using UnityEngine;

public class enemyCopterAI : MonoBehaviour { }
