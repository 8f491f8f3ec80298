/*
 * Each LateUpdate fits this camera's viewport to the screen area between two world markers, as
 * seen by the source camera.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	/// <summary>
	/// Automatically cache the camera.
	/// </summary>

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Update the camera's viewport rectangle and orthographic size.
	/// </summary>

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Normalized rect: on a 1000x1000 screen, tl (100,500) and br (300,200) give x 0.1, y
			// 0.2, width 0.2, height 0.3.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			// With fullSize 1 and that rect, the orthographic size becomes 0.3.
			float final = fullSize * rect.height;

			// Assigning only on change avoids rewriting the camera each frame.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != final) mCam.orthographicSize = final;
		}
	}
}
