/*
 * Drives an enemy that walks left toward the hunter. A coroutine picks a state once a second,
 * FixedUpdate turns that state into movement and animator flags, and Update pushes the flags to
 * the Animator. The target is the first HunterController found at Start. Steps go through
 * MovingObject.MoveOn, which refuses a step toward a side where it detects a collision.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIMovingController : MonoBehaviour {

    public float distanceTarget;

    public Transform target;

    public float speedMoving;

    private MovingObject movingController;

    private Animator animator;

    private AIState currentState;

    public bool canControllByAI;

    private bool _movingState;
    private bool _deathState;
    private bool _attackState;
    private bool _hurtState;
    private bool _roarState;

    private void Awake() {
        animator = GetComponent<Animator>();
    }

    // Use this for initialization
    void Start () {
        movingController = GetComponent<MovingObject>();
        canControllByAI = true;
        target = FindObjectOfType<HunterController>().transform;
        State();
    }

    private void FixedUpdate() {
        switch (currentState) {
            case AIState.Idle:
                _movingState = false;
                _deathState = false;
                _roarState = true;
                _hurtState = false;
                _attackState = false;
                break;
            case AIState.Move:
                _movingState = true;
                _deathState = false;
                _roarState = false;
                _hurtState = false;
                _attackState = false;
                // Moves a fixed amount each physics step, not scaled by time, so speedMoving is
                // distance per FixedUpdate; the negative X makes the step leftward.
                movingController.MoveOn(-speedMoving, 0);
                break;
            case AIState.Dying:
                _movingState = false;
                _deathState = true;
                _roarState = false;
                _hurtState = false;
                _attackState = false;
                break;
            case AIState.Dead:
                _movingState = false;
                _deathState = false;
                _roarState = false;
                _hurtState = true;
                _attackState = false;
                break;
            case AIState.Chasing:
                _movingState = false;
                _deathState = false;
                _roarState = false;
                _hurtState = false;
                _attackState = true;
                // Chasing moves twice as far per step as Move.
                movingController.MoveOn(-2 * speedMoving, 0);
                break;
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update () {
        UpdateAnimator();
	}

    private void UpdateAnimator() {
        // Death and Hurt flags are reset while their clip plays; FixedUpdate sets them again on
        // its next step if the state has not changed.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Bear Death 4 Feet_Baked")) {
            _deathState = false;
        }
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Bear Hurt 4 Feet_Baked")) {
            _hurtState = false;
        }

        animator.SetBool("Death", _deathState);
        animator.SetBool("Roar", _roarState);
        animator.SetBool("Hurt", _hurtState);
        animator.SetBool("Attack", _attackState);
    }



    public void State() {
        StopCoroutine(CR_State());
        StartCoroutine(CR_State());
    }

    IEnumerator CR_State() {
        WaitForSeconds wfs = new WaitForSeconds(1);
        while (canControllByAI) {
            // distanceTarget is compared with the squared distance, so a value of 25 starts
            // chasing beyond 5 units.
            if (Vector2.SqrMagnitude(transform.position - target.position) > distanceTarget) {
                currentState = AIState.Chasing;
            } else {
                ChangeState();
            }
            yield return wfs;
        }
        // Reached only after canControllByAI turns false, at most one second after the change.
        currentState = AIState.Idle;
    }

    public void ChangeState() {
        // The int overload excludes 4, so this picks one of the AIState values numbered 0 to 3.
        currentState = (AIState)Random.Range(0, 4);
    }

}
