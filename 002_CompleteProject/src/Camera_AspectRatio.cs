using UnityEngine;

/// <summary>
/// Fits the camera viewport to a TargetAspectX:TargetAspectY shape, centring it with bars on the
/// two short sides; runs once in Start, so a later screen rotation is not followed.
/// </summary>
public class Camera_AspectRatio : MonoBehaviour
{
	public float TargetAspectX = 16f;
	public float TargetAspectY = 10f;

	void Start ()
	{
		//desired aspect ratio calculation
		float DesiredRatio = TargetAspectX / TargetAspectY;

		//actual aspect ratio calculation
		float ActualRatio = (float)Screen.width / (float)Screen.height;

		//letterbox scale factor calculation
		float LetterboxFactor = ActualRatio / DesiredRatio;

		//reference to the camera's component for modification...for some reason Unity already refers to this as a component...
		Camera cam = GetComponent<Camera> ();

		//actual letterbox calculations
		if (LetterboxFactor < 1)
		{
			//rect is the return from Camera.rect - a normalized rectangle
			Rect TargetCamRect = cam.rect;
			TargetCamRect.width = 1;
			// Screen narrower than the target: full width, reduced height. At 4:3 against 16:10,
			// factor is 1.333 / 1.6 = 0.833, leaving 0.083 bars top and bottom.
			TargetCamRect.height = LetterboxFactor;
			TargetCamRect.x = 0;
			TargetCamRect.y = (1 - LetterboxFactor) / 2;
			cam.rect = TargetCamRect;
		}
		else 
		{
			// Screen wider than the target (or equal, giving 1 and no bars): full height, width
			// shrunk by the inverse factor.
			float WindowBoxFactor = 1 / LetterboxFactor;
			Rect TargetCamRect = cam.rect;
			TargetCamRect.width = WindowBoxFactor;
			TargetCamRect.height = 1;
			TargetCamRect.x = (1 - WindowBoxFactor) / 2;
			TargetCamRect.y = 0;
			cam.rect = TargetCamRect;
		}
	}
}
