// Stand-in for the Realistic Car Controller asset (RCC): the controls and camera settings the game sets.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
}

public class RCC_Camera : MonoBehaviour
{
    public GameObject playerCar;
    public float TPSDistance;
    public float TPSHeight;

    public void SetPlayerCar(GameObject player) { playerCar = player; }
}
