using UnityEngine;

/// <summary>
/// Horizontal mover on a kinematic body; rays to the left and right block moves into objects on
/// moveCollisionMask.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(Rigidbody2D))]
/// <summary>
/// Объект, который может иметь только горизонтальное движение
/// </summary>
public class MovingObject : MonoBehaviour {

    /// <summary>
    /// Мещка слоёв, котором существует проверка коллизии
    /// </summary>
    public LayerMask moveCollisionMask;
    /// <summary>
    /// Трансформ объекта, '.transform' медленная операция, лучше на неё не тратить время
    /// </summary>
    protected Transform thisTransform;
    /// <summary>
    /// Двигаемое тело объекта
    /// </summary>
    protected Rigidbody2D rb2D;
    /// <summary>
    /// Коллайдер объекта с которым происходит столкновение с другими 
    /// </summary>
    protected BoxCollider2D boxColl2D;

    /// <summary>
    /// Пометка, нужно ли сейчас проверять столкновение с объектами
    /// </summary>
    protected bool _checkCollision;
    /// <summary>
    /// Пометка, происходит ли столкновение с объектом слева
    /// </summary>
    private bool collidingLeft;
    /// <summary>
    /// Пометка, происходит ли столкновение с объектом справа
    /// </summary>
    private bool collidingRight;

    private Animator animator;

    private void Awake() {
        thisTransform = transform;
        rb2D = GetComponent<Rigidbody2D>();
        boxColl2D = GetComponent<BoxCollider2D>();
        animator = GetComponent<Animator>();
        // Kinematic, so position changes only through MovePosition, not through forces.
        rb2D.isKinematic = true;
        _checkCollision = true;
    }

    protected virtual void FixedUpdate() {
        if (_checkCollision) {
            // Contact flags are refreshed every physics step; moves use the values from the latest
            // step.
            CheckCollision();
        }
    }

    /// <summary>
    /// Проверка коллизии с объектом справа и слева
    /// </summary>
    private void CheckCollision() {
        // Each ray reaches 0.1 beyond the half-width: extents.x 0.5 gives a 0.6 ray from the
        // collider centre.
        collidingLeft   = IsColliding(thisTransform.position + (Vector3)boxColl2D.offset, -1f * thisTransform.right, boxColl2D.bounds.extents.x + 0.1f);
        collidingRight  = IsColliding(thisTransform.position + (Vector3)boxColl2D.offset,  1f * thisTransform.right, boxColl2D.bounds.extents.x + 0.1f);
    }

    /// <summary>
    /// Проверка на столкновение с другим объектом во время движения
    /// </summary>
    /// <param name="origin"></param>
    /// <param name="direction"></param>
    /// <param name="checkRange"></param>
    /// <returns></returns>
    private bool IsColliding(Vector2 origin, Vector3 direction, float checkRange) {
        if (Physics2D.Raycast(origin, direction, checkRange, moveCollisionMask).collider != null) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Движение в определённом направлении - оставлено в качестве примера
    /// </summary>
    /// <param name="towardsX"></param>
    /// <param name="towardsY"></param>
    /// <param name="speed"></param>
    public void MoveTo(float towardsX, float towardsY, float speed) {
        bool right = IsMovingRight(rb2D.position.x, towardsX);
        // Blocked only in the direction of travel; the other way stays free.
        if (right && collidingRight || !right && collidingLeft) {
            return;
        }

        // speed is a lerp fraction from 0 to 1, not units per step: 0.1 covers a tenth of the
        // remaining distance.
        Vector2 nextMove = Vector2.Lerp(rb2D.position, new Vector2(towardsX, towardsY), speed);
        rb2D.MovePosition(nextMove);
    }

    /// <summary>
    /// Двигает объект на переданную дистанцию
    /// </summary>
    /// <param name="deltaMoveX">На сколько двигается по оси Х</param>
    /// <param name="deltaMoveY">На сколько двигается по оси Y</param>
    public void MoveOn(float deltaMoveX, float deltaMoveY) {
        Vector2 position = rb2D.position;
        // Zero counts as rightward, so a vertical-only move is blocked by a contact on the right.
        bool right = deltaMoveX >= 0;
        if (right && collidingRight || !right && collidingLeft) {
            return;
        }

        rb2D.MovePosition(position + new Vector2(deltaMoveX, deltaMoveY));

    }

    /// <summary>
    /// Проверка на лево или право, по началу и концу
    /// </summary>
    /// <param name="startX"></param>
    /// <param name="endX"></param>
    /// <returns></returns>
    private bool IsMovingRight(float startX, float endX) {
        // Equal x counts as moving right.
        return endX - startX >= 0;
    }

}
