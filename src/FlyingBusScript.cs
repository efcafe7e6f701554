/*
 * Holds one Slider, which Gameplay creates with value 0.5.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyingBusScript : MonoBehaviour
{
    public Slider liftControls;
}
