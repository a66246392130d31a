/*
 * Snaps a horizontal strip of child RectTransforms so the nearest child settles at offset.
 * Initialize must run first: it sizes the strip to cellCount cells of targetWidth /
 * levelsAtOneScreen, caches the children and sets offset to half a cell. Each Update while not
 * dragging finds the child nearest the offset point and eases the strip toward it; StartDragging
 * and StopDragging pause and resume this.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollableSnap : MonoBehaviour
{
    public RectTransform[] objects;
    public int targetWidth = 1024;
    public int levelsAtOneScreen = 3;
    public float speedMov = 10f;

    private RectTransform transformRectThis;

    private int cellCount;

    private float minDistance;

    private RectTransform scrollable;

    private float offset;

    private float distButton;

    private int nearestButton;

    private bool dragging;

    public void Initialize()
    {
        cellCount = transform.childCount;
        // With the defaults, 1024 / 3 = 341 by integer division, so the strip is cellCount * 341 +
        // 1 wide and offset becomes 341 / 2 = 170.
        int setWidth = targetWidth / levelsAtOneScreen;

        transformRectThis = GetComponent<RectTransform>();
        transformRectThis.sizeDelta = new Vector2(cellCount * setWidth + 1, transformRectThis.sizeDelta.y);

        dragging = false;
        objects = new RectTransform[cellCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            objects[i] = transform.GetChild(i) as RectTransform;
            objects[i].localScale = Vector3.one;
        }

        offset = setWidth / 2;
    }

    public void Enable()
    {
        // Needs at least two children; sets the strip's x to offset minus the spacing between the
        // first two children.
        transformRectThis.anchoredPosition = new Vector2(-Mathf.Abs(objects[0].anchoredPosition.x - objects[1].anchoredPosition.x) + offset, 0);
    }

    void Update()
    {
        if (!dragging) //Find the nearest object
        {
            // Start value larger than any expected distance, so the first child always becomes the
            // candidate.
            minDistance = 100000;

            for (int i = 0; i < cellCount; i++)
            {
                // -position + offset is the offset point expressed in strip coordinates, compared
                // with each child's x.
                var dist = Mathf.Abs((-transformRectThis.anchoredPosition.x + offset) - objects[i].anchoredPosition.x);

                if (dist < minDistance)
                {
                    minDistance = dist;
                    nearestButton = i;
                }
            }
            MoveToNearest();
        }
    }

    void MoveToNearest()
    {
        // Lerp with t = deltaTime * speedMov closes a fraction of the remaining gap each frame,
        // slowing near the target; at 60 fps and speed 10 about a sixth per frame. y is reset to
        // 0.
        float xAxis = Mathf.Lerp(transformRectThis.anchoredPosition.x, -(objects[nearestButton].anchoredPosition.x) + offset, Time.deltaTime * speedMov);
        transformRectThis.anchoredPosition = new Vector2(xAxis, 0);
    }

    public void StartDragging()
    {
        this.dragging = true;
    }

    public void StopDragging()
    {
        this.dragging = false;
    }
}
