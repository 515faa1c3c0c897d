/*
 * Advances one active particle system by csTimeManager.unscaledDeltaTime each frame instead of by
 * scaled time.
 */
using UnityEngine;

public class csParticleUnscaleAnimator : MonoBehaviour
{
public	ParticleSystem	mParticleSystem;		// 이펙트들

void Update()
	{
		if (mParticleSystem && mParticleSystem.gameObject.active)
		{
			mParticleSystem.Simulate(csTimeManager.unscaledDeltaTime, true, false);
		}
	}

}
