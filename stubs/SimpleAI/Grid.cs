// Stand-in for SimpleAI's Grid and SolidityGrid: a regular grid of square cells on the XZ plane, with blocked cells.
using UnityEngine;

namespace SimpleAI
{
    public class Grid
    {
        public static readonly Vector3 kXAxis = new Vector3(1f, 0f, 0f);
        public static readonly Vector3 kZAxis = new Vector3(0f, 0f, 1f);

        protected Vector3 m_Origin;
        protected int m_NumberOfRows;
        protected int m_NumberOfColumns;
        protected float m_CellSize;

        public virtual void Awake(Vector3 origin, int numRows, int numCols, float cellSize, bool show)
        {
            m_Origin = origin;
            m_NumberOfRows = numRows;
            m_NumberOfColumns = numCols;
            m_CellSize = cellSize;
        }

        public int NumberOfCells { get { return m_NumberOfRows * m_NumberOfColumns; } }
        public int ColumnCount { get { return m_NumberOfColumns; } }
        public float CellSize { get { return m_CellSize; } }

        public bool IsInBounds(int index)
        {
            return index >= 0 && index < NumberOfCells;
        }

        public bool IsInBounds(Vector3 pos)
        {
            float x = pos.x - m_Origin.x;
            float z = pos.z - m_Origin.z;
            return x >= 0f && z >= 0f && x <= m_NumberOfColumns * m_CellSize && z <= m_NumberOfRows * m_CellSize;
        }

        // The cell under pos; a position off the grid gives the nearest cell on its edge.
        public int GetCellIndex(Vector3 pos)
        {
            int col = Mathf.Clamp(Mathf.FloorToInt((pos.x - m_Origin.x) / m_CellSize), 0, m_NumberOfColumns - 1);
            int row = Mathf.Clamp(Mathf.FloorToInt((pos.z - m_Origin.z) / m_CellSize), 0, m_NumberOfRows - 1);
            return row * m_NumberOfColumns + col;
        }

        // The cell's corner nearest the origin.
        public Vector3 GetCellPosition(int index)
        {
            int row = index / m_NumberOfColumns;
            int col = index % m_NumberOfColumns;
            return m_Origin + kXAxis * (col * m_CellSize) + kZAxis * (row * m_CellSize);
        }

        public Vector3 GetCellCenter(int index)
        {
            return GetCellPosition(index) + (kXAxis + kZAxis) * (m_CellSize * 0.5f);
        }
    }

    public class SolidityGrid : Grid
    {
        private bool[] m_Solid = new bool[0];

        public override void Awake(Vector3 origin, int numRows, int numCols, float cellSize, bool show)
        {
            base.Awake(origin, numRows, numCols, cellSize, show);
            m_Solid = new bool[NumberOfCells];
        }

        public void SetSolidity(int index, bool solid)
        {
            m_Solid[index] = solid;
        }

        public bool IsBlocked(int index)
        {
            return m_Solid[index];
        }
    }
}
