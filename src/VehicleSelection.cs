/*
 * Lets the player cycle between two cars and carries the choice into level selection. currentCar
 * starts from GameConstants.activeCharacter, nextCar and prevCar step it within 1 and 2, and
 * Update shows the matching model and name each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VehicleSelection : MonoBehaviour
{
    public AudioSource btnSound;

    public GameObject smallCar;

    public GameObject largeCar;

    public Text carName;

    private int currentCar;

    private void Start()
    {
        this.currentCar = GameConstants.activeCharacter;
		// Shows the loaded interstitial, then starts loading the next one.
		TsAdsManager.ShowAdmobInterstitial();
		TsAdsManager.InitializeAdmobInterstitial();
    }

    private void Update()
    {
        Debug.Log("currentCar: " + this.currentCar);
        if (this.currentCar == 1)
        {
            this.largeCar.SetActive(true);
            this.smallCar.SetActive(false);
            this.carName.text = "Luxury Saloon";
        }
        else if (this.currentCar == 2)
        {
            this.largeCar.SetActive(false);
            this.smallCar.SetActive(true);
            this.carName.text = "HunchBack Coupe";
        }
    }

    public void toLevelSelection()
    {
	
        // Stores the choice before loading, so the next scene reads it from GameConstants.
        GameConstants.activeCharacter = this.currentCar;
        this.btnSound.Play();
        Application.LoadLevel("LevelSelection");
    }

    public void toMainMenu()
    {
        this.btnSound.Play();
		TsAdsManager.InitializeAdmobInterstitial();
        Application.LoadLevel("MainMenu");
    }

    public void nextCar()
    {
        this.currentCar++;
        if (this.currentCar > 2)
        {
            this.currentCar = 1;
        }
    }

    public void prevCar()
    {
        this.currentCar--;
        // Stepping back from car 1 wraps to car 2, matching nextCar's wrap from 2 to 1.
        if (this.currentCar == 0)
        {
            this.currentCar = 2;
        }
    }
}
