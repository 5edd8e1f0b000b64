/*
 * Spawns a pooled score element under this panel for each ScoreElement.OnScore event, passing it
 * the score value and the source's transform as its target.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScore : MonoBehaviour 
{
	public GameObject scoreElementPrefab;


	void OnEnable()
	{
		ScoreElement.OnScore += OnScore;
	}


	void OnDisable()
	{
		ScoreElement.OnScore -= OnScore;
	}


	void OnScore(ScoreElement scoreElement)
	{
		if(scoreElementPrefab)
		{
			// A missing prefab, spawn result or UIScoreElement component skips the element without
			// error.
			GameObject go = UIPoolManager.Spawn(gameObject, scoreElementPrefab);
			if(go)
			{
				UIScoreElement sce = go.GetComponent<UIScoreElement>();
				if(sce)
				{
					sce.score = scoreElement.scoreValue;
					sce.target = scoreElement.transform;
				}
			}
		}
	}
}
