/*
 * DoScore broadcasts this element, and so its scoreValue, through the static OnScore event.
 */
using UnityEngine;

public class ScoreElement : MonoBehaviour {
	
	public delegate void Action();
	public static System.Action<ScoreElement> OnScore = delegate {};
	
	public int scoreValue;
	
	public void DoScore()
	{
		OnScore(this);
	}
}
