using UnityEngine;

/// <summary>
/// пул точек, который хранит информацию о размещениях объектов
/// </summary>
public class AimingController : SingletonDestroyable<AimingController> {

    /// <summary>
    /// Префаб точки
    /// </summary>
    public GameObject pointPrefab;

    /// <summary>
    /// Ссылки на трансформы
    /// </summary>
    private Transform[] trajectoryPoints;

    /// <summary>
    /// Сила тяжести
    /// </summary>
    private float gravity;

    /// <summary>
    /// Количество точек для создания
    /// </summary>
    public int numberTrajectoryPoints = 100;

    /// <summary>
    /// Расстояние между точками
    /// </summary>
    public float frequenceOfPoints = 2;
    
    /// <summary>
    /// Инициализация объекта
    /// </summary>
    protected override void Initialize() {
        // Stored as a positive magnitude and scaled per call by gravityScale.
        gravity = Physics2D.gravity.magnitude;
        // The pool size is fixed here; changing numberTrajectoryPoints later does not resize it.
        trajectoryPoints = new Transform[numberTrajectoryPoints];

        for (int i = 0; i < trajectoryPoints.Length; i++) {
            GameObject go = Instantiate(pointPrefab, Vector3.zero, Quaternion.identity);
            trajectoryPoints[i] = go.transform;
            trajectoryPoints[i].SetParent(transform);
        }
        
        // Points start hidden until Activate is called.
        ActivateTrajectory(false);
    }

    /// <summary>
    /// Расставляет точки по заданной параболе
    /// </summary>
    /// <param name="startOffset">Смещение начала параболы, относительно объекта из которого вылетают точки</param>
    /// <param name="startVelocity">Начальная скорость</param>
    /// <param name="startAngle">Начальный угол</param>
    /// <param name="gravityScale">Коэффициент масштабирования тяжести</param>
    public void Trajectory(Vector2 startOffset, float startVelocity, float startAngle, float frequenceOfPoints, float gravityScale) {
        Vector2[] trajectoryPoints;

        // Spacing is divided by gravityScale: spacing 2 with scale 0.5 gives 4.
        PhysicAngleHorizon.TrajectoryPoints(startOffset, startVelocity, startAngle, numberTrajectoryPoints, frequenceOfPoints / gravityScale, gravity * gravityScale, out trajectoryPoints);

        // Assumes the returned array is no longer than the pool of point transforms.
        for (int i = 0; i < trajectoryPoints.Length; i++) {
            this.trajectoryPoints[i].position = trajectoryPoints[i];
        }
    }
    
    public void Activate() {
        ActivateTrajectory(true);
    }

    public void Deactivate() {
        ActivateTrajectory(false);
    }

    /// <summary>
    /// Активирует или деактивирует точки
    /// </summary>
    /// <param name="enable"></param>
    private void ActivateTrajectory(bool enable) {
        for (int i = 0; i < trajectoryPoints.Length; i++) {
            trajectoryPoints[i].gameObject.SetActive(enable);
        }
    }
}
