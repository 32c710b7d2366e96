/*
 * Plays a return-to-position effect on an object with a rigidbody. StartReturnAnimation spawns
 * particles, makes the body kinematic and raises it 0.1 units every 0.03 s. After 3 s, the body is
 * teleported to the destination. 0.1 s later, normalizeStatus restores physics and clears
 * activeAnimation. An optional camera particle effect starts 2 s in and is switched off 2 s after
 * the end. Each step is chained by Invoke using method names.
 */
using System;
using UnityEngine;

[Serializable]
public class ReturnToStartBehavior : MonoBehaviour
{
    public GameObject particlesEfect;

    public bool activeAnimation;

    public Transform customCameraReturnEfect;

    private Vector3 posicaoDestino;

    public virtual void StartReturnAnimation(Vector3 position)
    {
        // New requests are ignored while an animation runs or when there is no rigidbody.
        if (!activeAnimation && rigidbody)
        {
            activeAnimation = true;
            posicaoDestino = position;
            GameObject particle = particlesEfect;
            if (!particle){
                // Falls back to the ReturnParticles prefab from Resources when none is assigned.
                particle = Resources.Load("ReturnParticles") as GameObject;}
            Instantiate(particle, transform.position, Quaternion.identity);
            Invoke("ReturnAnimationEnd", 3f);
            Invoke("goUpKinematic", 0.03f);
            rigidbody.isKinematic = true;
            if (customCameraReturnEfect) Invoke("startCameraEfect", 2f);
        }
    }

    public virtual void startCameraEfect()
    {
        customCameraReturnEfect.gameObject.active = true;
        ParticleEmitter ps = customCameraReturnEfect.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
        ps.emit = true;
    }

    public virtual void endCameraEfect()
    {
        customCameraReturnEfect.gameObject.active = false;
    }

    public virtual void goUpKinematic()
    {
        // The rising loop stops itself once normalizeStatus clears isKinematic; over about 3.1 s
        // it runs roughly 100 times, lifting about 10 units.
        if (rigidbody.isKinematic)
        {
            transform.position += Vector3.up*0.1f;
            Invoke("goUpKinematic", 0.03f);
        }
    }

    public virtual void ReturnAnimationEnd()
    {
        transform.position = posicaoDestino;
        Invoke("normalizeStatus", 0.1f);
    }

    public virtual void normalizeStatus()
    {
        rigidbody.isKinematic = false;
        activeAnimation = false;
        if (customCameraReturnEfect)
        {
            ParticleEmitter ps = customCameraReturnEfect.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
            ps.emit = false;
            Invoke("endCameraEfect", 2f);
        }
    }

    public virtual bool isActiveAnimation()
    {
        return activeAnimation;
    }

    public virtual void Main()
    {
    }
}
