using UnityEngine;

/// <summary>
/// A trigger zone in a level that asks for its hint while the Player is inside it.
/// </summary>
public class Tutorial : MonoBehaviour
{
	public enum Type
	{
		Jump,
		Dash
	}

	public static System.Action<Type> OnShowTutorial = delegate (Type a) { };
	public static System.Action<Type> OnHideTutorial = delegate (Type a) { };

	public Type type;


	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Player")
		{
			OnShowTutorial(type);
		}
	}


	void OnTriggerExit2D(Collider2D other)
	{
		if(other.tag == "Player")
		{
			OnHideTutorial(type);
		}
	}
}
