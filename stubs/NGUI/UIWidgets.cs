// Stand-in for NGUI's widgets and containers (UILabel, UISprite, UIPanel, UIRoot, UIScrollView):
// no renderer, so each keeps only what the scripts set and read.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	private string mText = string.Empty;

	public Color color = Color.white;

	public string text
	{
		get { return mText; }
		set { mText = value ?? string.Empty; }
	}
}

public class UISprite : MonoBehaviour
{
	public string spriteName = string.Empty;
	public Color color = Color.white;
}

public class UIPanel : MonoBehaviour
{
}

/// <summary>
/// The UI's root: it scales the UI so the screen is activeHeight virtual units tall.
/// </summary>
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	public int activeHeight
	{
		get { return manualHeight; }
	}
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
}
