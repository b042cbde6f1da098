/*
 * Controls a particle system on this object: stopped on wake, played while Q is held, stopped
 * while R is held, or through the public methods.
 */
using UnityEngine;

public class AddSpeedEffects : MonoBehaviour
{
    void Awake()
    {
        this.GetComponent<ParticleSystem>().Stop();
    }

    public void EffectsShow()
    {   
        this.GetComponent<ParticleSystem>().Play();
    }
    public void EffectsDown()
    {
        this.GetComponent<ParticleSystem>().Stop();
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Q))
                EffectsShow();
        if (Input.GetKey(KeyCode.R))
                EffectsDown();
    }
}
