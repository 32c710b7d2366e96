/*
 * Plays a short burst from three particle emitters when StartParticleAnimation runs as a
 * coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SetParticleEffect : MonoBehaviour {

	public virtual IEnumerator StartParticleAnimation() {
		particle1.emit = true;
		particle2.emit = true;
		particle3.emit = true;
		yield return new WaitForSeconds(1.1f);
		particle1.emit = false;
		// The first emitter stops 0.1 s before the other two.
		yield return new WaitForSeconds (0.1f);
		particle2.emit = false;
		particle3.emit = false;
	}
    public ParticleEmitter particle1;
    public ParticleEmitter particle2;
    public ParticleEmitter particle3;
    public virtual void Main () {
    }
    
}
