/*
 * Pooled throwing weapon that flies, sticks into what its edges hit and deals damage. Throw
 * detaches it, sets its velocity and starts a flight coroutine chosen by type; any collision sets
 * _collided, which ends that flight. Each WeaponEdge reports hits to OnEdgeHit, which either joins
 * the weapon to the target, forwards a weak-point hit and applies damage, or plays a miss sound
 * and later moves the weapon to a non-interactable layer. Spawned and Despawned save and restore
 * state between pool uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Weapon : MonoBehaviour, IPoolableComponent
{
	public AudioClipSettings hitTargetSound;
	/// <summary>
	/// Static and built again whenever a Weapon with another clip hits. It is shared by every
	/// Weapon with the same clip.
	/// </summary>
	static AudioKey hitTargetKey;

	public AudioClipSettings hitNonTargetSound;
	static AudioKey hitNonTargetKey;

	public WeaponType type;
	public int bonusDamage;
	public int initialDamage = 10;
	public int headshotMultipiler = 3;
	public float maxAttackAngle = 45;
	public float initialRotation = 500;
	public float initialRotSlowFactor = 100;
	[SerializeField]
	private float  initialThrowingAngle = 60;

	public GameObject hittedObject;
	public Transform model;

	public string rendererStartLayer = "Weapon Near";
	public string rendererThrowLayer = "Weapon Far";

	[SerializeField]
	private WeakPointHandler weakPointHandler;

	public WeaponEdge[] edges;

	private int currentDamage;
	private bool _collided;
	private bool _hurt;

	private Rigidbody2D _rb2D;
	private Transform[] objectParts;
	private Vector3 modelPos;
	private Quaternion modelRot;

	private SpriteRenderer[] graphic;

	public bool Hurt
	{
		get
		{
			return _hurt;
		}
	}

	public Rigidbody2D Rb2D
	{
		get
		{
			return _rb2D;
		}
	}

	public float InitialThrowingAngle
	{
		get
		{
			return initialThrowingAngle;
		}
	}

	public void Awake()
	{
		_rb2D = GetComponent<Rigidbody2D>();
		objectParts = GetComponentsInChildren<Transform>();

		for (int i = 0; i < edges.Length; i++)
		{
			// Subscribed once here and removed in OnDestroy, so edge events keep arriving across
			// pool reuse.
			edges[i].onCollide += OnEdgeHit;
		}

		graphic = GetComponentsInChildren<SpriteRenderer>();
		RendererLayer(rendererStartLayer);
	}

	private void OnDestroy()
	{
		for (int i = 0; i < edges.Length; i++)
		{
			edges[i].onCollide -= OnEdgeHit;
		}
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		_collided = true;
	}

	private void OnEdgeHit(WeaponEdge edge, Collision2D collision)
	{
		Collider2D collider = collision.collider;

		// Ignores hits on parts that share this weapon's root object.
		if (collider.transform.root == transform.root)
		{
			return;
		}

		Messenger<Weapon>.Broadcast("WEAPON_START_HANDLING_COLLISION", this);

		// Angle between the edge's facing and the contact point. With maxAttackAngle 45, a contact
		// 30 degrees off counts as an attack hit, and one 60 degrees off counts as a miss.
		float angle = Vector2.Angle(edge.transform.right, collision.contacts[0].point - (Vector2)edge.transform.position);

		if (!collider.CompareTag("Block") && angle < maxAttackAngle)
		{
			// Set first because WeakPoint and Damage both read it.
			hittedObject = collider.transform.root.gameObject;
			Joint(edge, collision);
			WeakPoint();
			// A head hit with the default values deals 10 * 3 = 30, and Damage adds bonusDamage to
			// that.
			currentDamage = collider.CompareTag("Bot Head") ? initialDamage * headshotMultipiler : initialDamage;
			_hurt = Damage(collision.contacts[0].point);

			if (hitTargetKey == null || hitTargetKey.clip != hitTargetSound.clip)
			{
				hitTargetKey = new AudioKey();
				hitTargetKey.clip = hitTargetSound.clip;
				hitTargetKey.owner = null;
			}

			AudioManager.Instance.PlaySound(hitTargetKey, hitTargetSound.volume, hitTargetSound.pitch, hitTargetSound.spatialBlend, hitTargetSound.loop);
		}
		else
		{
			if (hitNonTargetKey == null || hitNonTargetKey.clip != hitNonTargetSound.clip)
			{
				hitNonTargetKey = new AudioKey();
				hitNonTargetKey.clip = hitNonTargetSound.clip;
				hitNonTargetKey.owner = null;
			}

			AudioManager.Instance.PlaySound(hitNonTargetKey, hitNonTargetSound.volume, hitNonTargetSound.pitch, hitNonTargetSound.spatialBlend, hitNonTargetSound.loop);

			// After 2 seconds every part moves to the NonInteractable layer.
			StartCoroutine(NonInteractable());
		}
		Messenger<Weapon>.Broadcast("WEAPON_FINISH_HANDLING_COLLISION", this);
	}

	public void Throw(float startVelocity, float startAngle)
	{
		transform.SetParent(null);
		_rb2D.isKinematic = false;
		// The angle is in degrees: speed 10 at 60 degrees gives a velocity of (5, 8.66).
		_rb2D.velocity = new Vector2(startVelocity * Mathf.Cos(startAngle * Mathf.Deg2Rad), startVelocity * Mathf.Sin(startAngle * Mathf.Deg2Rad));

		switch (type)
		{
			case WeaponType.Javelin:
				StartCoroutine(JavelinFlight());

				break;

			// A knife starts no flight coroutine, so its rotation is left to the rigidbody.
			case WeaponType.Knife:

				break;

			case WeaponType.Axe:
				StartCoroutine(AxeFlight(startVelocity));

				break;
		}

		RendererLayer(rendererThrowLayer);
	}

	private bool Damage(Vector2 contactPoint)
	{
		// Looked up on the root object of the hit collider; Hurt stays false when that object has
		// no ICanTakeDamage.
		ICanTakeDamage victim = hittedObject.GetComponent<ICanTakeDamage>();
		if (victim != null)
		{
			victim.TakeDamage(currentDamage + bonusDamage, new Vector3(contactPoint.x, contactPoint.y, 0));
			return true;
		}
		return false;
	}

	private void Joint(WeaponEdge edge, Collision2D collision)
	{
		_rb2D.isKinematic = true;
		transform.SetParent(collision.collider.transform);
		// Shifts the weapon by the offset from edge to contact, so the edge sits on the contact
		// point; being kinematic keeps physics from moving it away.
		transform.Translate(collision.contacts[0].point - (Vector2)edge.transform.position, Space.World);
	}

	private void WeakPoint()
	{
		// Falls back to a handler on this object when none was assigned; if there is neither, no
		// weak-point message is sent.
		if(weakPointHandler == null)
		{
			weakPointHandler = GetComponent<WeakPointHandler>();
			if(weakPointHandler == null)
            {
				return;
            }
		}
		if(hittedObject != null)
		{
			if(hittedObject.CompareTag("Bot") || hittedObject.CompareTag("Bot Head"))
			{
				if (weakPointHandler.hittedPoint != null)
				{
					Messenger<GameObject>.Broadcast("WEAK_POINT_HITTED", weakPointHandler.hittedPoint);
				}
			}
		}
	}

	private IEnumerator JavelinFlight()
	{
		while (!_collided)
		{
			var direction = _rb2D.velocity;
			float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			// Points the weapon along its velocity until the first collision; for example, a
			// velocity of (1, 1) gives 45 degrees.
			transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
			yield return null;
		}
	}

	private IEnumerator AxeFlight(float startVelocity)
	{
		float rot = initialRotation, slowFactor = initialRotSlowFactor;
		while (!_collided)
		{
			float angleEdge = Vector2.Angle(edges[0].transform.right, Vector3.down);
			// Turns the first edge's angle from straight down into a factor: pointing down gives
			// 1, sideways 0.5 and up 0.
			angleEdge = (180f - angleEdge) / 180f;
			// The spin speed, in degrees per second, decays: speed 18 with factor 1 and slowFactor
			// 100 removes 20 per second, and the clamp stops it at 0.
			rot -= startVelocity / 90f * angleEdge * slowFactor * Time.deltaTime;
			rot = Mathf.Clamp(rot, 0, rot);

			var rotZ = Quaternion.AngleAxis(-rot * Time.deltaTime, transform.forward);
			model.rotation = model.rotation * rotZ;
			yield return null;
		}
	}

	private IEnumerator NonInteractable()
	{
		yield return new WaitForSeconds(2f);

		Layer("NonInteractable");
	}

	public void Spawned()
	{
		// Saves the model pose at spawn so Despawned can restore it after the axe spin.
		modelPos = model.localPosition;
		modelRot = model.localRotation;

		_rb2D.isKinematic = true;
		_collided = false;
		_hurt = false;
	}

	public void Despawned()
	{
		model.localPosition = modelPos;
		model.localRotation = modelRot;
		Layer("Weapon");
		RendererLayer(rendererStartLayer);
		hittedObject = null;
		transform.SetParent(null);
		// Stops any flight or layer coroutines left over from this use.
		StopAllCoroutines();

		for(int i = 0; i < edges.Length; i++)
        {
			edges[i].Reset();
        }
	}

	private void Layer(string layerName)
	{
		for (int i = 0; i < objectParts.Length; i++)
		{
			objectParts[i].gameObject.layer = LayerMask.NameToLayer(layerName);
		}
	}

	private void RendererLayer(string layerName)
    {
		for (int i = 0; i < graphic.Length; i++)
        {
			graphic[i].sortingLayerName = layerName;
        }
    }
}
