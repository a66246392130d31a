/*
 * Turns pointer-style axis input into aiming and throwing for the hunter. Update samples input
 * every frame and latches a Fire release into _throwInput. FixedUpdate then moves, aims and
 * throws, clears that latch, and updates the animator. Aiming follows the input only while both
 * axes are below -0.05, which means pulling down and to the left. Releasing outside that zone
 * cancels the throw and restores the basic angle and force.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerController : MonoBehaviour {

	public KeyCode throwWeapon;

	public float fireAngleBasic = 60.0f;
	public float throwingForceBasic;
	public float initialMovingSpeed;

	HunterController hunter;
	MovingObject movingController;
	Animator animator;

	float _horizontalInput;
	float _verticalInput;
	float _horizontalInputDelta;
	float _verticalInputDelta;
	bool _sightingInput;
	bool _throwInput;
	bool _throwWeapon;
	bool _movingBack;
	bool _noWeapon;
	bool _canBeThrown;
	bool sightingState;

	float fireAngle;
	float throwingForce;
	Vector2 _trowingDirection;
	// GUI
	float force;
	float angle;

	void Awake () {
		animator = GetComponent<Animator> ();	
		movingController = GetComponent<MovingObject>();

		hunter = GetComponent<HunterController> ();
	}

	void Start () {
		fireAngle = fireAngleBasic;
		throwingForce = throwingForceBasic;

		hunter.Sight (fireAngle);
	}

	/// <summary>
	/// Debug overlay showing the latest axes and the force and angle of the last throw, in a fixed
	/// 100x100 box at (100, 100).
	/// </summary>
	void OnGUI () {
		// Box for vars
		GUI.Box(new Rect(100, 100, 100, 100),
			string.Format("hor = {0:F2}\nver = {1:F2}\nforce = {2:F1}\nangle = {3:F1}",
			_horizontalInput, _verticalInput, force, angle));
	}

	void Update () {
		Inputs ();
		if (_sightingInput) {
			_trowingDirection = new Vector2 (_horizontalInput, _verticalInput);
		}
	}

	void FixedUpdate () {
		_canBeThrown = CanBeThrown ();

		Moving ();
		Sighting ();
		ThrowWeapon ();
		_throwInput = false;

		UpdateAnimator ();
	}

	void UpdateAnimator () {
		// sightingState is set by Sighting and cleared only by ThrowWeapon, so Aiming stays on
		// until a Fire release while a weapon is held.
		animator.SetBool ("Aiming", sightingState);
		if (_throwWeapon) {
			animator.SetTrigger ("Throw Weapon");
			_throwWeapon = false;
		} else {
			// Resetting the trigger on frames without a throw keeps a stale Throw Weapon trigger
			// from firing later.
			animator.ResetTrigger ("Throw Weapon");
		}
	}

	void Inputs () {
		_horizontalInput = CrossPlatformInputManager.GetAxis("Mouse X");
		_verticalInput = CrossPlatformInputManager.GetAxis("Mouse Y");

		_horizontalInputDelta = CrossPlatformInputManager.GetDelta("Mouse X");
		_verticalInputDelta = CrossPlatformInputManager.GetDelta("Mouse Y");

		_sightingInput = CrossPlatformInputManager.GetButton("Fire");
		// The |= keeps a release seen in any Update until the next FixedUpdate clears it. Update
		// can run several times, or not at all, between physics steps.
		_throwInput |= CrossPlatformInputManager.GetButtonUp("Fire");

		_movingBack = CrossPlatformInputManager.GetButton("Move Back");
	}

	void ThrowWeapon () {
		if (_throwInput && hunter.weapon != null) {
			sightingState = false;
			if (_canBeThrown) {
				// View fire value
				force = throwingForce;
				angle = fireAngle;

				_throwWeapon = true;
				hunter.ThrowWeapon (throwingForce);
			} else { 
				fireAngle = fireAngleBasic;
				throwingForce = throwingForceBasic;
			}
		}
	}

	void Sighting () {
		if (_sightingInput && hunter.weapon != null) {
			sightingState = true;
			if (_canBeThrown) {
				// Atan2 plus 180 points the throw opposite the pull. Pulling to (-1, -1) gives
				// -135 + 180 = 45 degrees, up and to the right.
				fireAngle = Mathf.Atan2 (_verticalInput, _horizontalInput) * Mathf.Rad2Deg;
				fireAngle += 180.0f;
				// Leftward and downward deltas raise the force, which is then clamped to between
				// one and two times the basic value. Basic 10, vertical delta -0.3 and horizontal
				// delta -0.2 give 10 * (1 + 0.3 + 0.2) = 15.
				throwingForce = throwingForceBasic * (1 + (-_verticalInputDelta) -_horizontalInputDelta);
				throwingForce = Mathf.Clamp (throwingForce, throwingForceBasic, 2.0f * throwingForceBasic);
			} 
			// Outside the throw zone the last valid angle is kept for the sight and the preview.
			hunter.Sight (fireAngle);

			AimingController.Instance.Activate();
			// The preview uses the weapon's own gravity scale. The condition above has already
			// checked that hunter.weapon is not null.
			AimingController.Instance.Trajectory(hunter.sight.position, throwingForce, fireAngle, 1.0f, hunter.weapon.Rb2D.gravityScale);
		} else {
			AimingController.Instance.Deactivate();
		}

	}

	void Moving () {
		float speedBack = _movingBack ? initialMovingSpeed : 0;
		// Only backward motion exists: the speed is negated while Move Back is held and is 0
		// otherwise.
		movingController.MoveOn(-1 * speedBack, 0);
	}

	bool CanBeThrown () {
		if (_horizontalInput < -0.05f && _verticalInput < -0.05f)
			return true;
		return false;
	}
}
