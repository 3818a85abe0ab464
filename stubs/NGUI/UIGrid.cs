// Stands in for the NGUI library's UIGrid: lays its active children out in cells.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;

    void Start() { Reposition(); }

    void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

    // Active children in child order, one cell apart along the arrangement, maxPerLine to a line (0: one line).
    public void Reposition()
    {
        int n = 0;
        for (int c = 0; c < transform.childCount; c++)
        {
            Transform t = transform.GetChild(c);
            if (!t.gameObject.activeSelf) continue;
            int x = maxPerLine > 0 ? n % maxPerLine : n, y = maxPerLine > 0 ? n / maxPerLine : 0;
            if (arrangement == Arrangement.Vertical) { int s = x; x = y; y = s; }
            t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
            n++;
        }
    }
}
