/*
 * Keeps the camera's visible width at horizontalSize by setting orthographicSize from the screen
 * aspect. It recomputes every frame and in the editor, and never goes below minVerticalOrtoSize.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class CameraHorizontalSize : MonoBehaviour
{
	private Camera mCamera;
	public float horizontalSize = 4f;
	public float minVerticalOrtoSize = 5.5f;
	
	private void Awake()
	{
		mCamera = GetComponent<Camera>();
	}
	
	private void Start()
	{
		SetCameraSize();
	}
	
	private void SetCameraSize()
	{
		if (!mCamera)
		{
			return;
		}

		float inverseAspect = (float)mCamera.pixelHeight / (float)mCamera.pixelWidth;
		// For example, width 4 on a 1080x1920 screen gives 4 * 1.778 * 0.5 ≈ 3.56, so the 5.5
		// minimum is used.
		float ortoSize = (horizontalSize * inverseAspect) * 0.5f;
		
		mCamera.orthographicSize = Mathf.Max(ortoSize, minVerticalOrtoSize);
	}
	
	private void OnValidate()
	{
		SetCameraSize();
	}
	
	private void Update()
	{
		SetCameraSize();
	}
}
