// Stand-in for Realistic Car Controller: only the members the scripts use; no driving is simulated.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float miles, milesDriven;
}

public class RCC_AICarController : MonoBehaviour { }
