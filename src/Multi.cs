/*
 * Shows the score multiplier. Start writes x1 or x10 from the profile flag, CheckMultiplier moves
 * the current text into multiplier2 and writes the game's multiplier, and StartParticles activates
 * and plays the particle effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class Multi : MonoBehaviour
{

    /// <summary>
    /// The field initializer can run before Game.instance is set, so CheckMultiplier looks it up
    /// again when it is null.
    /// </summary>
    MajongGame game = Game.instance as MajongGame;

    public ParticleSystem particles;

    public Text multiplier;

    public Text multiplier2;

    void Start()
    {
        if(!BaseProfile.instance.MultiplaerEnabled)
        {
            multiplier.text = "x" + 1;
        }
        else
        {
            multiplier.text = "x" + 10;
        }
        
    }
    public void CheckMultiplier()
    {

        if (game == null)
        {
            game = Game.instance as MajongGame;
        }

        multiplier2.text = multiplier.text;
        multiplier.text = "x" + game.multiplier;

    }

    public void StartParticles()
    {
        particles.gameObject.SetActive(true);
        particles.Play();
    }


    // Update is called once per frame
    void Update()
    {

    }
}
