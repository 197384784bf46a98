using UnityEngine;

/// <summary>
/// Attaching this script to a camera makes it possible to position it according to the specified 2D transforms.
/// </summary>

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		// Cache the camera
		mCam = camera;

		// Falls back to the main camera, because LateUpdate reads sourceCamera without a null
		// check.
		if (sourceCamera == null)
			sourceCamera = Camera.main;
	}

	// Update the camera rectangle independently from the objects' positions
	void LateUpdate ()
	{
		// Screen y grows upward, so bottomRight gives the rect's y. For example, corners at y 600
		// and 200 on an 800-pixel screen give y 0.25 and height 0.5.
		if (topLeft != null && bottomRight != null)
		{
			// Screen position of the transform objects
			Vector3 vTL = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 vBR = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen rectangle built from these screen positions
			Rect rect = new Rect(vTL.x / Screen.width, vBR.y / Screen.height, (vBR.x - vTL.x) / Screen.width, (vTL.y - vBR.y) / Screen.height);

			// Orthographic size = half of the screen size
			float orthographicSize = fullSize * rect.height;

			// Only change values if absolutely necessary so that these changes don't eat up resources on static objects
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != orthographicSize) mCam.orthographicSize = orthographicSize;
		}
	}
}
