using UnityEngine;

/// <summary>
/// Owns the isometric background and hands it the pointer each frame.
/// </summary>
public class MoreIsometric : MonoBehaviour {
	public static Material brushMat;
	public Material lineMaterial;
	internal IsoWorld isoWorld;

	void Start () {
		brushMat = lineMaterial;
		isoWorld = new IsoWorld();
		isoWorld.init();
	}
	
	void Update () {
		isoWorld.update((int)Input.mousePosition.x, (int)Input.mousePosition.y);
		isoWorld.render();
	}
}
