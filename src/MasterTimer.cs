/*
 * Timer that the caller advances once per frame. Tick and TickTimeScale subtract frame time times
 * speed and return true once the value is below zero; Tack adds it and returns true once maxtimer
 * is reached. Stop freezes all three calls and Start resumes them; a new timer starts unstopped.
 */
using UnityEngine;

public class MasterTimer  {

   
    private float timer;
    private float maxtimer;
    private bool isStopped;
    private int speed;


    public MasterTimer(float _timer, float _maxtimer, int _speed = 1) {

        timer = _timer;
        maxtimer = _maxtimer;
        speed = _speed;
    
    }

    public void SetTimer(float time) {

        timer = time;
    
    }

    public void SetTimerToMax()
    {
        timer = maxtimer;
    }

    public float GetValueForSlider() {


        // A maxtimer of 0 makes this float division give infinity or NaN.
        return timer / maxtimer;
    
    }

    public bool Tick()
    {
        if (isStopped)
        {
            return false;
        }
        timer -= Time.deltaTime* speed;

         if (timer < 0) 
             return true; 

        return false;
    }

    public bool Tack()
    {
        if (isStopped)
        {
            return false;
        }
        timer += Time.deltaTime * speed;

        if (timer < maxtimer)
            return false;

        return true;
    }

    public bool TickTimeScale()
    {
        if (isStopped)
        {
            return false;
        }
        // Unscaled time keeps counting while Time.timeScale is 0.
        timer -= Time.unscaledDeltaTime* speed;

        if (timer < 0)
            return true;

        return false;
    }

    public float Timer()
    {
        return timer;
    }

    public void Stop()
    {
        isStopped = true;
    }

    public void Start ()
    {
        isStopped = false;
    }
}
