/*
 * Plays StartToIdle at half speed, and once its normalized time passes 0.5, crossfades to Idle
 * over 0.2 s and destroys this component so the check stops.
 */
using UnityEngine;

public class TempAnimatorController : MonoBehaviour
{
	private float normalizedTime = 0.5f;

	private void Start()
	{
		animation.enabled = true;
		animation["StartToIdle"].speed = 0.5f;
		animation.Play("StartToIdle");
	}

	private void Update()
	{
		if (animation["StartToIdle"].normalizedTime > normalizedTime)
		{
			animation.CrossFade("Idle", 0.2f);
			Destroy(this);
		}
	}
}
