/*
 * Plain static holder for press and drag events and per-device enable flags; it is not a
 * component.
 */
using UnityEngine;

public class InputEvents {

    public delegate void Action();
    public static System.Action<bool> OnPress = delegate (bool a) { };
    public static System.Action<Vector2> OnDrag = delegate (Vector2 a) { };

    public static bool mouseEnabled = true;
    public static bool touchEnabled = true;
    public static bool keyboardEnabled = true;
    public static bool controllerEnabled = true;
	}
