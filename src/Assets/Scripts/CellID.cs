using System;

/// <summary>
/// To hold a location.
/// </summary>
/// Integer for X,Y
public struct CellID {
	public int x;
	public int y;

	/// <summary>
	/// Creates a new CellID.
	/// </summary>
	/// <param name="_x">The x location.</param> 
	/// <param name="_y">The y location.</param> 
	public CellID(int _x, int _y){
		x = _x;
		y = _y;
	}

	/// <summary>
	/// Represents an invalid cell id: (int.MinValue, int.MinValue)
	/// </summary>
	public static CellID Invalid = new CellID(int.MinValue, int.MinValue);

	/// <summary>
	/// Override of Equals method.
	/// </summary>
	public override bool Equals(object _Other){
		if (_Other == null)
			return false;
		
		// Any boxed value of another type is unequal rather than failing the cast below.
		if (this.GetType() != _Other.GetType())
			return false;
		
		CellID other = (CellID)_Other;
		
		return this.x == other.x && this.y == other.y;
	}

	public override int GetHashCode ()
	{
		unchecked {
			// Example: (1,2) hashes to 65536+2 = 65538. unchecked lets the shift and add wrap
			// instead of throwing. Different cells can share a hash, e.g. (0,65536) and (1,0), so
			// Equals decides identity.
			return (x << 16) + y;
		}
	}

	/// <summary>
	/// Indicates whether is equal to CellID.Invalid.
	/// </summary>
	public bool IsValid(){
	    // Only both coordinates at int.MinValue count as invalid; (int.MinValue, 0) is still
	    // valid.
	    return !(x == int.MinValue && y == int.MinValue);
	}
		
	/// <summary>
	/// Gets the distance between another.
	/// </summary>
	/// <returns>
	/// Distance between another location.
	/// </returns>
	/// <param name="_Other">Other location</param>
	public float GetDistance(CellID _Other){
		// The differences are squared as floats, so large offsets don't overflow int when squared.
		// Example: (0,0) to (3,4) gives 5.
		float dx = this.x - _Other.x;
		float dy = this.y - _Other.y;
		
		return (float)Math.Sqrt(dx * dx + dy * dy);
	}
	
	/// <summary>
	/// Gets the next id location.
	/// </summary>
	/// <returns>
	/// The next id location.
	/// </returns>
	public CellID NextID(int _Dx, int _Dy){
		return new CellID(this.x + _Dx, this.y + _Dy);
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents the current <see cref="CellID"/>.
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/> that represents the current <see cref="CellID"/>.
	/// </returns>
	public override string ToString ()
	{
		return string.Format ("(X={0}, Y={1})", x, y);
	}

	/// <summary>
	/// Operator -.
	/// </summary>
	/// <param name='c0'>
	/// C0.
	/// </param>
	/// <param name='c1'>
	/// C1.
	/// </param>
	public static CellID operator -(CellID c0, CellID c1) {
		return new CellID(c0.x - c1.x, c0.y - c1.y);
	}

	/// <summary>
	/// Operator !=.
	/// </summary>
	/// <param name='c0'>
	/// C0.
	/// </param>
	/// <param name='c1'>
	/// C1.
	/// </param>
	public static bool operator !=(CellID c0, CellID c1) {
		return c0.x != c1.x || c0.y != c1.y;
	}

	/// <summary>
	/// Operator ==.
	/// </summary>
	/// <param name='c0'>
	/// C0.
	/// </param>
	/// <param name='c1'>
	/// C1.
	/// </param>
	public static bool operator ==(CellID c0, CellID c1){
		return c0.x == c1.x && c0.y == c1.y;
	}
}
