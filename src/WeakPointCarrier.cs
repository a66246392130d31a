/*
 * Keeps its object alive through death until every randomly chosen weak point is hit. Activate
 * sets IgnoreDeath on the HealthController and shows some points. Each WEAK_POINT_HITTED message
 * then hides one point, and IgnoreDeath is cleared once no active points remain.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(HealthController))]
public class WeakPointCarrier : MonoBehaviour
{
    private HealthController healthController;
    public List<GameObject> allWeakPoints;
    private List<GameObject> activeWeakPoints = new List<GameObject>();

    private void OnDestroy()
    {
        RemoveListeners();
    }

    /// <summary>
    /// Listeners must be added before points are chosen so that no hit is missed. With amount 0,
    /// or no point left to choose, death is allowed at once.
    /// </summary>
    public void Activate(int amount, float scale)
    {
        AddListeners();
        healthController = GetComponent<HealthController>();
        healthController.IgnoreDeath = amount > 0;
        ChoosePoints(amount, scale);
        CheckPoints();
    }

    private void AddListeners()
    {
        Messenger<GameObject>.AddListener("WEAK_POINT_HITTED", OnWeakPointHitted);
    }

    private void RemoveListeners()
    {
        Messenger<GameObject>.RemoveListener("WEAK_POINT_HITTED", OnWeakPointHitted);
    }

    private void OnWeakPointHitted(GameObject weakPoint)
    {
        DeactivatePoint(weakPoint);
    }

    private void DeactivatePoint(GameObject point)
    {
        point.SetActive(false);
        // Removing a point that is not in the list leaves the list unchanged, but the point is
        // still hidden and the count is still checked.
        activeWeakPoints.Remove(point);
        CheckPoints();
    }

    private void ActivatePoint(GameObject point)
    {
        point.SetActive(true);
        activeWeakPoints.Add(point);
    }

    private void CheckPoints()
    {
        if(activeWeakPoints.Count == 0)
        {
            healthController.IgnoreDeath = false;
        }
    }

    private void ChoosePoints(int amount, float scale)
    {
        for(int i = 0; i < allWeakPoints.Count; i++)
        {
            allWeakPoints[i].SetActive(false);
        }

        // Asking for 5 points with 3 available picks all 3; a negative amount picks none.
        amount = Mathf.Clamp(amount, 0, allWeakPoints.Count);
        for (int i = 0; i < amount; i++)
        {
            // Each pick is removed from the list below, so the upper bound shrinks and no point is
            // chosen twice.
            int r = Random.Range(0, allWeakPoints.Count);
            activeWeakPoints.Add(allWeakPoints[r]);
            allWeakPoints[r].transform.localScale *= scale;
            allWeakPoints[r].SetActive(true);
            allWeakPoints.Remove(allWeakPoints[r]);
        }

        // The list is empty afterwards, so a later call hides and chooses nothing.
        allWeakPoints.Clear();
    }
}
