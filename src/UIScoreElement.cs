using UnityEngine;

/// <summary>
/// A "+score" popup that stands at its target and returns itself to UIPoolManager after duration
/// seconds. UIScore sets score and target right after the spawn, after OnEnable, so both are read
/// each frame rather than on enable.
/// </summary>
public class UIScoreElement : MonoBehaviour
{
	public int score;
	public Transform target;
	/// <summary>
	/// Falls back to the UILabel on this object.
	/// </summary>
	public UILabel label;
	public float duration = 1f;

	private float mTime;


	void Awake()
	{
		if(!label)
		{
			label = GetComponent<UILabel>();
		}
	}


	void OnEnable()
	{
		mTime = 0f;
	}


	void Update()
	{
		mTime += Time.deltaTime;

		if(mTime >= duration)
		{
			UIPoolManager.Despawn(gameObject);
		}
	}


	void LateUpdate()
	{
		if(label)
		{
			label.text = "+" + score.ToString();
		}

		if(target)
		{
			transform.position = target.position;
		}
	}
}
