using UnityEngine;

/// <summary>
/// A trigger zone in a level that asks for its hint while the Player is inside it: shown when the
/// first Player collider enters, hidden when the last one leaves or the zone is disabled.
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

	private int mPlayerColliders;


	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Player" && mPlayerColliders++ == 0)
		{
			OnShowTutorial(type);
		}
	}


	void OnTriggerExit2D(Collider2D other)
	{
		if(other.tag == "Player" && mPlayerColliders > 0 && --mPlayerColliders == 0)
		{
			OnHideTutorial(type);
		}
	}


	void OnDisable()
	{
		if(mPlayerColliders > 0)
		{
			mPlayerColliders = 0;
			OnHideTutorial(type);
		}
	}
}
