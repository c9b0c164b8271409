using UnityEngine;

/// <summary>
/// Four screen-space corners of a frame or card; only x and y are compared.
/// </summary>
public class Corner
{
    public Vector3 BottomLeft;
    public Vector3 TopLeft;
    public Vector3 TopRight;
    public Vector3 BottomRight;

    /// <summary>
    /// True when all four corners of other lie inside the rectangle spanned by these corners.
    /// </summary>
    public bool ContainsCorner(Corner other)
    {
        return Contains(other.BottomLeft) && Contains(other.TopLeft)
            && Contains(other.TopRight) && Contains(other.BottomRight);
    }

    private bool Contains(Vector3 point)
    {
        float minX = Mathf.Min(Mathf.Min(BottomLeft.x, TopLeft.x), Mathf.Min(TopRight.x, BottomRight.x));
        float maxX = Mathf.Max(Mathf.Max(BottomLeft.x, TopLeft.x), Mathf.Max(TopRight.x, BottomRight.x));
        float minY = Mathf.Min(Mathf.Min(BottomLeft.y, TopLeft.y), Mathf.Min(TopRight.y, BottomRight.y));
        float maxY = Mathf.Max(Mathf.Max(BottomLeft.y, TopLeft.y), Mathf.Max(TopRight.y, BottomRight.y));
        return point.x >= minX && point.x <= maxX && point.y >= minY && point.y <= maxY;
    }
}
