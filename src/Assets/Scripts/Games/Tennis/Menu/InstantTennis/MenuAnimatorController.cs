/*
 * After a random wait of 3 to 6 seconds, fires one of the animator triggers "Idle2" to "Idle4",
 * then draws a new wait.
 */
using UnityEngine;

public class MenuAnimatorController : MonoBehaviour 
{
	public Animator animator;
	private Vector2 m_maxIdleStateSec = new Vector2(3f, 6f);
	private float m_timer;
	private float m_currentThresholdIdleState;
	
	internal void PlayRandomIdle()
	{
		// Integer Range excludes its maximum, so only 2, 3 or 4 is chosen.
		animator.SetTrigger("Idle" + UnityEngine.Random.Range(2,5));
		m_timer = 0;
		m_currentThresholdIdleState = UnityEngine.Random.Range(m_maxIdleStateSec.x, m_maxIdleStateSec.y);
	}
	
	void Start () 
	{
		m_currentThresholdIdleState = UnityEngine.Random.Range(m_maxIdleStateSec.x, m_maxIdleStateSec.y);
	}
	
	void Update () 
	{
		m_timer += Time.deltaTime;
		
		if(m_timer > m_currentThresholdIdleState)
		{
			PlayRandomIdle();
		}
	}
}
