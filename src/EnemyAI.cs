/*
 * An empty component, added with a NavMeshAgent to Enemy.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour { }
