/*
 * While timeScale is zero, advances the particle system by real frame time so it keeps playing
 * during a pause.
 */
using UnityEngine;

public class DoNotAffectedByTimeScale : MonoBehaviour
{
    public Animator ani;

    public ParticleSystem particle1;

    void Start()
    {
    }


    void Update()
    {
        if(Time.timeScale == 0)
        {
            particle1.Simulate(Time.unscaledDeltaTime,true,false);
        }

    }
}
