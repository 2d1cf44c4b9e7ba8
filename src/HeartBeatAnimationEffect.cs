using UnityEngine;

/// <summary>
/// Makes a label beat (grow and shrink back) while enabled; disabling it leaves the label at its
/// rest scale.
/// </summary>
public class HeartBeatAnimationEffect : MonoBehaviour
{
	public float beatScale = 1.2f; /** Scale at the top of a beat, relative to the rest scale. */
	public float beatsPerSecond = 1.5f; /** Beats in one second. */

	Vector3 restScale;
	float beatTime;

	void OnEnable()
	{
		restScale = transform.localScale;
		beatTime = 0.0f;
	}

	void Update()
	{
		beatTime += Time.deltaTime;
		float beat = Mathf.Abs(Mathf.Sin(beatTime * beatsPerSecond * Mathf.PI));
		transform.localScale = restScale * (1.0f + (beatScale - 1.0f) * beat);
	}

	void OnDisable()
	{
		transform.localScale = restScale;
	}
}
