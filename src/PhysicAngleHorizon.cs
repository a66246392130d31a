using UnityEngine;

/// <summary>
/// The parabola of a body thrown at an angle to the horizon.
/// </summary>
public static class PhysicAngleHorizon
{
    /// <summary>
    /// Point i lies i * spacing to the right of startOffset, at the height the body thrown with
    /// startVelocity at startAngle degrees has there under gravity.
    /// </summary>
    public static void TrajectoryPoints(Vector2 startOffset, float startVelocity, float startAngle, int numberOfPoints,
        float spacing, float gravity, out Vector2[] points)
    {
        float angle = startAngle * Mathf.Deg2Rad;
        float cos = Mathf.Cos(angle);
        float tan = Mathf.Sin(angle) / cos;

        points = new Vector2[numberOfPoints];
        for (int i = 0; i < numberOfPoints; i++)
        {
            float x = i * spacing;
            float y = x * tan - gravity * x * x / (2f * startVelocity * startVelocity * cos * cos);
            points[i] = startOffset + new Vector2(x, y);
        }
    }
}
