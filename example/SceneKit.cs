using System;
using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>
/// What the scene files would hold, made in code: objects, their components with fields set
/// before Awake (build under an inactive root, then activate it), panels and buttons.
/// </summary>
public static class SceneKit
{
	public const int uiLayer = 5;
	public const int groundLayer = 8;
	public const int playerLayer = 9;
	public const int enemyLayer = 10;
	public const int pickupLayer = 11;
	public const int magnetLayer = 12;

	/// <summary>
	/// The project's settings: layer names and the layers that never meet.
	/// </summary>
	public static void ProjectSettings()
	{
		LayerMask.SetLayerName(uiLayer, "UI");
		LayerMask.SetLayerName(groundLayer, "Ground");
		LayerMask.SetLayerName(playerLayer, "Player");
		LayerMask.SetLayerName(enemyLayer, "Enemy");
		LayerMask.SetLayerName(pickupLayer, "Pickup");
		LayerMask.SetLayerName(magnetLayer, "Magnet");
		for (int layer = 0; layer < 32; layer++)
		{
			Physics2D.IgnoreLayerCollision(magnetLayer, layer, layer != pickupLayer);
		}
	}

	/// <summary>
	/// A new object under parent (on its layer), active or not.
	/// </summary>
	public static GameObject Make(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		if (parent)
		{
			go.layer = parent.gameObject.layer;
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
		}
		return go;
	}

	public static GameObject Make(string name, Transform parent, Vector3 localPosition, bool active = true)
	{
		GameObject go = Make(name, parent, active);
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>
	/// Adds a component and sets its fields; build under an inactive root so Awake sees them.
	/// </summary>
	public static T Add<T>(GameObject go, Action<T> setup = null) where T : Component
	{
		T c = go.AddComponent<T>();
		if (setup != null)
		{
			setup(c);
		}
		return c;
	}

	public static UILabel Label(string name, Transform parent, string text)
	{
		return Add<UILabel>(Make(name, parent), l => l.text = text);
	}

	public static UISprite Sprite(string name, Transform parent, string spriteName, bool active = true)
	{
		return Add<UISprite>(Make(name, parent, active), s => s.spriteName = spriteName);
	}

	/// <summary>
	/// A button: a widget with a collider (NGUI hits widgets by their colliders) and, when given,
	/// what its notify list would call on a click.
	/// </summary>
	public static GameObject Button(string name, Transform parent, Action onClick = null)
	{
		GameObject go = Make(name, parent);
		Add<Collider>(go);
		if (onClick != null)
		{
			Add<ButtonNotify>(go, b => b.onClick = onClick);
		}
		return go;
	}

	/// <summary>
	/// A panel's content: an object with an in and an out UITransition and the TransitionSet that
	/// plays them, shown or hidden at start.
	/// </summary>
	public static TransitionSet Panel(string name, Transform parent, bool shown, float duration = 0.3f)
	{
		GameObject go = Make(name, parent, shown);
		UITransition transitionIn = Add<UITransition>(go, t => t.duration = duration);
		UITransition transitionOut = Add<UITransition>(go, t => t.duration = duration);
		return Add<TransitionSet>(go, s =>
		{
			s.transitionIn = transitionIn;
			s.transitionOut = transitionOut;
		});
	}

	public static PlayMakerFSM Graph(GameObject go)
	{
		return Add<PlayMakerFSM>(go);
	}

	public static FsmOwnerDefault Target(GameObject go)
	{
		FsmOwnerDefault owner = new FsmOwnerDefault();
		owner.OwnerOption = OwnerDefaultOption.SpecifyGameObject;
		owner.GameObject = go;
		return owner;
	}

	public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
	{
		return Add<BoxCollider2D>(go, b =>
		{
			b.size = new Vector2(width, height);
			b.isTrigger = trigger;
		});
	}

	/// <summary>
	/// A trigger helper that sends message to target when an object with one of tags enters.
	/// </summary>
	public static OnTrigger2DSendMessage SendOnEnter(GameObject go, GameObject target, string message, params string[] tags)
	{
		return Add<OnTrigger2DSendMessage>(go, s =>
		{
			s.target = target;
			s.onTriggerEnterMsg = message;
			s.tags = tags;
		});
	}
}

/// <summary>
/// A button's notify list, as NGUI's UIButton would hold it in the scene: what a click calls.
/// </summary>
public class ButtonNotify : MonoBehaviour
{
	public Action onClick;

	void OnClick()
	{
		onClick();
	}
}
