/*
 * Two static fields, a bool and a string; no instance members.
 */
using UnityEngine;

public class RobotTransformation : MonoBehaviour
{
    public static bool isTransformed;
    public static string transformationMode;
}
