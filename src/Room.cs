/*
 * Maps a room's grid cell (Rows, Columns) to world coordinates, with each cell 10 units wide and
 * 14 tall, and checks its Ceiling, Wall and Floor values for a stair code. CreateGameObject fills
 * Position from the cell. The left and right world points read Position, so they stay near the
 * origin until CreateGameObject runs or Position is set. The corner and center points compute x
 * and y from Rows and Columns directly and take only z from Position.
 */
using UnityEngine;

public class Room
{
    #region Public Property

    public int Rows { get; set; }
    public int Columns { get; set; }
    public int Ceiling { get; set; }
    public int Wall { get; set; }
    public int Floor { get; set; }

    public Vector3 RoomLeftWorldPoint
    {
        get
        {
            float x = Position.x;
            float y = Position.y + 3.8f;
            float z = Position.z;
            return new Vector3(x, y, z);
        }
    }

    public Vector3 RoomRightWorldPoint
    {
        get
        {
            float x = Position.x + 10;
            float y = Position.y + 3.8f;
            float z = Position.z;
            return new Vector3(x, y, z);
        }
    }

    #region Module Point.

    /// <summary>
    /// Corners sit 0.5 inside the cell edges: for Columns 2 and Rows 1, PointLT is (20.5, 27.5) and
    /// PointRB is (29.5, 14.5).
    /// </summary>
    public Vector3 PointLT
    {
        get
        {
            float x = (Columns * 10) + 0.5f;
            float y = (Rows + 1) * 14 - 0.5f;
            float z = Position.z;
            return new Vector3(x, y, z);

        }
    }

    public Vector3 PointRT
    {
        get
        {
            float x = (Columns + 1) * 10 - 0.5f;
            float y = (Rows + 1) * 14 - 0.5f;
            float z = Position.z;
            return new Vector3(x, y, z);
        }
    }

    public Vector3 PointLB
    {
        get
        {
            float x = (Columns * 10) + 0.5f;
            float y = (Rows * 14) + 0.5f;
            float z = Position.z;
            return new Vector3(x, y, z);
        }
    }

    public Vector3 PointRB
    {
        get
        {
            float x = (Columns + 1) * 10 - 0.5f;
            float y = (Rows * 14) + 0.5f;
            float z = Position.z;
            return new Vector3(x, y, z);
        }
    }

    public Vector3 PointCenter
    {
        get
        {
            float x = (Columns + 0.5f) * 10;
            float y = (Rows + 0.5f) * 14;
            float z = Position.z;

            return new Vector3(x, y, z);
        }
    }

    #endregion

    /// <summary>
    /// Room 오브젝트의 월드포지션입니다
    /// </summary>
    private Vector3 mPosition;

    public Vector3 Position
    {
        get { return mPosition; }
        set { mPosition = value; }
    }

    #endregion

    #region Implementation

    public void CreateGameObject()
    {
        // Uses the same scale as the module points, so Columns 2 and Rows 1 give (20, 14, 0).
        Position = new Vector3(Columns * 10, Rows * 14, 0);
    }

    public bool IsStair()
    {
        // Each value is compared by its remainder modulo 256, so any slot whose value leaves 121
        // counts.
        return Ceiling % 256 == 121 || Wall % 256 == 121 || Floor % 256 == 121;
    }

    public bool IsOtherStair(Facility facility)
    {
        // A room holding the facility's own id in any slot is never treated as another stair, even
        // if it is one.
        if (Ceiling == facility.FacilityId || Wall == facility.FacilityId || Floor == facility.FacilityId)
        {
            return false;
        }

        return IsStair();
    }

    #endregion
}
