using UnityEngine;
using System.Collections.Generic;

// Спрайтовый GUI: один атлас, элементы выводятся квадами одного меша
[RequireComponent(typeof(MeshFilter))]
public class GUIBuilder : MonoBehaviour
{
	public Texture m_Texture;

	List<GUIElement> m_Elements = new List<GUIElement>();
	Mesh m_Mesh;

	void Start()
	{
		m_Mesh = GetComponent<MeshFilter>().mesh;
		gameObject.BroadcastMessage("CreateElement", this, SendMessageOptions.DontRequireReceiver);
	}

	public GUIElement AddElement(int _layer, GameObject _owner, int _u, int _v, int _width, int _height)
	{
		return AddElement(_layer, _owner, _u, _v, _width, _height, 0, 0);
	}

	public GUIElement AddElement(int _layer, GameObject _owner, int _u, int _v, int _width, int _height, int _x, int _y)
	{
		GUIElement element = new GUIElement(this, _layer, _owner);
		element.lowerLeftUV = new Vector2(_u, _v);
		element.uvDimensions = PixelSpaceToUVSpace(_width, _height);
		element.offset = new Vector2(_x, _y);
		element.SetSize(_width, _height);
		element.Transform();

		m_Elements.Add(element);
		return element;
	}

	public Vector2 PixelSpaceToUVSpace(int _width, int _height)
	{
		return new Vector2((float)_width / m_Texture.width, (float)_height / m_Texture.height);
	}

	// Элементы встают по своим владельцам; меш видимых элементов: слой 1 позади слоя 0
	void LateUpdate()
	{
		foreach (GUIElement element in m_Elements)
			element.Transform();

		List<Vector3> vertices = new List<Vector3>();
		List<Vector2> uvs = new List<Vector2>();
		List<int> triangles = new List<int>();

		for (int layer = 1; layer >= 0; --layer)
		{
			foreach (GUIElement element in m_Elements)
			{
				if (element.hidden || element.layer != layer)
					continue;

				float u = element.lowerLeftUV.x / m_Texture.width;
				float v = 1 - element.lowerLeftUV.y / m_Texture.height;

				int index = vertices.Count;
				foreach (Vector3 corner in element.corners)
					vertices.Add(new Vector3(corner.x, corner.y, transform.position.z + layer));

				uvs.Add(new Vector2(u, v));
				uvs.Add(new Vector2(u + element.uvDimensions.x, v));
				uvs.Add(new Vector2(u + element.uvDimensions.x, v - element.uvDimensions.y));
				uvs.Add(new Vector2(u, v - element.uvDimensions.y));

				triangles.AddRange(new int[] { index, index + 1, index + 2, index, index + 2, index + 3 });
			}
		}

		m_Mesh.Clear();
		m_Mesh.vertices = vertices.ToArray();
		m_Mesh.uv = uvs.ToArray();
		m_Mesh.triangles = triangles.ToArray();
	}
}
