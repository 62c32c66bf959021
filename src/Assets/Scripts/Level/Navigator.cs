/*
 * Moves one Mobile2 along a grid path cell by cell and keeps its cells marked in the router's
 * PFSMap. startMove asks the Router for a path to a free cell near the target. Each tick marks the
 * owner's cell TEMPBAR and frees the one it left. It claims the next path cell only if that cell
 * is EMPTY, then turns and moves the owner's Controller toward the cell's centre. stopMove clears
 * the path and frees the marked cells, ending movement when the path runs out, the owner stays in
 * one cell too long, or the next cell stays occupied.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Navigator
{
	private Router m_Router;
	private Mobile2 m_owner;
	
    /// <summary>
    /// m_Path holds the whole route with the start cell at index 0. m_curIndex is the cell being
    /// walked to, and -1 means idle.
    /// </summary>
    private List<CellID>    m_Path = new List<CellID>();
	private int             m_curIndex = -1;
    private bool            m_IsMoving;
    private Vector3         m_NextPos;
	private CellID prevCell = CellID.Invalid;
	private CellID curCell = CellID.Invalid;
	private CellID m_nextCell = CellID.Invalid;

	/// <summary>
	/// m_prevBlocked counts consecutive ticks on which the next cell was not EMPTY. m_countNonMove
	/// counts moving ticks spent without leaving prevNonMoveCell.
	/// </summary>
	private int m_prevBlocked = 0;
	private int m_countNonMove = 0;
	private CellID prevNonMoveCell = CellID.Invalid;
	private float m_curDir = 0; 
	private float m_prevDir = 0; 
	private float m_deltaDir = 0;
		
    public Navigator(Mobile2 owner)
    {
		m_Router = Router.getInstance();
		m_owner = owner;
    }
	
	public void tick() {
		
		m_owner.PositionCell = m_Router.GetCellAtCoords(m_owner.Position);
		
		// The cell recorded last tick is freed before the current one is marked, so a cell the
		// owner stays in is freed and re-marked within the same tick. BAR cells are never
		// overwritten.
		if (prevCell != CellID.Invalid) {
            if (m_Router.PFSMap.getValue(prevCell) != PFSType.BAR) {
		    	m_Router.PFSMap.setValue(prevCell, PFSType.EMPTY);
		    }
			
			// check for stoped
			if (m_IsMoving) {
				if (prevNonMoveCell == curCell) {
					m_countNonMove++;
					// More than 150 moving ticks in the same cell counts as stuck.
					if (m_countNonMove > 150) {   
						stopMove();
						
						m_countNonMove = 0; return;
					}
				} else {
					m_countNonMove = 0;
					prevNonMoveCell.x = curCell.x; prevNonMoveCell.y = curCell.y;
				}
			}

		}
		
	    curCell = m_owner.PositionCell;
		if (m_Router.PFSMap.getValue(curCell) != PFSType.BAR) {
			m_Router.PFSMap.setValue(curCell, PFSType.TEMPBAR);
		}
	    prevCell = curCell;
	    
		drawPath();

	    // Nothing to do when idle (index -1) or when the index is past the end of the path.
	    if (m_Path.Count <= m_curIndex || m_curIndex == -1) { return; }

        // Each failed attempt adds one and this check runs on the following tick, so six blocked
        // attempts in a row stop the move on the seventh tick.
        if (m_prevBlocked > 5) {   // next cell blocked
			stopMove();

			m_prevBlocked = 0; return;
		}
		
	    // form dir
	    if (!m_IsMoving) {   
			if (m_Path.Count <= m_curIndex+1) {
				stopMove();
				return;
		    }
			CellID cell = m_Path[m_curIndex]; // prev
			m_curIndex++;
			cell = m_Path[m_curIndex]; // next
			
		    // A cell that is BAR or TEMPBAR is refused. The index is rolled back so the same cell
		    // is tried again next tick.
		    if (m_Router.PFSMap.getValue(cell) != PFSType.EMPTY) { 
				m_prevBlocked ++;
				m_curIndex--;
				return;
			} else {
				m_prevBlocked = 0;

				// Marking the cell TEMPBAR before moving reserves it against other navigators that
				// test for EMPTY.
				m_Router.PFSMap.setValue(cell, PFSType.TEMPBAR);
				m_nextCell = cell;
				
			    if (m_Path.Count > m_curIndex) {
				    cell = m_Path[m_curIndex];
				    m_NextPos = m_Router.PFSMap.getCoord(cell);
				    m_IsMoving = true;
		        } else {
					stopMove();
		        }
			}
	    }

	    if (m_IsMoving) {
	        Vector3 curPos = m_owner.Position;
	        Vector3 targetDir = m_NextPos - curPos;
	        targetDir.y = 0;
			
			Quaternion curRot = m_owner.transform.rotation;
			curRot.SetLookRotation(targetDir);
			// Slerp with t = deltaTime*4 turns a fraction of the remaining angle each frame; at 50
			// fps that is 8% of it.
			m_owner.transform.rotation = Quaternion.Slerp(m_owner.transform.rotation, curRot, Time.deltaTime * 4.0f);
			
	        float fDist2Target = targetDir.magnitude;
	        float fMoveDist = m_owner.getSpeed() * Time.deltaTime;
	        // Arrival is declared once one frame's step would reach or pass the target. On that
	        // frame the controller is not moved, and the next tick advances to the next cell.
	        m_IsMoving = fMoveDist < fDist2Target;
						
			if (m_IsMoving) {
		        targetDir.Normalize();
		        Vector3 newMovement = targetDir * m_owner.getSpeed();
	            // Gravity is added to the walking velocity before the deltaTime scaling, so the
	            // owner is pulled down while walking too.
	            m_owner.Controller.Move(Time.deltaTime * (newMovement + Physics.gravity)); 

		        m_owner.m_model.transform.position = m_owner.transform.position;
		       	m_owner.m_model.transform.rotation = m_owner.transform.rotation;
			}
		} else {
		    m_owner.Controller.Move(Time.deltaTime * Physics.gravity);
		}
	}
	    
    private void drawPath() {
	    for (int i = 0; i < m_Path.Count; ++i)
	    {
	        if (m_Path.Count - i > 1)
	        {
	            CellID curPos = m_Path[i];
	            Vector3 newPos = m_Router.GetCoordAtCell(curPos);
	            newPos.y += 0.1f;
	            curPos = m_Path[i + 1];
	            Vector3 dirTo = m_Router.GetCoordAtCell(curPos);
	            dirTo.y += 0.1f;
	            Debug.DrawLine(newPos, dirTo, Color.red);
	        }
	    }
    }
	
    public void startMove(CellID _DstCell) {
        if (m_Path.Count == 0) {
        	// The target is replaced by a nearby EMPTY cell before the search.
        	CellID targetCell = m_Router.GetNearCellAtCell(_DstCell, m_owner.PositionCell); 
		    
            PFSType type = m_Router.PFSMap.getValue(m_owner.PositionCell);
			// The owner's own cell is set EMPTY during GeneratePath and its former type is
			// restored afterwards, so the owner's own mark does not count against it.
			m_Router.PFSMap.setValue(m_owner.PositionCell, PFSType.EMPTY);
			List<CellID> newPath = m_Router.GeneratePath(m_owner.PositionCell, targetCell);
            m_Router.PFSMap.setValue(m_owner.PositionCell, type);
    		
			// A null path, or one holding only the start cell, leaves the navigator idle.
			if (newPath != null && newPath.Count > 1) {
				for (int i = 0; i < newPath.Count; i++) {
					m_Path.Add(newPath[i]);
				}
				m_Path = newPath;
				
    			// Index 1 is the first step. Because m_IsMoving is set here, the first tick heads
    			// for this cell without the EMPTY check and TEMPBAR claim that later cells get.
    			m_curIndex = 1;
	        	m_IsMoving = true;
		    	     
		        CellID cell = m_Path[m_curIndex];
		        m_NextPos = m_Router.PFSMap.getCoord(cell);

				cell = m_Path[m_Path.Count-1];
			}
            
		} else {
			Debug.LogError("Cant move by mobile if previons movement was not finished");
		}
	}

    /// <summary>
    /// True whenever no path is held: before a successful startMove, after a failed one, or after
    /// stopMove.
    /// </summary>
    public bool isPathFinished() {
         return m_Path.Count == 0;
    }
	
	public void stopMove() {
		// Frees the previous cell, the cell under the owner and the claimed next cell. The next
		// cell is set EMPTY without the BAR check used for the other two.
		if (m_Router.PFSMap.getValue(prevCell) != PFSType.BAR) {
            m_Router.PFSMap.setValue(prevCell, PFSType.EMPTY);
		}
		
		curCell = m_owner.PositionCell;
		if (m_Router.PFSMap.getValue(curCell) != PFSType.BAR) {
	        m_Router.PFSMap.setValue(curCell, PFSType.EMPTY);
		}
		
        m_Router.PFSMap.setValue(m_nextCell, PFSType.EMPTY);

        m_Path.Clear();
		m_curIndex = -1;
        m_IsMoving = false;
	}
	
	private void InnerRotate(Vector3 _CurView) {
	}
	
    private void InnerMove(Vector3 _CurPoint, Vector3 _CurView)
	{
	}
	
	private void UpdateMovement() {
    }	
}
