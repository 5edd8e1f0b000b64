/*
 * Clears any leftover particles and rewinds the system to time zero each time the object is
 * enabled.
 */
using UnityEngine;

public class ParticleRestart : MonoBehaviour 
{
	void OnEnable()
	{
		if(particleSystem)
		{
			particleSystem.Clear();
			particleSystem.time = 0;
		}
	}
}
