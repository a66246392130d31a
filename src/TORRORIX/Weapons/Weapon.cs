/*
 * A thrown projectile that sticks into what it hits. Throw detaches it, makes its Rigidbody2D
 * dynamic, sets a launch velocity from speed and angle, and keeps it pointed along that velocity
 * until the first handled collision. That collision is wrapped in start and finish Messenger
 * broadcasts. On a non-Block collider met with a negative facing dot, the weapon attaches, reports
 * a weak point and deals damage. Otherwise it moves to the NonInteractable layer after a delay.
 * Spawned and Despawned reset its state for pooled reuse.
 */
using System.Collections;
using UnityEngine;

namespace TORRORIX.Weapons
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class Weapon : MonoBehaviour, IPoolableComponent
    {
        WeakPointHandler weakPointHandler;
        private Rigidbody2D edgeRB;
        public WeaponType type;
        public int initialDamage = 10;
        public int headshotMultipiler = 3;
        public GameObject hittedObject;
        public int bonusDamage;
        private int currentDamage;
        Transform[] objectsParts;
        /// <summary>
        /// Lets only the first collision be handled and also ends CorrectDirection; Spawned clears
        /// it.
        /// </summary>
        bool _collided;
        bool _hurt;

        void Awake()
        {
            edgeRB = GetComponent<Rigidbody2D>();
            weakPointHandler = GetComponent<WeakPointHandler>();
            objectsParts = GetComponentsInChildren<Transform>();
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (_collided)
                return;

            Collider2D other = collision.collider;
            // Colliders under the same root object as the weapon are ignored and do not use up its
            // one collision.
            if (other.transform.root == transform.root)
                return;


            Messenger<Weapon>.Broadcast("WEAPON_START_HANDLING_COLLISION", this);

            float direction = Vector2.Dot(transform.right, collision.contacts[0].normal);
            
            // Sticking needs a collider not tagged Block and a contact normal pointing against
            // transform.right (dot below zero); every other contact takes the layer-change path.
            if (!other.CompareTag("Block") && direction < 0)
            {
                hittedObject = other.transform.root.gameObject;
                Joint(other);
                WeakPoint();

                // Example: initialDamage 10 and multiplier 3 give 30 on a "Bot Head" hit, and
                // Damage then adds bonusDamage.
                currentDamage = other.CompareTag("Bot Head") ? initialDamage * headshotMultipiler : initialDamage;
                _hurt = Damage(collision.contacts[0].point);
            }
            else
            {
                StartCoroutine(NonInteractable());
            } 

            Messenger<Weapon>.Broadcast("WEAPON_FINISH_HANDLING_COLLISION", this);

            _collided = true;
        }

        public void Throw(float startVelocity, float startAngle)
        {
            transform.SetParent(null);
            Kinematic(false);
            // The angle is in degrees: speed 10 at 30 degrees gives a velocity of about (8.66, 5).
            edgeRB.velocity = new Vector2(startVelocity * Mathf.Cos(startAngle * Mathf.Deg2Rad),
                startVelocity * Mathf.Sin(startAngle * Mathf.Deg2Rad));
            StartCoroutine(CorrectDirection());
        }

        bool Damage(Vector2 contactPoint)
        {
            var healthComponent = hittedObject.GetComponent<ICanTakeDamage>();
            if (healthComponent != null)
            {
                healthComponent.TakeDamage(currentDamage + bonusDamage, new Vector3(contactPoint.x, contactPoint.y, 0));
                return true;
            }

            return false;
        }

        //Metoda pozwala przyczepić patyka do elementu ktory trafilismy
        void Joint(Collider2D other)
        {
            Kinematic(true);
            transform.SetParent(other.transform);
            // After parenting it shifts 2 units along its own right axis, deeper into what it hit.
            transform.Translate(Vector3.right * 2, Space.Self);
        }

        void WeakPoint()
        {
            // The lookup is retried because Awake may have found no handler; without one no
            // weak-point message is sent.
            if (weakPointHandler == null)
            {
                weakPointHandler = GetComponent<WeakPointHandler>();
                if (weakPointHandler == null)
                    return;

            }

            if (hittedObject != null)
            {
                // Only a "Bot"-tagged root with a recorded hittedPoint triggers the broadcast.
                if (hittedObject.CompareTag("Bot"))
                {
                    if (weakPointHandler.hittedPoint != null)
                    {
                        Messenger<GameObject>.Broadcast("WEAK_POINT_HITTED", weakPointHandler.hittedPoint);
                    }
                }
            }           
        }

        IEnumerator CorrectDirection()
        {
            while (_collided == false)
            {
                Vector3 direction = edgeRB.velocity;
                float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                yield return null;
            }
        }

        IEnumerator NonInteractable()
        {
            // After two seconds every Transform gathered in Awake moves to NonInteractable.
            // Despawned stops this coroutine and restores the Weapon layer.
            yield return new WaitForSeconds(2);
            Layer("NonInteractable");
        }

        public void Spawned()
        {
            // Kinematic until Throw, so a freshly spawned weapon does not fall.
            Kinematic(true);
            _collided = false;
            _hurt = false;
        }

        public void Despawned()
        {
            Layer("Weapon");
            hittedObject = null;
            transform.SetParent(null);
            StopAllCoroutines();
        }

        /// <summary>
        /// Blokuje interakcje fizyki wszystkich obiektów.
        /// </summary>
        /// <param name="enable">Włącza jeżeli prawda the ma zastosowanie</param>
        void Kinematic(bool enable)
        {
            edgeRB.isKinematic = enable;
        }

        void Layer(string layerName)
        {
            for (int i = 0; i < objectsParts.Length; i++)
            {
                // objectsParts was filled in Awake, so children added later keep their own layer.
                objectsParts[i].gameObject.layer = LayerMask.NameToLayer(layerName);
            }
        }
    }
}
