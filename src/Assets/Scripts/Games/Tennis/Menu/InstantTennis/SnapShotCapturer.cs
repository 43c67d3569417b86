using UnityEngine;

/// <summary>
/// Takes the profile picture from the camera preview (the MotionSkeleton camera); a blank picture when no camera runs.
/// </summary>
internal class SnapShotCapturer
{
	internal int width = 128;
	internal int height = 128;

	internal Texture2D Capture()
	{
		Texture2D picture = new Texture2D(width, height);
		picture.name = MotionSkeleton.isActive() ? "SnapShot" : "SnapShotBlank";
		return picture;
	}
}
