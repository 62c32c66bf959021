using UnityEngine;

// Один спрайт из атласа GUIBuilder: прямоугольник атласа, выведенный квадом относительно владельца
public class GUIElement
{
	public bool hidden;
	public Vector2 offset;			// позиция относительно владельца, пиксели GUI
	public Vector2 lowerLeftUV;		// угол вырезки в атласе, пиксели от левого верхнего угла
	public Vector2 uvDimensions;	// размер вырезки в единицах UV

	GUIBuilder m_Builder;
	GameObject m_Owner;
	int m_Layer;
	float m_Width;
	float m_Height;
	Vector3[] m_Corners = new Vector3[4];

	public GUIElement(GUIBuilder _builder, int _layer, GameObject _owner)
	{
		m_Builder = _builder;
		m_Layer = _layer;
		m_Owner = _owner;
	}

	public GUIBuilder builder
	{
		get { return m_Builder; }
	}

	public int layer
	{
		get { return m_Layer; }
	}

	public float width
	{
		get { return m_Width; }
	}

	public Vector3[] corners
	{
		get { return m_Corners; }
	}

	public void SetSize(float _width, float _height)
	{
		m_Width = _width;
		m_Height = _height;
	}

	// Ставит квад по позиции и повороту владельца
	public void Transform()
	{
		Vector3 pos = m_Owner.transform.position;
		Quaternion rot = m_Owner.transform.rotation;

		m_Corners[0] = pos + rot * new Vector3(offset.x, offset.y, 0);
		m_Corners[1] = pos + rot * new Vector3(offset.x + m_Width, offset.y, 0);
		m_Corners[2] = pos + rot * new Vector3(offset.x + m_Width, offset.y + m_Height, 0);
		m_Corners[3] = pos + rot * new Vector3(offset.x, offset.y + m_Height, 0);
	}

	// Точка в пикселях GUI, от левого верхнего угла
	public bool hitTest(Vector3 _point)
	{
		Vector3 min = Vector3.Min(Vector3.Min(m_Corners[0], m_Corners[1]), Vector3.Min(m_Corners[2], m_Corners[3]));
		Vector3 max = Vector3.Max(Vector3.Max(m_Corners[0], m_Corners[1]), Vector3.Max(m_Corners[2], m_Corners[3]));

		return _point.x >= min.x && _point.x < max.x && _point.y >= min.y && _point.y < max.y;
	}
}
