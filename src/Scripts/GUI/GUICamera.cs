using UnityEngine;

// Камера спрайтового GUI: мировые координаты - пиксели GUI от левого верхнего угла
public class GUICamera : MonoBehaviour
{
	public static GUICamera instance;

	public static int height
	{
		get { return 768; }
	}

	public static int width
	{
		get { return Mathf.RoundToInt((float)height * Screen.width / Screen.height); }
	}

	public static int halfWidth
	{
		get { return width / 2; }
	}

	void Awake()
	{
		instance = this;

		camera.orthographic = true;
		camera.orthographicSize = height / 2;
		transform.position = new Vector3(width / 2, height / 2, -10);
		transform.rotation = Quaternion.Euler(180, 0, 0);
	}
}
