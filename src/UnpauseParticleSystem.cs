/*
 * Awake stores the unscaled time since startup and caches this object's ParticleEmitter and
 * ParticleCollector components in private fields.
 */
using UnityEngine;

public class UnpauseParticleSystem : MonoBehaviour
{
	private float _timeAtLastFrame;
	private ParticleEmitter _particleSystem;
	private float _deltaTime;


	private ParticleCollector _particleCollector;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	public void Awake()
	{
		_timeAtLastFrame = Time.realtimeSinceStartup;
		_particleSystem = gameObject.GetComponent<ParticleEmitter>();

		_particleCollector = gameObject.GetComponent<ParticleCollector>();
	}
}
