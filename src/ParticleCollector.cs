/*
 * Pulls the particles of a legacy ParticleEmitter toward a target point. Play stores the target,
 * turns emission on, starts UpdateMove and plays any attached AudioSource; Stop turns emission and
 * sound off. UpdateMove runs once per frame while isPlaying is true and steers each live particle
 * with limited acceleration and speed.
 */
using UnityEngine;
using System.Collections;

public class ParticleCollector : MonoBehaviour {

	public bool isPlaying;
	private ParticleAnimator pa;
	public Color attColor;
	public Color medColor;
	public Transform pz;
	private const int MAX_PARTICLE_THRESHHOLD = 30;
	private const float maxAcceleration = 1.0f;
	private const float maxVelocity = 0.5f;
	private const float timeToTarget = 0.05f;
	private Vector3 targetPosition = Vector3.zero;
	void Awake ()
	{		
		pa = GetComponent<ParticleAnimator> ();
		// The effect starts as soon as the object wakes, aimed at pz.
		Play (pz.position);
	}

	public void Play (Vector3 tarPos) {
		isPlaying = true;
		targetPosition = tarPos;
		GetComponent<ParticleEmitter>().emit = true;
		StartCoroutine ("UpdateMove");
		Color[] cls = pa.colorAnimation;
		pa.colorAnimation = cls;
		if (GetComponent<AudioSource>() != null) {
			GetComponent<AudioSource>().Play ();
		}
	}
	
	public void Stop () {
		// Clearing isPlaying ends UpdateMove at its next frame check.
		isPlaying = false;
		GetComponent<ParticleEmitter>().emit = false;
		if (GetComponent<AudioSource>() != null) {
			GetComponent<AudioSource>().Stop();
		}
	}

	IEnumerator PlayEffect()
	{
		while (this.isPlaying)
		{
			GetComponent<ParticleEmitter>().Emit (MAX_PARTICLE_THRESHHOLD);
			float delayControlTime = GetComponent<ParticleEmitter>().maxEnergy * 0.8f;
			yield return new WaitForSeconds(delayControlTime);
			yield return new WaitForSeconds(1.0f - delayControlTime + 0.1f);
		}
	}

	IEnumerator UpdateMove()
	{
		while (this.isPlaying)
		{
			// Particle is a struct, so the edited velocities take effect only when the array is
			// assigned back below.
			Particle[] pars = GetComponent<ParticleEmitter>().particles;
			
			for (int pIndex = 0; pIndex < pars.Length; pIndex++)
			{
				Vector3 force = targetPosition - pars[pIndex].position;
				Vector3 targetVelocity = Vector3.Normalize(force) * maxVelocity;
				// The wanted velocity is 0.5 toward the target. For a particle at rest, the needed
				// acceleration is 0.5 / 0.05 = 10, which the cap cuts to 1.0, so at 60 frames per
				// second it gains about 0.017 speed per frame.
				Vector3 targetAcceleration = (targetVelocity - pars[pIndex].velocity) / timeToTarget;
				
				if (targetAcceleration.magnitude > maxAcceleration)//限制力的大小
				{
					targetAcceleration.Normalize();
					targetAcceleration.Set(targetAcceleration.x * maxAcceleration, 
					                       targetAcceleration.y * maxAcceleration, 
					                       targetAcceleration.z * maxAcceleration);
				}
				
				targetAcceleration = new Vector3(targetAcceleration.x * Time.deltaTime, targetAcceleration.y * Time.deltaTime, targetAcceleration.z * Time.deltaTime);
				pars[pIndex].velocity = pars[pIndex].velocity + targetAcceleration;
				
				if (pars[pIndex].velocity.magnitude > maxVelocity)//限制速度大小
				{
					pars[pIndex].velocity = pars[pIndex].velocity.normalized * maxVelocity;
				}
			}
			GetComponent<ParticleEmitter>().particles = pars;
			yield return null;
		}
	}
}
