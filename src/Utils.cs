/*
 * Static Unity helpers: sizing rects from GUI styles, drawing outlined labels, creating and
 * parenting objects and effects, finding nodes by name or tag, toggling hierarchies, and copying
 * poses between hierarchies with matching names.
 */
using UnityEngine;

public class Utils
{
	
	
	
	
	
	
	/// <summary>
	/// Length of one frame at 30 frames per second, in seconds.
	/// </summary>
	public static float AnimTimeFrame = (1.0f/30f);
	
	/// <summary>
	/// Sizes the rect to the style's normal background texture, so that style needs one.
	/// </summary>
	static public Rect StyleToRect(int _x, int _y, string _style)
	{
		GUIStyle style = GUI.skin.GetStyle(_style);
		Texture2D tex = style.normal.background;
	
	    return new Rect(_x, _y, tex.width, tex.height);		
	}
	
	
	
	
	
	/// <summary>
	/// With a parent, the new object joins it and copies its layer; without one, it stays at the
	/// scene root on the default layer.
	/// </summary>
	public static T CreateGameObject<T>(Transform _parent, string _Name) where T : Component
	{
		GameObject go = new GameObject(_Name);
		if (_parent != null)
		{
			go.transform.parent = _parent;
			go.layer = _parent.gameObject.layer;
		}
		
		return (T)go.AddComponent(typeof(T));
	}
	
	
	
	
	
	
	
	/// <summary>
	/// Checks direct children first, so a direct child wins over deeper nodes; after that, each
	/// child's subtree is searched depth-first in order. _Node itself is never matched.
	/// </summary>
	public static Transform FindNode( Transform _Node, string _Name )
	{
		var result = _Node.Find(_Name);
		if( result != null )
			return result;
		
		foreach( Transform child in _Node )
		{
			result = FindNode( child, _Name );
			if( result != null)
				return result;
		}
		
		return null;
	}
	
	
	
	
	
	/// <summary>
	/// Tests tr itself, then each child and its subtree in order, and returns the first transform
	/// carrying the tag.
	/// </summary>
	public static Transform FindNodeByTag(Transform tr, string _Tag)
	{
		if (tr.gameObject.CompareTag(_Tag))
			return tr;
		
		foreach (Transform child in tr)
		{
			if (child.gameObject.CompareTag(_Tag))
				return child;
			
			var result = FindNodeByTag(child, _Tag);
			
			if (result != null)
				return result;
		}
		
		return null;
	}
	
	
	
	
	
	
	
	/// <summary>
	/// Loads by Resources path, instantiates, and puts the copy at the node's origin with the
	/// node's rotation.
	/// </summary>
	public static GameObject CreateEffect( Transform _Node, string _Prefab )
	{
		
		
		GameObject prefab = (GameObject)GameObject.Instantiate(Resources.Load(_Prefab));
		
		prefab.transform.parent = _Node;
		prefab.transform.localPosition = Vector3.zero;
		prefab.transform.localRotation = Quaternion.identity;
		
		return prefab;
	}
	
	
	
	
	
	
	
	public static void ActivateHierarchy( GameObject _Object, bool _Active )
	{
		
		
		
		
		_Object.SetActiveRecursively( _Active );
	}
	
	/// <summary>
	/// Copies world position and rotation, then recurses into each dst child that has a same-named
	/// direct child in src; unmatched children keep their pose. Every rigidbody reached gets the
	/// velocity and has gravity switched on.
	/// </summary>
	public static void CopyTransformsRecurse(Transform src, Transform dst, Vector3 velocity) {
        var rb = dst.rigidbody;
        if (rb != null) {
            rb.velocity = velocity;
            rb.useGravity = true;
        }
        dst.position = src.position;
        dst.rotation = src.rotation;
        foreach (Transform child in dst) {
            var curSrc = src.Find(child.name);
            if (curSrc) CopyTransformsRecurse(curSrc, child, velocity);
        }
    }
	
		/// <summary>
		/// Draws the text nine times, over a 3x3 grid spaced by _outlineWidth, in the outline
		/// color. It then draws it once unshifted in the inner color and leaves contentColor white.
		/// With width 2, offsets are -2, 0 and 2 on each axis; each shift is undone, so the inner
		/// pass lands at _position.
		/// </summary>
		public static void DrawOutline(Rect _position, string _text, GUIStyle _style, Color _outColor, Color _inColor, float _outlineWidth)
		{
			GUI.contentColor = _outColor;
			
			for (int i = -1; i < 2; ++i)
				for (int j = -1; j < 2; ++j)
				{
					_position.x += i*_outlineWidth;
					_position.y += j*_outlineWidth;
					
					GUI.Label(_position, _text, _style);
					
					_position.x -= i*_outlineWidth;
					_position.y -= j*_outlineWidth;
				}
					
			GUI.contentColor = _inColor;

			GUI.Label(_position, _text, _style);
			
			GUI.contentColor = Color.white;
		}
	
	public static void DrawOutline(Rect position, string text, GUIStyle style, Color outColor, Color inColor)
	{
		DrawOutline(position, text, style, outColor, inColor, 2.0f);
	}
}
