/*
 * Snaps a horizontal row of child RectTransforms so that the nearest child lines up with the first
 * child's starting x. Start waits one frame and then collects the children, records that offset,
 * counts how many fit the canvas reference width and places the row at TargetObjectOnEnable.
 * OnEnable repeats that placement once setup is done. Each Update, if StartDragging has not been
 * called without StopDragging and the row barely moved since the last frame, it picks the closest
 * child and lerps toward it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SnapToScrollable : MonoBehaviour
{
    public RectTransform[] objects;
    public float speedMov = 10;
    public float speedToSnap = 1;
    private RectTransform transformRectThis;
    private int childCount;
    private float minDistance;
    private float offset;
    private float distButton;
    private int nearestButton;
    private bool dragging;
    private bool initialized;
    private int targetObjectOnEnable;
    private int objectsFitScreen;
    private Vector2 previousPosition;

    public int TargetObjectOnEnable { get => targetObjectOnEnable; set => targetObjectOnEnable = value; }
    private bool TooSlow
    {
        get
        {
            // The squared distance moved in one frame is compared with speedToSnap, so with
            // speedToSnap 1 a snap needs under 1 unit of movement per frame.
            return Vector2.SqrMagnitude(previousPosition - transformRectThis.anchoredPosition) < speedToSnap;
        }
    }

    public void Start()
    {
            StartCoroutine(StartCR());
    }

    public void OnEnable()
    {
        StartPosition();
    }

    void Update()
    {
        if (!dragging && TooSlow)
        {
            minDistance = 100000;
            for (int i = 0; i < childCount; i++)
            {
                // Child i is aligned when the row's x equals offset minus the child's x. For
                // example, offset 100 and child x 400 give a target of -300, so a row at -290 is
                // 10 away.
                float distance = Mathf.Abs(-transformRectThis.anchoredPosition.x - objects[i].anchoredPosition.x + offset);

                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearestButton = i;
                }
            }

            MoveToNearest();
        }


        previousPosition = transformRectThis.anchoredPosition;
    }

    IEnumerator StartCR()
    {
        // Stays disabled until setup ends, so Update cannot read the RectTransform fields before
        // they are set.
        enabled = false;

        yield return null;
        dragging = false;

        childCount = transform.childCount;
        transformRectThis = GetComponent<RectTransform>();
        objects = new RectTransform[childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            objects[i] = transform.GetChild(i) as RectTransform;
        }

        offset = objects[0].anchoredPosition.x;

        objectsFitScreen = ObjectsFitScreen();

        initialized = true;
        StartPosition();

        enabled = true;
    }

    void MoveToNearest()
    {
        float newX = Mathf.Lerp(transformRectThis.anchoredPosition.x, -objects[nearestButton].anchoredPosition.x + offset, Time.deltaTime * speedMov);
        transformRectThis.anchoredPosition = new Vector2(newX, 0);
    }

    void StartPosition()
    {
        if (!initialized)
            return;

        // The clamp keeps the last screenful full: with 10 children and 3 fitting, any index above
        // 7 becomes 7. The spacing is taken from the first two children, so at least two are
        // needed.
        targetObjectOnEnable = Mathf.Clamp(targetObjectOnEnable, 0, objects.Length - objectsFitScreen);
        transformRectThis.anchoredPosition = new Vector2(-Mathf.Abs(targetObjectOnEnable * (objects[0].anchoredPosition.x - objects[1].anchoredPosition.x)), 0);
    }

    int ObjectsFitScreen()
    {
        float objectWidth = objects[0].sizeDelta.x;
        float distanceBetween = Mathf.Abs(objects[0].anchoredPosition.x - objects[1].anchoredPosition.x) - objectWidth;
        float objectsOutsideHalf = Mathf.Abs(objects[0].anchoredPosition.x - objectWidth / 2);
        float screenWidth = transform.root.GetComponent<CanvasScaler>().referenceResolution.x;
        // Example: width 200, pitch 250 (gap 50), first child at x 150 so the outside half is 50,
        // reference width 1080: (1080 - 100 + 50) / 250 = 4.12, which truncates to 4.
        return (int)((screenWidth - objectsOutsideHalf * 2 + distanceBetween) / (distanceBetween + objectWidth));
    }

    public void StartDragging()
    {
        dragging = true;
    }

    public void StopDragging()
    {
        dragging = false;
    }
}
