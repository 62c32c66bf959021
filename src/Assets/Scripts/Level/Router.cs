using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Scripts/Router/Router")]
public class Router : MonoBehaviour
{
    // Синглтон
    private static Router instance;
	public static Router getInstance() { return instance; }
    	
	public TextAsset m_PFSTable;
	public string m_FileName2 = "pfs_map2";
	
	// Массив проходимости ячеек
	private PFSMap m_PFSMap;

    public PFSMap PFSMap { get { return m_PFSMap; } }

    void Awake()
    {
        // Инициализация синглтона
        instance = this;

        m_PFSMap = new PFSMap(m_PFSTable);
    }
	
	// Перевести координаты клетки сцены в ячейку поиска пути
	public CellID GetCellAtCoords(Vector3 _Coords) {
		// округление вниз.
		// Расположение честры - слева снизу
		return new CellID(Mathf.FloorToInt(_Coords.x / m_PFSMap.CellWidth), Mathf.FloorToInt(_Coords.z / m_PFSMap.CellHeight));
	}

    // Перевести координаты ячейки поиска пути в координаты клетки сцены
    public Vector3 GetCoordAtCell(CellID _CellID) {
		return new Vector3((_CellID.x + 0.5f) * m_PFSMap.CellWidth, 0, (_CellID.y + 0.5f) * m_PFSMap.CellHeight);
    }

    public Vector3 GetCoordAtCell(int _X, int _Y) {
		return new Vector3((_X + 0.5f) * m_PFSMap.CellWidth, 0, (_Y + 0.5f) * m_PFSMap.CellHeight);
    }
	
    // найти ближайшую свободную ячейку от targetCell до сclosedCell
    public CellID GetNearCellAtCell(CellID targetCell, CellID fromCell) {
		CellID nearCell = targetCell;
		CellID findCell = targetCell;

        int dirX = System.Math.Sign(fromCell.x - targetCell.x);
        int dirY = System.Math.Sign(fromCell.y - targetCell.y);
 
        nearCell = targetCell.NextID(dirX, dirY);
        findCell = nearCell;
        bool exitFlag = false;
        for (int j = 1; m_PFSMap.getValue(findCell) != PFSType.EMPTY && j <= 9; j+=2) {
            for (int i = -1*j; i <= 1*j && exitFlag == false; ++i)
            {
                for (int k = -1*j; k <= 1*j && exitFlag == false; ++k)
                {
            	    if (i == 0 && k == 0) {continue;}
    
					findCell = targetCell.NextID(i, k);
					if (m_PFSMap.getValue(findCell) == PFSType.EMPTY) {
	                    exitFlag = true;
	                    
	                    nearCell = findCell;
	                    return nearCell;
	                }
				}
			}
		}
		        
		return nearCell;
	}

	// ищем путь между _SrcCell - _DstCell
	public List<CellID> GeneratePath(CellID _SrcCell, CellID _DstCell) {
		
		m_CellsData.Clear ();
		m_Front.Clear ();
		
		// set first items - _SrcCell
		UpdateCellData(_SrcCell, 0.0f, CellID.Invalid, _DstCell);
		CellID firstDestCell = CellID.Invalid;
		// while exist undone elements
		while (m_Front.Count != 0) {
			
			// take first element - minimal key
			// get minimal key
			IEnumerator keyEnum = m_Front.Keys.GetEnumerator ();
			keyEnum.MoveNext ();
			float currWeight = (float) keyEnum.Current; 
			
			// get list of cellid
			List<CellID> currList = (List<CellID>)m_Front[currWeight];
			
			// take first element
			CellID currCellID = currList[0];
			currList.Remove(currCellID);
			if (currList.Count == 0) {
				m_Front.Remove(currWeight);
			}
			
			CellData currCellData = (CellData)m_CellsData[currCellID];
			
			for (int i = -1; i <= 1; ++i) {
				for (int j = -1; j <= 1; ++j) {
					
					if (i == 0 && j == 0) {
                        continue;
					}

					// next cell id
					CellID newCellID = new CellID(currCellID.x + i, currCellID.y + j);

					// cur cell is not passable
					if (m_PFSMap.getValue(newCellID.x, newCellID.y) != PFSType.EMPTY) {
                        continue;
					}
					
					if (i != 0 && j != 0) {
						// x
						if (m_PFSMap.getValue(newCellID.x, currCellID.y) != PFSType.EMPTY) {
							continue;
						}
						// y
						if (m_PFSMap.getValue(currCellID.x, newCellID.y) != PFSType.EMPTY) {
							continue;
						}
					}

					float leafcost = currCellData.RouteCost + newCellID.GetDistance(currCellID);
					CellData newCellData = (CellData) m_CellsData[newCellID];
					if ((null == newCellData) || 
					    (newCellData.RouteCost > leafcost)) {
						// update cell, because it need update:
						// 1) it was not visited
						// 2) route in cell is too big
						UpdateCellData(newCellID, leafcost, currCellID, _DstCell);
						if (newCellID.Equals(_DstCell)) {
							firstDestCell = newCellID;
						}
					} 
				}
			}

			// если можем уже ответить - завершаем 
			if (firstDestCell.IsValid()) {
				break;
			}
			
			// если превысили ограничение, завершаем
			if (m_CellsData.Count > MAX_CELLS_PROCESSING) {
				break;
			}
			
		}
		
		// сгенерить массив клеток ответа
		List<CellID> path = null;
		if (firstDestCell.IsValid ()) {
			path = TrackBackwardPath (firstDestCell);
		}
		
		return path;
	}
	
	private static int MAX_CELLS_PROCESSING = 10000;
	
	private List<CellID> TrackBackwardPath(CellID _LastCell)
	{
		List<CellID> path = new List<CellID>();
		CellData curCell = (CellData) m_CellsData[_LastCell];
		CellID curID = _LastCell;
		while (curID.IsValid()) {
			path.Insert (0, curID);
			curCell = (CellData)m_CellsData[curID];
			curID = curCell.PrevCellId;
		}
		
		return path;
	}

	private void UpdateCellData(CellID _CurrCellId, float _RouteCost, CellID _PrevCellId, CellID _DstCell)
	{
		m_CellsData[_CurrCellId] = new CellData(_CurrCellId, _PrevCellId, _RouteCost);		

		// counting distance
		float distanceToDest = (_RouteCost + _CurrCellId.GetDistance(_DstCell));
		
		// обновить запись по ячейке
		List<CellID> cells = (List<CellID>) m_Front[distanceToDest];
		if (null == cells) {
			cells = new List<CellID>();
			m_Front[distanceToDest] = cells;
		}
		cells.Add(_CurrCellId);
	}
	
	// сортированная коллекция неизученных клеток
    private IDictionary m_Front = new System.Collections.SortedList();

    // коллекция ячеек
    private IDictionary m_CellsData = new System.Collections.Hashtable();

	private class CellData {		
		public CellID CellId;
		public CellID PrevCellId;
		public float RouteCost;

		public CellData(CellID _CellId, CellID _PrevCellId, float _RouteCost)
		{
			CellId = _CellId;
			PrevCellId = _PrevCellId;
			RouteCost = _RouteCost;
		}

		public CellData(CellData _Other)
		{
			CellId = _Other.CellId;
			PrevCellId = _Other.PrevCellId;
			RouteCost = _Other.RouteCost;
		}
	}
}
