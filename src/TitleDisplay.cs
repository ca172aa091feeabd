/*
 * Title screen: any key or mouse button pressed loads scene index 1. OnGUI redraws four fixed-size
 * labels each frame, two of them placed relative to the bottom edge of the screen.
 */
using UnityEngine;

public class TitleDisplay : MonoBehaviour
{
	public GUIStyle traceImage;
	public GUIStyle traceText;
	public GUIStyle thanks;
	public GUIStyle pressButton;
	

	void Start()
	{}

	void Update()
	{
		if (Input.anyKeyDown)
		{
			Application.LoadLevel(1);
		}
	}

	void OnGUI()
	{
		GUI.TextField(new Rect(10, 10, 150, 30), string.Empty, traceImage);
		GUI.TextField(new Rect(160, 18, 150, 30), "presents", traceText);
		GUI.TextField(new Rect(10, Screen.height - 18, 350, 30), "With thanks to Mark Cerny, Atari and Unity 3D", thanks);
		GUI.TextField(new Rect(Screen.width-250, Screen.height - 18, 350, 30), "Press mouse button to continue", pressButton);
	}
}
