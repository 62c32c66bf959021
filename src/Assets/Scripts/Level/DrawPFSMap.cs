/*
 * Rebuilds a debug mesh every frame that shows the pathfinding occupancy grid as coloured quads
 * around the cell at the world origin. Start caches the MeshFilter's mesh. LateUpdate, which Unity
 * runs after all Update calls of a frame, clears that mesh and refills it from the router's PFSMap
 * values. It lays one quad over each cell of a square block, positioned with
 * Router.GetCoordAtCell.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class DrawPFSMap : MonoBehaviour
{
	private Mesh m_Mesh;
	/// <summary>
	/// The loops run from -DRAW_SIZE/2 to +DRAW_SIZE/2 inclusive, so the block is DRAW_SIZE+1 cells
	/// per side: 64 gives 65 by 65, or 4225 quads.
	/// </summary>
	private int DRAW_SIZE = 64;

	
	void Start ()
	{
		MeshFilter meshFilter = (MeshFilter) GetComponent(typeof(MeshFilter));
	    m_Mesh = meshFilter.mesh;
	}
	
	void LateUpdate ()
	{
		CellID curCell = Router.getInstance().GetCellAtCoords(new Vector3(0,0,0));
		
	    // The mesh is cleared before the validity check, so it stays empty for the frame when the
	    // router returns an invalid cell.
	    m_Mesh.Clear();

		if (!curCell.Equals(CellID.Invalid)) {
		    // Each cell owns four vertices at index*4..index*4+3 and six triangle indices at
		    // index*6..index*6+5, so the arrays are sized from (DRAW_SIZE+1)^2 cells.
		    Vector3[] vertices = new Vector3[(DRAW_SIZE+1) * (DRAW_SIZE+1) * 4];
			Color[] colors = new Color[(DRAW_SIZE+1) * (DRAW_SIZE+1) * 4];
		    int[] triangles = new int[(DRAW_SIZE+1) * (DRAW_SIZE+1) * 2 * 3];
		    Vector2[] uvs = new Vector2[(DRAW_SIZE+1) * (DRAW_SIZE+1) * 4];
		    Vector3[] normals = new Vector3[(DRAW_SIZE+1) * (DRAW_SIZE+1) * 4];
			
			int index = 0;
			for(int x = -DRAW_SIZE/2; x <= DRAW_SIZE/2; x++) {
				for(int y = -DRAW_SIZE/2; y <= DRAW_SIZE/2; y++) {
					
				    // texture coords
				    uvs[index*4 + 0] = new Vector2(0f, 0f);
				    uvs[index*4 + 1] = new Vector2(1f, 0f);
				    uvs[index*4 + 2] = new Vector2(1f, 1f);
				    uvs[index*4 + 3] = new Vector2(0f, 1f);
				
				    // vertices
				    normals[index*4 + 0] = Vector3.up;
				    normals[index*4 + 1] = Vector3.up;
				    normals[index*4 + 2] = Vector3.up;
				    normals[index*4 + 3] = Vector3.up;
				    
				    Vector3 pos = Router.getInstance().GetCoordAtCell(curCell.x+x, curCell.y+y);
				    // Corner offsets are scaled by 0.95, giving quads 0.95 units wide and raised
				    // 0.0475 above the cell centre, so neighbouring quads show a gap. The offset
				    // does not depend on the cell size.
				    vertices[index*4 + 0] = pos + new Vector3(-0.5f, 0.05f, -0.5f)*0.95f;
				    vertices[index*4 + 1] = pos + new Vector3(-0.5f, 0.05f,  0.5f)*0.95f;
				    vertices[index*4 + 2] = pos + new Vector3( 0.5f, 0.05f,  0.5f)*0.95f;
				    vertices[index*4 + 3] = pos + new Vector3( 0.5f, 0.05f, -0.5f)*0.95f;
				    
					PFSType type = Router.getInstance().PFSMap.getValue(curCell.x+x, curCell.y+y);
				    Color red = new Color(1, 0, 0, 0.5f);
					Color blue = new Color(0, 0, 1, 0.5f);
					Color gray = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					// Red is the fallback, so BAR cells, out-of-grid cells (which getValue reports
					// as BAR) and any other type not listed below all draw red.
					Color c = red;
					switch (type) {
						case PFSType.EMPTY : { c = gray; break; }
						case PFSType.TEMPBAR : { c = blue; break; }
					}
				    colors[index*4+0] = c;
				    colors[index*4+1] = c;
				    colors[index*4+2] = c;
				    colors[index*4+3] = c;
				
				    // triangles
				    triangles[index*6 + 0] = index*4 + 0;
				    triangles[index*6 + 1] = index*4 + 1;
				    triangles[index*6 + 2] = index*4 + 2;

				    triangles[index*6 + 3] = index*4 + 0;
				    triangles[index*6 + 4] = index*4 + 2;
				    triangles[index*6 + 5] = index*4 + 3;
					
					index++;
				}
			}

			
		    m_Mesh.vertices = vertices;
			m_Mesh.colors = colors;
		    m_Mesh.triangles = triangles;
		    m_Mesh.normals = normals;
		    m_Mesh.uv = uvs;
		}
	}

}
