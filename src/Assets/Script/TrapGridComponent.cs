/*
 * Manages a rectangular placement grid for traps on one surface: at Awake it builds a TrapGrid and
 * marks cells solid from fixed obstacles and from placed traps. While the player drags a trap,
 * PlanTrapHit snaps it to the cell corner nearest the hit point and reports whether its footprint
 * fits. SetTrapHit then repeats the checks and either places the trap at once in stand-alone mode
 * or asks the server through an RPC. OnSetATrap spawns the trap, records it in m_TrapList and
 * re-rasterizes, so later checks see its cells as blocked. Static registries let previews be
 * toggled on every grid and let an RPC name a grid by its numeric id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TrapGridComponent : MonoBehaviour
{
    /// <summary>
    /// Maps the id handed out in Awake to its grid; SetTrapHit and AutoSetTrap send that id in the
    /// RPC so the receiver can tell which grid a placement belongs to.
    /// </summary>
    public static Dictionary<int, TrapGridComponent> TrapGridList = new Dictionary<int, TrapGridComponent>();
    /// <summary>
    /// Live grids that ShowCanPlanGrid iterates; Awake adds each grid once and OnDestroy removes
    /// it.
    /// </summary>
    public static List<TrapGridComponent> m_TrapGridList = new List<TrapGridComponent>();
    public int m_numberOfRows = 10;
    public int m_numberOfColumns = 10;
    public float m_cellSize = 1.0f;

    public TrapType m_TrapType = TrapType.TT_Ground;

    public Transform m_Origin;
    public Vector3 m_OriginPos;
    private TrapGrid m_TrapGrid;
    public TrapGrid TrapGrid { get { return m_TrapGrid; } }

    public TrapObstacleComponent[] m_TrapObstacles;
    public EffectController[] m_GridEffects;
    public  GameObject[] m_GridObjEffects;

    public Color m_BaseColor = Color.white;
    public bool m_debugShow = true;
    public Color m_debugColor = Color.white;
    private Color m_CurColor = Color.white;
    public float m_ShowEffectRate = 1.0f;

    /// <summary>
    /// Per-group trap lists with their own grids; OnDestroyATrap and DestroyGroup read and remove
    /// entries, and no method shown here adds one.
    /// </summary>
    private Dictionary<int, TrapGroup> m_TrapGroups = new Dictionary<int, TrapGroup>();
    /// <summary>
    /// Placed traps keyed by their object id; Rasterize walks it to block cells, so an entry must
    /// stay here for as long as its trap should occupy the grid.
    /// </summary>
    public Dictionary<int, TrapInfo> m_TrapList = new Dictionary<int, TrapInfo>();

    public enum GridPart
    {
        GP_LeftTop = 0,
        GP_RightTop = 1,
        GP_LeftBottom = 2,
        GP_RightBottom = 3,
    }
    private int gridid;
    /// <summary>
    /// Shared counter for all instances, so each grid gets a distinct id in the order the grids
    /// wake, starting at 1.
    /// </summary>
    private static int cur_gridid = 1;

    /// <summary>
    /// Next object id for traps placed in stand-alone mode; each placement post-increments it, so
    /// the first trap gets 1025, the next 1026, and so on.
    /// </summary>
    private static int msTrapId = 1025;

    /// <summary>
    /// Last quadrant, cell, rotation and trap seen by PlanTrapHit; together they let repeated calls
    /// with the same inputs return early without recomputing.
    /// </summary>
    private GridPart m_CurGridPart = GridPart.GP_LeftBottom;
    private bool m_IsShowCanPlanEffect;

    /// <summary>
    /// Ping-pong timer for the highlight pulse; Update moves it between 0 and m_ShowEffectRate, and
    /// m_Rounded tells whether it is currently counting down.
    /// </summary>
    private float m_CurLerpTick = 0.0f;
    private bool m_Rounded = false;
    private TrapAttributeComponent m_CurTrap;
    private int m_CurIdx;
    private int m_CurRotate;

    void Awake()
    {
        // Registers under the current counter value before incrementing it, so gridid equals this
        // grid's key in TrapGridList.
        TrapGridList[cur_gridid] = this;
        gridid = cur_gridid;
        ++cur_gridid;
        if (!m_Origin)
        {
            // Without an assigned origin, a new GameObject is created; its local position is then
            // zero relative to its own parent, so the grid starts at that point.
            GameObject obj = new GameObject("TrapGridOrigin");
            m_Origin = obj.transform;
        }
        m_OriginPos = m_Origin.localPosition;
        m_TrapGrid = new global::TrapGrid();
        // The grid must exist before Rasterize, which clears every cell and then blocks the cells
        // covered by m_TrapObstacles and by anything already in m_TrapList.
        TrapGrid.Awake(this, m_OriginPos, m_numberOfRows, m_numberOfColumns, m_cellSize, m_debugShow);
        Rasterize(m_TrapList, m_TrapGrid);

		if( !m_TrapGridList.Contains( this ) )
		{
			m_TrapGridList.Add( this );
		}
    }

    void OnDestroy()
    {
		if( m_TrapGridList.Contains( this ) )
		{
			m_TrapGridList.Remove( this );
		}
    }

	public static void ShowCanPlanGrid( TrapAttributeComponent trap )
	{
		// A null trap hides the effect on every grid; otherwise only grids whose m_TrapType equals
		// the trap's type show it and the others hide it.
		foreach (var grid in m_TrapGridList)
		{
			if (trap != null)
			{
				if( trap.m_TrapType == grid.m_TrapType )
				{
					grid.ShowCanPlanEffect();
				}
				else
				{
					grid.HideCanPlanEffect();
				}
			}
			else
			{
				grid.HideCanPlanEffect();
			}
		}
	}
    public void ShowCanPlanEffect()
    {
        // Resetting the tick and direction restarts the pulse from m_BaseColor each time the
        // effect is shown or hidden.
        m_CurLerpTick = 0.0f;
        m_Rounded = false;
        m_IsShowCanPlanEffect = true;
        if (m_GridEffects != null)
        {
            foreach (EffectController effect in m_GridEffects)
            {
                if (effect)
                {
                    effect.ShowEffect();
                }
            }
        }
        if (m_GridObjEffects != null)
        {
            foreach (GameObject effect in m_GridObjEffects)
            {
                effect.SetActive(true);
            }
        }
    }

    public void HideCanPlanEffect()
    {
        m_CurLerpTick = 0.0f;
        m_Rounded = false;
        m_IsShowCanPlanEffect = false;
        if (m_GridEffects != null)
        {
            foreach (EffectController effect in m_GridEffects)
            {
                if (effect)
                {
                    effect.HideEffect();
                }
            }
        }
        if (m_GridObjEffects != null)
        {
            foreach (GameObject effect in m_GridObjEffects)
            {
                effect.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Runs each frame. While the effect is on, the tick climbs to m_ShowEffectRate, flips
    /// direction, falls to 0 and flips again, and the material color follows. Example with rate 1:
    /// after 0.25 s the color is a quarter of the way from m_BaseColor to m_debugColor. Color.Lerp
    /// clamps its factor to 0..1, so with a rate above 1 the color holds at m_debugColor while the
    /// tick is above 1.
    /// </summary>
    public void Update()
    {
        if (m_IsShowCanPlanEffect)
        {
            if (m_Rounded)
            {
                m_CurLerpTick -= Time.deltaTime;
                if (m_CurLerpTick <= 0.0f)
                {
                    m_CurLerpTick = 0.0f;
                    m_Rounded = !m_Rounded;
                }
            }
            else
            {
                m_CurLerpTick += Time.deltaTime;
                if (m_CurLerpTick >= m_ShowEffectRate)
                {
                    m_CurLerpTick = m_ShowEffectRate;
                    m_Rounded = !m_Rounded;
                }
            }
            m_CurColor = Color.Lerp(m_BaseColor, m_debugColor, m_CurLerpTick);

            Material[] materials = this.GetComponent<MeshRenderer>().materials;
            foreach (var material in materials)
            {
                material.color = m_CurColor;
            }
        }
        else
        {
            // Once the effect is off, the base color is written back a single time; later frames
            // skip the material update because the colors already match.
            if (m_CurColor != m_BaseColor)
            {
                m_CurColor = m_BaseColor;
                Material[] materials = this.GetComponent<MeshRenderer>().materials;
                foreach (var material in materials)
                {
                    material.color = m_CurColor;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds solidity from scratch: every cell is cleared, then each non-null fixed obstacle and
    /// each trap whose role attribute carries a TrapObstacleComponent blocks the cells it reports.
    /// Indices outside the grid are skipped. Because the whole grid is recomputed, removing a trap
    /// from the dictionary and calling this again frees its cells.
    /// </summary>
    public void Rasterize(Dictionary<int, TrapInfo> traps, TrapGrid trapGrid)
    {
        // Reset grid to empty.
        for (int i = 0; i < trapGrid.NumberOfCells; ++i)
        {
            trapGrid.SetSolidity(i, false);
        }


        foreach (var trapObstacle in m_TrapObstacles)
        {
            if (trapObstacle != null)
            {
                int count = 0;
                int[] array = trapObstacle.GetObstructedCells(trapGrid, out count);
                // Block cells according to trapObstacle.
                for (int i = 0; i < count; ++i)
                {
                    int index = array[i];
                    if (trapGrid.IsInBounds(index))
                    {
                        trapGrid.SetSolidity(index, true);
                    }
                }
            }
         }

        // Block cells according to traps and towers.
        foreach (TrapInfo trap in traps.Values)
        {
            if (trap.m_RoleAttribute)
            {
                TrapObstacleComponent trapObstacle = trap.m_RoleAttribute.GetComponent<TrapObstacleComponent>();
				if( trapObstacle )
				{
					int count = 0;
					int[] array = trapObstacle.GetObstructedCells(trapGrid, out count);
					// Block cells according to trapObstacle.
					for (int i = 0; i < count; ++i)
					{
						int index = array[i];
						if (trapGrid.IsInBounds(index))
						{
							trapGrid.SetSolidity(index, true);
						}
					}
				}
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = m_debugColor;
        // Re-reads the origin each draw so editor moves of m_Origin show up in the gizmo; grid
        // cell positions are local to transform.parent, hence the TransformPoint calls.
        m_OriginPos = m_Origin.localPosition;
        if (m_debugShow)
        {
            global::TrapGrid.DebugDraw(transform.parent, m_OriginPos, m_numberOfRows,
                m_numberOfColumns, m_cellSize, Gizmos.color);
            if (m_TrapGrid != null)
            {

                for (int i = 0; i < m_TrapGrid.NumberOfCells; ++i)
                {
                    if (m_TrapGrid.IsBlocked(i))
                    {
                        Vector3 pos = m_TrapGrid.GetCellCenter(i);
                        Gizmos.DrawSphere(transform.parent.TransformPoint(pos), 1.0f);
                    }
                }
            }
        }
        Gizmos.DrawSphere(this.transform.parent.TransformPoint(m_OriginPos), 0.5f);
    }
    /// <summary>
    /// Returns the quadrant of the cell that a point lies in, comparing x and z with the cell
    /// center. Example: center (2.5, 0, 3.5) and point (2.9, 0, 3.1) give RightBottom. A point
    /// exactly on either center line matches none of the strict tests and falls back to GP_LeftTop.
    /// </summary>
    private GridPart GetGridPart(Vector3 center, Vector3 point)
    {
        if (point.x < center.x && point.z > center.z)
        {
            return GridPart.GP_LeftTop;
        }
        else if (point.x > center.x && point.z > center.z)
        {
            return GridPart.GP_RightTop;
        }
        else if (point.x < center.x && point.z < center.z)
        {
            return GridPart.GP_LeftBottom;
        }
        else if (point.x > center.x && point.z < center.z)
        {
            return GridPart.GP_RightBottom;
        }
        return GridPart.GP_LeftTop;
    }

    /// <summary>
    /// Tries the other orientation. (rotate + 1) % 2 maps 0 to 1 and 1 to 0, and also 2 to 1 and 3
    /// to 0. The result is stored in m_CurRotate and applied to the obstacle before its bound
    /// points are tested, so the obstacle is left in the tried orientation even when this returns
    /// false.
    /// </summary>
    private bool CheckAnotherRotate(TrapObstacleComponent trapObstacle,int rotate)
    {
        rotate = (rotate + 1) % 2;
        m_CurRotate = rotate;
        trapObstacle.SetTrapGridComponent(this, rotate);
        Vector3[] objectBounds = trapObstacle.GetObstructedBoundsPoint();
        foreach (Vector3 v in objectBounds)
        {
            if (!m_TrapGrid.IsInBounds(v))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Preview check run while a trap follows the cursor; it moves the trap and shows its state,
    /// and returns the placement state without placing anything. The hit point is converted into
    /// the parent's local space because the grid's cells are expressed there.
    /// </summary>
    public TrapState PlanTrapHit(bool cannotPay, TrapAttributeComponent trap, RaycastHit hit, int rotate)
    {
        Vector3 click = hit.point;
        click = transform.parent.InverseTransformPoint(click);
        if (!trap)
        {
            return TrapState.TS_Null;
        }
        // On a payment failure or a wrong surface type, the trap is simply put at the raw hit
        // point with the parent's rotation, plus 90 degrees per rotate step when the rotation
        // differs from the cached one and is not zero.
        if (cannotPay)
        {
            trap.ShowTrapState(TrapState.TS_CannotPlan_Pay);
            trap.transform.position = hit.point;
            trap.transform.rotation = transform.parent.transform.rotation;
            if (m_CurRotate != rotate && rotate != 0)
                trap.transform.Rotate(Vector3.up * ( 90 * rotate));

            return TrapState.TS_CannotPlan_Pay;
        }
        if (trap.m_TrapType != this.m_TrapType)
        {
            trap.ShowTrapState(TrapState.TS_CannotPlan_Grid);
            trap.transform.position = hit.point;
            trap.transform.rotation = transform.parent.transform.rotation;
            if (m_CurRotate != rotate && rotate != 0)
                trap.transform.Rotate(Vector3.up * ( 90 * rotate));

            return TrapState.TS_CannotPlan_Grid;
        }
        int idx = m_TrapGrid.GetCellIndex(click);
        int[] pointArray = new int[4];
        Vector3 center = m_TrapGrid.GetCellCenter(idx);
        GridPart curPoint = GetGridPart(center, click);
        // Early return for an unchanged cell, quadrant, rotation and trap. m_CurTrap is set only
        // at the successful end and is cleared just below, so a failed check is recomputed on the
        // next call rather than cached.
        if (m_CurTrap == trap && idx == m_CurIdx && curPoint == m_CurGridPart && m_CurRotate == rotate)
        {
            return TrapState.TS_CanPlan;
        }
        m_CurTrap = null;
        m_CurIdx = idx;
        m_CurGridPart = curPoint;
        m_CurRotate = rotate;
        // Picks the cell corner that touches the clicked quadrant: one CellSize is added along x
        // for right quadrants and along z for top quadrants. Example with CellSize 1 and cell
        // position (3, 0, 4): RightTop gives (4, 0, 5) and LeftBottom keeps (3, 0, 4).
        Vector3 hitPos = m_TrapGrid.GetCellPosition(idx);
        Vector3 hitStart = hitPos;
        switch (curPoint)
        {
            case GridPart.GP_LeftTop:
                hitStart = new Vector3(hitPos.x, hitPos.y, hitPos.z + m_TrapGrid.CellSize);
                pointArray[0] = idx;
                pointArray[1] = idx - 1;
                pointArray[2] = idx - 1 + m_TrapGrid.ColumnCount;
                pointArray[3] = idx + m_TrapGrid.ColumnCount;
                break;
            case GridPart.GP_RightTop:
                hitStart = new Vector3(hitPos.x + m_TrapGrid.CellSize, hitPos.y, hitPos.z + m_TrapGrid.CellSize);
                pointArray[0] = idx;
                pointArray[1] = idx + 1;
                pointArray[2] = idx + 1 + m_TrapGrid.ColumnCount;
                pointArray[3] = idx + m_TrapGrid.ColumnCount;
                break;
            case GridPart.GP_LeftBottom:
                hitStart = hitPos;
                pointArray[0] = idx;
                pointArray[1] = idx - 1;
                pointArray[2] = idx - 1 - m_TrapGrid.ColumnCount;
                pointArray[3] = idx - m_TrapGrid.ColumnCount;
                break;
            case GridPart.GP_RightBottom:
                hitStart = new Vector3(hitPos.x + m_TrapGrid.CellSize, hitPos.y, hitPos.z);
                pointArray[0] = idx;
                pointArray[1] = idx + 1;
                pointArray[2] = idx + 1 - m_TrapGrid.ColumnCount;
                pointArray[3] = idx - m_TrapGrid.ColumnCount;
                break;
        }
        // The corner is moved to world space and then dropped onto this grid's collider surface,
        // so the trap sits on the geometry instead of on the flat grid plane.
        hitStart = transform.parent.TransformPoint(hitStart);
        hitStart = GetPositionInObj(hitStart);
        trap.transform.position = hitStart;

        TrapObstacleComponent trapObstacle = trap.GetComponent<TrapObstacleComponent>();
        if (trapObstacle)
        {
            // The obstacle must be told its grid and rotation first, because its bound points and
            // obstructed cells are read from that setup.
            trapObstacle.SetTrapGridComponent(this, rotate);
            Vector3[] objectBounds = trapObstacle.GetObstructedBoundsPoint();
            foreach (Vector3 v in objectBounds)
            {
                if (!m_TrapGrid.IsInBounds(v))
                {
                    // If any bound point leaves the grid, the other orientation is tried once; the
                    // trap is rejected only if that orientation also fails.
                    if (!CheckAnotherRotate(trapObstacle, rotate))
                    {
                        trap.ShowTrapState(TrapState.TS_CannotPlan_Grid);
                        return TrapState.TS_CannotPlan_Grid;
                    }
                }
            }

            // Every covered cell must be inside the grid and not already solid from an obstacle or
            // an earlier trap.
            int count = 0;
            int[] array = trapObstacle.GetObstructedCells(m_TrapGrid, out count);
            // Block cells according to TowerObstacle.
            for (int i = 0; i < count; ++i)
            {
                int index = array[i];
                if (!m_TrapGrid.IsInBounds(index) || m_TrapGrid.IsBlocked(index))
                {
                    trap.ShowTrapState(TrapState.TS_CannotPlan_Grid);
                    return TrapState.TS_CannotPlan_Grid;
                }
            }
        }

        m_CurTrap = trap;
        trap.ShowTrapState(TrapState.TS_CanPlan);
        return TrapState.TS_CanPlan;
    }
    /// <summary>
    /// Localized name of the trap's surface type, shown as a hint when a trap is dropped on the
    /// wrong grid; types not listed give an empty string.
    /// </summary>
    string GetTrapTypeString(TrapType type)
    {
        switch (type)
        {
            case TrapType.TT_Ceiling:
                return LanguageDef.Instance().TrapType_Celling;
            case TrapType.TT_Ground:
                return LanguageDef.Instance().TrapType_Ground;
            case TrapType.TT_Wall:
                return LanguageDef.Instance().TrapType_Wall;
            default:
                return String.Empty;
        }
    }
    /// <summary>
    /// Commits a placement. It returns 2 for no trap, 3 for a wrong surface type or a footprint
    /// that leaves the grid or hits a blocked cell, and 0 once the trap is placed or the request is
    /// sent. It does not call SetTrapGridComponent, so the obstacle's bound points and cells come
    /// from whatever setup a previous call, such as PlanTrapHit, left on it.
    /// </summary>
    public int SetTrapHit(RoleAttributeBase role,TrapAttributeComponent trap, RaycastHit hit, int rotate)
    {
        if (null == trap)
        {
            Debug.LogWarning("There was no TrapAttributeComponent there,Please choice a Trap.");
            return 2;
        }
        Vector3 click = hit.point;
        click = transform.parent.InverseTransformPoint(click);

        if (trap.m_TrapType != this.m_TrapType)
        {
            if (warGUIcentre.Instance)
            {
                warGUIcentre.Instance.WarGUIUserHint(GetTrapTypeString(trap.m_TrapType));
            }
            else
            {
                Debug.LogWarning("There was no warGUIcentre.Instance!");
            }
            return 3;
        }
        int idx = m_TrapGrid.GetCellIndex(click);
        int[] pointArray = new int[4];
        Vector3 center = m_TrapGrid.GetCellCenter(idx);
        GridPart curPoint = GetGridPart(center, click);
        switch (curPoint)
        {
            case GridPart.GP_LeftTop:
                pointArray[0] = idx;
                pointArray[1] = idx - 1;
                pointArray[2] = idx - 1 + m_TrapGrid.ColumnCount;
                pointArray[3] = idx + m_TrapGrid.ColumnCount;
                break;
            case GridPart.GP_RightTop:
                pointArray[0] = idx;
                pointArray[1] = idx + 1;
                pointArray[2] = idx + 1 + m_TrapGrid.ColumnCount;
                pointArray[3] = idx + m_TrapGrid.ColumnCount;
                break;
            case GridPart.GP_LeftBottom:
                pointArray[0] = idx;
                pointArray[1] = idx - 1;
                pointArray[2] = idx - 1 - m_TrapGrid.ColumnCount;
                pointArray[3] = idx - m_TrapGrid.ColumnCount;
                break;
            case GridPart.GP_RightBottom:
                pointArray[0] = idx;
                pointArray[1] = idx + 1;
                pointArray[2] = idx + 1 - m_TrapGrid.ColumnCount;
                pointArray[3] = idx - m_TrapGrid.ColumnCount;
                break;
        }
        TrapObstacleComponent trapObstacle = trap.GetComponent<TrapObstacleComponent>();
        if (trapObstacle)
        {
            Vector3[] objectBounds = trapObstacle.GetObstructedBoundsPoint();
            foreach (Vector3 v in objectBounds)
            {
                if (!m_TrapGrid.IsInBounds(v))
                {
                    if (warGUIcentre.Instance)
                    {
                        warGUIcentre.Instance.WarGUIUserHint(GUIhintType.Trap_notLicence);
                    }
                    else
                    {
                        Debug.LogWarning("There was no warGUIcentre.Instance!");
                    }
                    return 3;
                }
            }

            int count = 0;
            int[] array = trapObstacle.GetObstructedCells(m_TrapGrid, out count);
            // Block cells according to TowerObstacle.
            for (int i = 0; i < count; ++i)
            {
                int index = array[i];
                if (!m_TrapGrid.IsInBounds(index) || m_TrapGrid.IsBlocked(index))
                {
                    if (warGUIcentre.Instance)
                    {
                        warGUIcentre.Instance.WarGUIUserHint(GUIhintType.Trap_notLicence);
                    }
                    else
                    {
                        Debug.LogWarning("There was no warGUIcentre.Instance!");
                    }
                    return 3;
                }
            }
        }

        // Stand-alone play places the trap directly with fresh role and object ids. Otherwise the
        // server is asked through RPC_SetATrap with this grid's id; that call sends m_CurRotate,
        // which PlanTrapHit or CheckAnotherRotate last stored, while the stand-alone path uses the
        // rotate argument.
        if (ConfigSingle.stand_alone)
        {
            OnSetATrap(role.m_Player.objid, (int)trap.m_TrapID, idx, (int)curPoint, rotate, RoleInfo.AllocateRoleID(),msTrapId++);
        }
        else
        {
            ObjectExtend.RPC(this, "RPC_SetATrap", RPCMode.Server, new object[] { gridid, (int)trap.m_TrapID, idx, (int)curPoint, m_CurRotate });
        }
        return 0;
    }

    /// <summary>
    /// Tests the 2x2 block of cells around the chosen corner: idx, its neighbour at plus or minus
    /// 1, and the cells one row up or down at plus or minus ColumnCount. Example with ColumnCount
    /// 10, idx 23 and RightTop: cells 23, 24, 34 and 33. It returns false if any of them is out of
    /// bounds or blocked.
    /// </summary>
    public bool CheckPlanTrap(TrapAttributeComponent trap, int idx, int _gPart)
    {
        int[] pointArray = new int[4];
        Vector3 center = m_TrapGrid.GetCellCenter(idx);
        GridPart curPoint = (GridPart)_gPart;
        switch (curPoint)
        {
            case GridPart.GP_LeftTop:
                pointArray[0] = idx;
                pointArray[1] = idx - 1;
                pointArray[2] = idx - 1 + m_TrapGrid.ColumnCount;
                pointArray[3] = idx + m_TrapGrid.ColumnCount;
                break;
            case GridPart.GP_RightTop:
                pointArray[0] = idx;
                pointArray[1] = idx + 1;
                pointArray[2] = idx + 1 + m_TrapGrid.ColumnCount;
                pointArray[3] = idx + m_TrapGrid.ColumnCount;
                break;
            case GridPart.GP_LeftBottom:
                pointArray[0] = idx;
                pointArray[1] = idx - 1;
                pointArray[2] = idx - 1 - m_TrapGrid.ColumnCount;
                pointArray[3] = idx - m_TrapGrid.ColumnCount;
                break;
            case GridPart.GP_RightBottom:
                pointArray[0] = idx;
                pointArray[1] = idx + 1;
                pointArray[2] = idx + 1 - m_TrapGrid.ColumnCount;
                pointArray[3] = idx - m_TrapGrid.ColumnCount;
                break;
        }
        foreach (int i in pointArray)
        {
            if (!m_TrapGrid.IsInBounds(i) || m_TrapGrid.IsBlocked(i))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Spawns and registers a trap owned by the given player; it returns silently if the player is
    /// unknown.
    /// </summary>
    public void OnSetATrap(int player, int trapType, int idx, int gPart, int rotate, int trapRoleID, int trapObjID)
    {
        PlayerInfo playerInfo = SpawnPlayerInGroup.Instance.GetPlayerInfo(player);
        if (playerInfo == null)
        {
            return;
        }

        TrapInfo trapInfo = new TrapInfo();
        trapInfo.m_GroupID = playerInfo.m_GroupID;
        trapInfo.objid = trapObjID;

        TrapAttributeComponent trapAttribute = TrapSkillControl.GetTrapObjPrefab((StaticData.RoleTraps)trapType);

        TrapAttributeComponent trap = UnityEngine.Object.Instantiate(trapAttribute) as TrapAttributeComponent;
        trap.Grid = this.name;
        trap.GridIdx = idx;
        trap.GridPart = gPart;
        trap.GridRotate = rotate;
        // Each spawned trap takes the next value of the shared OneKeyTrapData.index counter.
        trap.Index = OneKeyTrapData.index; 
        ++OneKeyTrapData.index;
        CharacterAnimation trapAnimation = trap.GetComponent<CharacterAnimation>();
        trapInfo.m_RoleAttribute = trap;
        trapInfo.m_TrapOwner = playerInfo.m_RoleAttribute;
        trapInfo.m_TrapGrid = this;
        trapInfo.m_Camp = playerInfo.m_Camp;
        trapInfo.m_PlayerRoleID = player;
        trapInfo.m_Lv = playerInfo.GetOwnerTrapLv((int)trapAttribute.m_TrapID);
        trap.InitTrapAttribute(trapInfo.m_Lv);
        trap.SetNetWorkPlayer(trapInfo);
        trap.ShowTrapState(TrapState.TS_Planed);
        // Registers the instance under trapObjID, the same key used for m_TrapList below, so the
        // object and its TrapInfo can both be found by that id.
        ObjectExtend.RegObject(trap.gameObject, trapObjID);

        RoleInfo.Add2RoleList(trapInfo);
        // Positioning runs before Rasterize because SetTrapPosition gives the obstacle its grid
        // and rotation, and Rasterize reads the obstacle's cells from that setup.
        SetTrapPosition(trap, idx, gPart, rotate);
        playerInfo.m_RoleAttribute.m_TrapControl.OnSetATrap(trap);
        playerInfo.AddSetTrapsCount((int)trapAttribute.m_TrapID);
        trapAnimation.AnimationPlayQueued(Enum.GetName(typeof(Actions), Actions.ready));
        // Dictionary.Add throws if the object id is already present, so each placement needs a
        // distinct trapObjID. Adding the entry before Rasterize lets the new trap's cells become
        // solid.
        m_TrapList.Add(trapInfo.objid, trapInfo);
        Rasterize(m_TrapList, m_TrapGrid);
        RasterizePath(trap);
    }

    /// <summary>
    /// Keys on the trap's own objid, the same id OnSetATrap used for m_TrapList. Each list is
    /// re-rasterized only when an entry was actually removed, which frees the trap's cells.
    /// </summary>
    public void OnDestroyATrap(TrapAttributeComponent trap)
    {
        if (m_TrapList.ContainsKey(trap.m_Player.objid))
        {
            m_TrapList.Remove(trap.m_Player.objid);
            Rasterize(m_TrapList, m_TrapGrid);
        }
        if (m_TrapGroups.ContainsKey(trap.m_Player.m_GroupID))
        {
            if (m_TrapGroups[trap.m_Player.m_GroupID] != null
                && m_TrapGroups[trap.m_Player.m_GroupID].m_TrapList.ContainsKey(trap.m_Player.objid))
            {
                m_TrapGroups[trap.m_Player.m_GroupID].m_TrapList.Remove(trap.m_Player.objid);
                Rasterize(m_TrapGroups[trap.m_Player.m_GroupID].m_TrapList,
                    m_TrapGroups[trap.m_Player.m_GroupID].TrapGrid);
            }
        }
    }

    [RPC]
    void RPC_SyncTrapsCounts(int player, int trapPrefabID)
    {
        PlayerInfo findPlayer = SpawnPlayerInGroup.Instance.GetPlayerInfo(player);
        int index = findPlayer.IsRoomer ? 0 : 1;
    }

    /// <summary>
    /// Only traps flagged as blocking paths are passed on. The footprint goes to the
    /// ObstacleGridComponent on the terrain of this object's PathManagerComponent, and nothing
    /// happens if any of these parts is missing.
    /// </summary>
    private void RasterizePath(TrapAttributeComponent trap)
    {
        if (trap.m_IsObstructedPath)
        {
            Debug.Log("Come to ObstructedPath 1!");
            PathManagerComponent pathManager = this.GetComponent<PathManagerComponent>();
            TrapObstacleComponent trapObstacle = trap.GetComponent<TrapObstacleComponent>();
            if (pathManager != null && trapObstacle != null)
            {
                Debug.Log("Come to ObstructedPath 2!");
                ObstacleGridComponent obstacleGridFinder = pathManager.m_pathTerrainComponent.GetComponent<ObstacleGridComponent>();
                if (obstacleGridFinder != null)
                {
                    Debug.Log("Come to ObstructedPath 3!");
                    obstacleGridFinder.AddFootprintComponent(trapObstacle);
                }
            }
        }
    }

    /// <summary>
    /// Casts down from 200 units above along the grid's up axis for 400 units against the two scene
    /// layers, and takes the first hit whose collider carries this very component. RaycastAll does
    /// not sort hits by distance. With no such hit, the input position is returned unchanged.
    /// </summary>
    Vector3 GetPositionInObj(Vector3 pos)
    {
        RaycastHit[] hit = Physics.RaycastAll(pos + transform.up * 200, -transform.up, 400, (1 << LayerMask.NameToLayer("Sceneobject")) + (1 << LayerMask.NameToLayer("SceneobjectTerrain")));
        foreach (RaycastHit h in hit)
        {
            TrapGridComponent trapGrid = h.collider.gameObject.GetComponent<TrapGridComponent>();
            if (trapGrid == this)
            {
                return h.point;
            }
        }
        return pos;
    }
    //放置陷阱
    void SetTrapPosition(TrapAttributeComponent trap, int idx, int gPart, int rotate)
    {
        // Uses the same corner rule as PlanTrapHit, so a placed trap lands where its preview stood
        // for the same cell and quadrant.
        Vector3 hitPos = m_TrapGrid.GetCellPosition(idx);
        Vector3 hitStart = hitPos;
        switch ((GridPart)gPart)
        {
            case GridPart.GP_LeftTop:
                hitStart = new Vector3(hitPos.x, hitPos.y, hitPos.z + m_TrapGrid.CellSize);
                break;
            case GridPart.GP_RightTop:
                hitStart = new Vector3(hitPos.x + m_TrapGrid.CellSize, hitPos.y, hitPos.z + m_TrapGrid.CellSize);
                break;
            case GridPart.GP_LeftBottom:
                hitStart = hitPos;
                break;
            case GridPart.GP_RightBottom:
                hitStart = new Vector3(hitPos.x + m_TrapGrid.CellSize, hitPos.y, hitPos.z);
                break;
        }
        hitStart = transform.parent.TransformPoint(hitStart);
        hitStart = GetPositionInObj(hitStart);
        trap.transform.position = hitStart;

        TrapObstacleComponent trapObstacle = trap.GetComponent<TrapObstacleComponent>();
        if (trapObstacle)
        {
            trapObstacle.SetTrapGridComponent(this, rotate);
        }
    }
    public Vector3 GetOriginVector3()
    {
        // Returns the origin's local position as last read in Awake or OnDrawGizmos.
        return m_OriginPos;
    }
    //销毁trapInfo
    public void DestroyGroup(int groupID)
    {
        // Runs only on the server. Each trap of the group is removed from the role list and its
        // GameObject is destroyed before the group entry itself is dropped.
        if (Network.isServer)
        {
            if (m_TrapGroups.ContainsKey(groupID))
            {
                TrapGroup trapGroup = m_TrapGroups[groupID];
                foreach (TrapInfo info in trapGroup.m_TrapList.Values)
                {
                    RoleInfo.DelInRoleList(info);
                    GameObject.Destroy(info.m_RoleAttribute.gameObject);
                }
                m_TrapGroups.Remove(groupID);
            }
        }
    }

    /// <summary>
    /// Places a trap at a known cell, quadrant and rotation without the checks of SetTrapHit, using
    /// the same stand-alone or RPC split; callers must check the spot themselves, for example with
    /// CheckPlanTrap.
    /// </summary>
    public void AutoSetTrap(RoleAttributeBase role, TrapAttributeComponent trap, int idx, int gPart, int rotate)
    {
        if (ConfigSingle.stand_alone)
        {
            OnSetATrap(role.m_Player.objid, (int)trap.m_TrapID, idx, gPart, rotate, RoleInfo.AllocateRoleID(), msTrapId++);
        }
        else
        {
            ObjectExtend.RPC(this, "RPC_SetATrap", RPCMode.Server, new object[] { gridid, (int)trap.m_TrapID, idx, gPart, rotate });
        }
    }

}
