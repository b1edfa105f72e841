/*
 * Sets the exhaust particles from the rigidbody's horizontal speed every frame. Faster driving
 * shortens particle life down to 0.4 s, changes start speed, and above 3 units per second raises
 * the emission rate.
 */
using UnityEngine;

public class TractorSmoke : MonoBehaviour
{
    public Rigidbody2D m_Rigidbody;
    ParticleSystem m_ParticleSystem;

    public float slNum;
	public float ssNum;
	public float erNum;

    public int minEmissionRate = 3;
    
	void Start()
	{
        m_ParticleSystem = GetComponent<ParticleSystem>();

        m_ParticleSystem.startLifetime = 0.8f;
        m_ParticleSystem.startSpeed = 1f;
        m_ParticleSystem.emissionRate = 3;
	}

	void Update()
	{
		// Lifetime is 0.8 minus |vx * slNum| until that product reaches 0.4, then it stays at 0.4.
		// For example, slNum 0.1 and vx 3 give 0.5.
		if (Mathf.Abs (m_Rigidbody.velocity.x * slNum) <= 0.4f) 
		{
			m_ParticleSystem.startLifetime = 0.8f - Mathf.Abs (m_Rigidbody.velocity.x * slNum);
		} 
		else 
		{
			m_ParticleSystem.startLifetime = 0.4f;
		}

		// Uses signed velocity, so driving left with a positive ssNum lowers start speed below 1.
		m_ParticleSystem.startSpeed = 1f + m_Rigidbody.velocity.x * ssNum;

		// Emission jumps from the minimum at |vx| = 3. For example, erNum 2 and vx 4 give 3 + 8 =
		// 11 per second.
		if (Mathf.Abs (m_Rigidbody.velocity.x) >= 3) 
		{
			m_ParticleSystem.emissionRate = minEmissionRate +  Mathf.Abs (m_Rigidbody.velocity.x * erNum);
		} 
		else 
		{
			m_ParticleSystem.emissionRate = minEmissionRate;
		}
	}

}
