using UnityEngine;

public class CreateAI : MonoBehaviour
{
    public GamePlayManager gpm;

    public GameObject policeCar;
    public GameObject swatCar;

    public int policeAICount;
    public int swatAICount;

    /// <summary>
    /// Each frame, one police car and one swat car are placed here under policeParentObj while
    /// their counts are below the limits that handleStars sets.
    /// </summary>
    void Update()
    {
        if (policeAICount < GameConstants.policeCarMax)
        {
            Instantiate(policeCar, transform.position, transform.rotation, gpm.policeParentObj.transform);
            policeAICount++;
        }
        if (swatAICount < GameConstants.swatCarMax)
        {
            Instantiate(swatCar, transform.position, transform.rotation, gpm.policeParentObj.transform);
            swatAICount++;
        }
    }
}
