using UnityEngine;

/// <summary>
/// Starts the level on the first tap, taking the device's tilt at that moment as level, and runs
/// the level clock until the level is finished.
/// </summary>
public class GameGUI : MonoBehaviour
{
	public static float tiltOffSetX;
	public static float tiltOffSetY;

	void Update()
	{
		if (!DragShotMoverTilt.levelStarted && !RestartLevel.levelFinished && Input.anyKeyDown)
		{
			tiltOffSetX = Input.acceleration.x;
			tiltOffSetY = Input.acceleration.y;
			MessageHandlerGUI.forwardTime = 0;
			DragShotMoverTilt.levelStarted = true;
		}

		if (DragShotMoverTilt.levelStarted && !RestartLevel.levelFinished)
		{
			MessageHandlerGUI.forwardTime += Time.deltaTime;
		}
	}
}
