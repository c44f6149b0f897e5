/*
 * Counts a level's time limit down, shows it as minutes and seconds in a UI text and calls
 * GamePlayManager.GameOver near the end. Start picks the limit from GameConstants.activeLevel and
 * passes it to startTimer, which clears stop, runs Update once and starts a coroutine that
 * rewrites the text every 0.2 seconds. Both share minutes, seconds and stop, so setting stop halts
 * the countdown and the coroutine together.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public bool stop;

    public GamePlayManager gpm;

    private float minutes;

    private float seconds;

    public Text text;

    public float timeLeft = 300f;

    public void startTimer(float from)
    {
        this.stop = false;
        this.timeLeft = from;
        this.Update();
        base.StartCoroutine(this.updateCoroutine());
    }

    private void Update()
    {
        if (this.stop)
        {
            return;
        }
        this.timeLeft -= Time.deltaTime;
        this.minutes = Mathf.Floor(this.timeLeft / 60f);
        this.seconds = this.timeLeft % 60f;
        // Without this clamp a remainder such as 59.7 formats as "60", so 119.7 seconds would read
        // "1:60"; clamped, it reads "1:59".
        if (this.seconds > 59f)
        {
            this.seconds = 59f;
        }
        // minutes goes negative only once timeLeft is below zero, so this stops the clock and pins
        // the display at 0:00.
        if (this.minutes < 0f)
        {
            this.stop = true;
            this.minutes = 0f;
            this.seconds = 0f;
        }
        this.text.text = string.Format("{0:0}:{1:00}", this.minutes, this.seconds);
        if (this.timeLeft <= 1f)
        {
            this.gpm.GameOver();
        }
    }

    private IEnumerator updateCoroutine()
    {
        while (!this.stop)
        {
            this.text.text = string.Format("{0:0}:{1:00}", this.minutes, this.seconds);
            yield return new WaitForSeconds(0.2f);
        }
    }

    private void Start()
    {
        switch (GameConstants.activeLevel)
        {
            case 1:
                this.startTimer(360f);
                break;
            case 2:
                this.startTimer(150f);
                break;
            case 3:
                this.startTimer(180f);
                break;
            case 4:
                this.startTimer(240f);
                break;
            case 5:
                this.startTimer(390f);
                break;
            case 6:
                this.startTimer(360f);
                break;
            case 7:
                this.startTimer(390f);
                break;
            case 8:
                this.startTimer(600f);
                break;
            case 9:
                this.startTimer(360f);
                break;
            case 10:
                this.startTimer(500f);
                break;
        
            // Any level number outside 1 to 10 gets a 300-second limit.
            default:
                this.startTimer(300f);
                break;
        }
    }
}
