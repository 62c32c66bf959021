/*
 * Holds the pathfinding grid as one PFSType byte per cell, loaded from a binary TextAsset. The
 * data is four little-endian Int32 values (min cell x, min cell y, size x, size y), two floats
 * (cell width and height), then the cell bytes. getValue and setValue shift coordinates by the min
 * cell, so a grid with min -10 and size 20 covers -10..9. Out-of-grid reads report BAR and
 * out-of-grid writes are ignored.
 */
using UnityEngine;
using System.IO;
using System;

public class PFSMap
{
	private int m_MinCellX;
	private int m_MinCellY;
	private int m_SizeX;
	private int m_SizeY;
	private float m_CellSizeX;
	private float m_CellSizeY;

    private byte[][] m_Map;
    private Mobile2[][] m_MapMob;
	
    public PFSMap(TextAsset _asset)
    {
		try {
			BinaryReader reader = new BinaryReader (new MemoryStream(_asset.bytes));
			
			m_MinCellX = reader.ReadInt32();
			m_MinCellY = reader.ReadInt32();
			m_SizeX = reader.ReadInt32();
			m_SizeY = reader.ReadInt32();
			m_CellSizeX = reader.ReadSingle();
			m_CellSizeY = reader.ReadSingle();
			
            m_Map = new byte[m_SizeX][];
            for (int i = 0; i < m_SizeX; ++i)
            {
                // m_Map is indexed [x][y]: the file stores all y bytes for one x together.
                m_Map[i] = reader.ReadBytes(m_SizeY);
            }
			
		} catch (Exception e)  {
			// Read errors are logged and not rethrown.
			Debug.LogError("Error reading router map:");
			Debug.LogError(e);
		} finally {
			Debug.Log("Loading router map: "+m_SizeX+"x"+m_SizeY );
		}
	}

	public float CellWidth { get { return m_CellSizeX; } }
	public float CellHeight { get { return m_CellSizeY; } }
	
	public void setValue(CellID cell, PFSType type) {
		if (IsOutOfGrid(cell.x, cell.y)) { return; }
        m_Map[cell.x - m_MinCellX][cell.y - m_MinCellY] = (byte)type;
	}
	
    public PFSType getValue(CellID cell)
    {
        return getValue(cell.x, cell.y);
    }

    public PFSType getValue(int x, int y)
    {
        if (IsOutOfGrid(x, y)) { return PFSType.BAR; }
        return (PFSType) m_Map[x - m_MinCellX][y - m_MinCellY];
    }

    /* 
     * Метод перевода координат ячейки в координаты пространства.
     * Ячейка расположена в левом нижнем углу.
     * Возвращает координаты центра этой ячейки в пространстве.
    */
	public Vector3 getCoord(CellID cell) {
		// getCoord uses raw cell indices without the min-cell shift. For example, cell (2, 0) with
		// width 0.5 gives x = 1.25, the same as Router.GetCoordAtCell.
		return new Vector3(cell.x * m_CellSizeX + m_CellSizeX*0.5f, 0, cell.y * m_CellSizeY + m_CellSizeY*0.5f);
	}
	
	private bool IsOutOfGrid(int _X, int _Y){
		return _X < m_MinCellX || _X >= m_MinCellX + m_SizeX || _Y < m_MinCellY || _Y >= m_MinCellY + m_SizeY;
	}
}
