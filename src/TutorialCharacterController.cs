/*
 * Moves a tutorial character around surface edges once per physics step. Forward and down rays let
 * it wrap outer corners, turn up walls, snap to the ground and parent itself to the collider
 * beneath it. A jump sets TimeManager's time scale to 0 and shoots a rope along up. The character
 * then flies until it nears a surface, flips 180 degrees onto it, and resumes running with the
 * scale back at 1. The transform rotates instantly while the model eases after it in a coroutine.
 * canMove gates stepping, waitUntilHitGround makes it fall until ground is found, and isFlipped
 * mirrors the run direction.
 */
using UnityEngine;
using System.Collections;
using Brinonex;

public class TutorialCharacterController : MonoBehaviour, ICharacterControler {
    [Header("References")]
    public Transform modelContainer;
    public Transform lineShooterContainer;
    public MovementDirectionIndicator movementIndicatorPrefab;
    public Collider2D myCollider;
    public Transform raycastOrigin;
    public LayerMask movementMask, lineShootMask;
    public System.Action OnLanded;
    protected LineShooter lineShooter;

    [Header("Movement")]
    public float jumpSpeed = 12f;
    public float raycastDistance = 0.5f, groundRaycastDistance = 0.75f, flyRaycastDistance = 0.9f;
    public float groundOffset = 0.01f;
    public float lineSpeed = 20f;
    /// <summary>
    /// Seconds left until the next footstep; Update counts it down and refills it from
    /// stepInterval.
    /// </summary>
    private float nextStep;
    /// <summary>
    /// Alternates between 0 and 1, choosing footstep_00 or footstep_01.
    /// </summary>
    private int stepIndex;
    private bool isFlipped;
    private Vector2 raycastOriginPoint { get { return this.raycastOrigin.position; } }
    /// <summary>
    /// Scales the turn speed with movement speed. Speed 4 gives 0.8, clamped up to 1; speed 20
    /// gives 4; the result is capped at 10.
    /// </summary>
    private float rotationSpeedMultiplier { get { return Mathf.Clamp(this.movementSpeed / 5f, 1f, 10f); } }
    private Coroutine modelRotationRoutine;
    private Coroutine jumpRoutine;

    public int jumpCount { get; private set; }

    public bool isJumping { get; private set; }

    public PlayerModel defaultModelPrefab;
    public PlayerModel model { get; private set; }

    /// <summary>
    /// Run direction in world space: right, or left when flipped. Ground is always along -up.
    /// </summary>
    private Vector3 movementDirection {
        get {
            return this.isFlipped ? -this.transform.right : this.transform.right;
        }
    }

    /// <summary>
    /// The new model sits under modelContainer with an identity local transform, so the container's
    /// flip scale applies to it.
    /// </summary>
    public void SetModel(PlayerModel modelPrefab) {
        if (this.model != null) {
            DestroyImmediate(this.model.gameObject);
        }
        this.model = ObjectUtility.CreateInstance(modelPrefab);
        this.model.transform.parent = this.modelContainer;
        this.model.transform.localPosition = Vector3.zero;
        this.model.transform.localRotation = Quaternion.identity;
        this.model.transform.localScale = Vector3.one;
    }

    public void SetLineShooter(LineShooter lineShooterPrefab) {
        if (this.lineShooter != null) {
            DestroyImmediate(this.lineShooter.gameObject);
        }
        this.lineShooter = ObjectUtility.CreateInstance(lineShooterPrefab);
        this.lineShooter.transform.parent = this.lineShooterContainer;
        this.lineShooter.transform.localPosition = Vector3.zero;
        this.lineShooter.transform.localRotation = Quaternion.identity;
        this.lineShooter.transform.localScale = Vector3.one;
        // The rope stays hidden until a jump shoots it.
        this.lineShooter.DisableGraphics();
    }

    /// <summary>
    /// Time advances by player delta time times rotationSpeedMultiplier, once per physics step.
    /// With a multiplier of 2, the 0.15 s turn completes in 0.075 s of player time.
    /// </summary>
    IEnumerator RotateModel(Quaternion startRotation, Quaternion endRotation, float duration) {
        var time = 0f;
        while (time < duration) {
            time = Mathf.MoveTowards(time, duration, TimeManager.deltaTimePlayer * this.rotationSpeedMultiplier);
            this.model.transform.rotation = Quaternion.Lerp(startRotation, endRotation, time / duration);
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Stopping the previous turn keeps two routines from fighting over the model. The new turn
    /// starts from the model's current, possibly mid-turn, rotation.
    /// </summary>
    void StartModelRotation(float targetZRotataion) {
        if (this.modelRotationRoutine != null) {
            StopCoroutine(this.modelRotationRoutine);
        }
        var startRotation = this.model.transform.rotation;
        var endRotation = Quaternion.Euler(0, 0, targetZRotataion);
        this.modelRotationRoutine = StartCoroutine(this.RotateModel(startRotation, endRotation, 0.15f));
        Sound.PlaySFXRandomFromGroup("ChangedDirection");
    }

    public void StopMovement() {
        this.canMove = false;
        this.model.animator.PlayAnimation("idle", true);
    }

    /// <summary>
    /// Unlike StopMovement, this also stops every coroutine on this component, including jump and
    /// model rotation, and leaves the animation unchanged.
    /// </summary>
    public void FreezeMovement() {
        this.canMove = false;
        StopAllCoroutines();
    }

    public void StartMovement() {
        this.canMove = true;
        this.model.animator.PlayAnimation("run", true);
        this.model.StartMovementEffect();
    }

    /// <summary>
    /// Time scale goes back to 1 only if a jump was running, since only the jump lowers it. The
    /// method then clears jump state, enables input, stops the turn and jump routines and hides the
    /// rope. It ends running, so the character falls until ground is found.
    /// </summary>
    public void ResetMovement() {
        if (this.isJumping) {
            TimeManager.SetTimeScale(1f);
        }
        this.canMove = true;
        this.makeJump = false;
        this.waitUntilHitGround = true;
        this.isJumping = false;
        this.inputEnabled = true;
        if (this.modelRotationRoutine != null) {
            StopCoroutine(this.modelRotationRoutine);
        }
        if (this.jumpRoutine != null) {
            StopCoroutine(this.jumpRoutine);
            this.lineShooter.DisableGraphics();
        }

        this.StartMovement();
    }

    public void ResetModel() {
        this.model.transform.localRotation = Quaternion.identity;
        this.model.transform.localScale = Vector3.one;

    }

    public void PlayDeathAnimation() {
        this.model.PlayDeathAnimation();
    }

    /// <summary>
    /// Starts a jump without the grid slide or rope shot; jumpCount is left unchanged.
    /// </summary>
    public void ForceJumpNoRope() {
        this.isJumping = true;
        Sound.PlaySFX("jump");
        this.jumpRoutine = StartCoroutine(this.JumpRoutine(true));
    }

    public void ResetJumpCount() {
        this.jumpCount = 0;
    }

    private bool makeJump;

    void FixedUpdate() {
        if (!this.canMove) {
            return;
        }
        if (this.makeJump) {
            this.model.animator.PlayAnimation("fly", true);
            this.makeJump = false;
            this.StartModelRotation(this.transform.rotation.eulerAngles.z + 180);
            this.transform.Rotate(0, 0, 180);
            this.transform.position -= this.transform.up * 2 * this.groundOffset;
            this.waitUntilHitGround = true;
            return;
        }

        // The forward ray finds a wall ahead and the down ray finds the surface under the feet.
        // Both start at raycastOrigin and test only movementMask.
        this.hitRight = Physics2D.Raycast(this.raycastOriginPoint, this.movementDirection, this.raycastDistance, this.movementMask);
        this.hitDown = Physics2D.Raycast(this.raycastOriginPoint, -this.transform.up, this.groundRaycastDistance, this.movementMask);

        // After a reset the character drops along -up at jumpSpeed per second of player time until
        // the down ray hits.
        if (this.waitUntilHitGround && this.canMove) {
            if (this.hitDown.collider == null) {
                this.transform.position += -this.transform.up * (this.jumpSpeed * TimeManager.deltaTimePlayer);
                return;
            }
            else {
                this.waitUntilHitGround = false;
                this.model.animator.PlayAnimation("run", true);
            }
        }

        // With no wall and no ground, the character is past an outer edge. It probes a point
        // groundOffset ahead and 2*groundOffset down. If that point is empty, it turns -90 degrees
        // (+90 when flipped) around the corner and steps 2*groundOffset along the new direction.
        // No normal step is taken this tick.
        if (this.hitRight.collider == null && this.hitDown.collider == null) {
            var offsetedPosition = this.transform.position + this.movementDirection * this.groundOffset;
            var downRotated = Quaternion.Euler(0, 0, this.isFlipped ? 90 : -90) * this.movementDirection;
            var desiredCheckPosition = offsetedPosition + (downRotated * this.groundOffset * 2);
            var isCheckPointFree = Physics2D.OverlapPoint(desiredCheckPosition, this.movementMask) == null;
            if (isCheckPointFree) {
                this.StartModelRotation(this.transform.rotation.eulerAngles.z - (this.isFlipped ? -90 : 90));
                this.transform.Rotate(0, 0, this.isFlipped ? 90 : -90);
                var positionOffset = this.movementDirection * this.groundOffset * 2;
                this.transform.position += positionOffset;
            }
            return;
        }
        else {
            // A wall ahead turns the character +90 degrees (-90 when flipped) so its feet face the
            // wall. It is then parented to that collider so it moves with the collider's
            // transform.
            if (this.hitRight.collider != null) {
                this.StartModelRotation(this.transform.rotation.eulerAngles.z + (this.isFlipped ? -90 : 90));
                this.transform.Rotate(0, 0, this.isFlipped ? -90 : 90);
                this.transform.SetParent(this.hitRight.collider.transform, true);

            }

            var shouldMove = true;

            // Places the feet groundOffset above the hit point along its normal.
            if (this.hitDown.collider != null) {
                this.transform.position = this.hitDown.point + (this.hitDown.normal * this.groundOffset);
                this.transform.SetParent(this.hitDown.collider.transform, true);

            }
            else {
                this.transform.position += -this.transform.up * (this.movementSpeed * TimeManager.deltaTimePlayer);
                shouldMove = false;
            }

            if (shouldMove) {
                var movementStep = this.movementDirection * this.movementSpeed * TimeManager.deltaTimePlayer;
                this.transform.position += movementStep;
            }
        }
    }

    /// <summary>
    /// Casting only against the target's layer keeps colliders on other layers from blocking the
    /// check.
    /// </summary>
    public bool HasFeetOnCollider(Collider2D target) {
        var hit = Physics2D.Raycast(this.raycastOriginPoint, -this.transform.up, this.groundRaycastDistance, 1 << target.gameObject.layer);
        return hit.collider == target;
    }

    /// <summary>
    /// Advances by Time.deltaTime each frame and ends exactly at endPosition. A zero duration skips
    /// the loop and leaves the position unchanged.
    /// </summary>
    IEnumerator TranslateToPosition(Vector3 endPosition, float duration) {
        var startPosition = this.transform.position;
        var time = 0f;
        while (time < duration) {
            time = Mathf.MoveTowards(time, duration, Time.deltaTime);
            this.transform.position = Vector3.Lerp(startPosition, endPosition, time / duration);
            yield return null;
        }
    }

    IEnumerator JumpRoutine(bool skipRope = false) {
        TimeManager.SetTimeScale(0f);
        yield return new WaitForFixedUpdate();
        this.StopMovement();
        this.model.animator.PlayAnimation("arm", false);
        var targetPosition = this.transform.position;
        // On ground, the coordinate along the surface is rounded so the jump starts on a whole
        // unit. For example, with up pointing mostly sideways, a hit at y 3.48 gives a target y of
        // 3.
        this.hitDown = Physics2D.Raycast(this.raycastOriginPoint, -this.transform.up, this.groundRaycastDistance, this.movementMask);
        if (this.hitDown.collider) {
            if (Mathf.Abs(this.transform.up.x) > Mathf.Abs(this.transform.up.y)) {
                targetPosition.y = Mathf.Round(this.hitDown.point.y);
            }
            else {
                targetPosition.x = Mathf.Round(this.hitDown.point.x);
            }
        }
        // The slide lasts as long as the arm animation and is skipped for rope-less jumps.
        if (!skipRope) {
            yield return TranslateToPosition(targetPosition, this.model.animator.GetAnimationDuration("arm"));
        }
        this.model.animator.PlayAnimation("idle_arm", true);

        // An unlimited ray along up finds the landing spot. An indicator is placed there, turned
        // to face back, unless the hit collider is tagged TRAP-COLLIDER.
        var hit = Physics2D.Raycast(this.raycastOriginPoint, this.transform.up, Mathf.Infinity, this.lineShootMask);
        MovementDirectionIndicator movementIndicator = null;
        if (hit.collider && !hit.collider.CompareTag("TRAP-COLLIDER")) {
            movementIndicator = ObjectUtility.CreateInstance(this.movementIndicatorPrefab);
            movementIndicator.transform.parent = Scene.self.transform;
            movementIndicator.transform.position = hit.point;
            movementIndicator.transform.rotation = this.transform.rotation * Quaternion.Euler(0, 0, 180);
        }

        if (!skipRope && hit.collider != null) {
            // Rope length is the ray distance less the container's local y offset.
            yield return this.lineShooter.Shoot(hit.distance - this.lineShooterContainer.transform.localPosition.y, this.lineSpeed);
        }
        this.model.animator.PlayAnimation("fly", true);

        // Each physics step moves the character along up by jumpSpeed times player delta. The rope
        // shrinks to the distance left to the first hit point, minus the arrowhead offset, until a
        // surface is within flyRaycastDistance.
        var raycastHit = Physics2D.Raycast(this.raycastOriginPoint, this.transform.up, this.flyRaycastDistance, this.lineShootMask);
        while (raycastHit.collider == null) {
            yield return new WaitForFixedUpdate();
            var delta = this.transform.up * (this.jumpSpeed * TimeManager.deltaTimePlayer);
            this.transform.position += delta;

            this.lineShooter.SetLength(Vector2.Distance(hit.point, this.lineShooterContainer.transform.position) - this.lineShooter.arrowheadOffset);

            raycastHit = Physics2D.Raycast(this.raycastOriginPoint, this.transform.up, this.flyRaycastDistance, this.lineShootMask);
        }

        // Turning 180 degrees puts the feet toward the surface just reached, then the character is
        // placed on the hit point.
        this.transform.Rotate(0, 0, 180);
        this.transform.position = raycastHit.point;
        this.lineShooter.DisableGraphics();
        this.model.animator.PlayAnimation("fly_end", false);
        Sound.PlaySFXRandomFromGroup("PlayerJumpLanded");
        if (movementIndicator) {
            movementIndicator.Dispose();
        }
        // OnLanded fires before the fly_end wait, while isJumping is still true and the time scale
        // is still 0.
        if (OnLanded != null) {
            OnLanded();
        }
        yield return new WaitForSeconds(this.model.animator.GetAnimationDuration("fly_end"));
        this.StartMovement();
        this.isJumping = false;
        TimeManager.SetTimeScale(1f);
    }

    /// <summary>
    /// False during a jump and while falling after a reset.
    /// </summary>
    public bool isGrounded {
        get {
            return !this.isJumping && !this.waitUntilHitGround;
        }
    }

    void Start() {
        this.nextStep = this.stepInterval;
    }

    /// <summary>
    /// Footsteps play every stepInterval (0.175 s) of player time. They play only while the last
    /// down ray found ground, movement is on and controls are enabled.
    /// </summary>
    void Update() {
        this.nextStep -= TimeManager.deltaTimePlayer;
        if (this.hitDown.collider != null && this.nextStep < 0 && this.canMove && this.inputEnabled) {
            Sound.PlaySFX("footstep_0" + this.stepIndex);
            this.nextStep = this.stepInterval;
            this.stepIndex = (this.stepIndex + 1) % 2;
        }
    }

    /// <summary>
    /// Ignored while a jump is running; otherwise counts the jump and starts the rope jump.
    /// </summary>
    public void Jump() {
        if (!this.isJumping) {
            this.isJumping = true;
            this.jumpCount++;
            Sound.PlaySFXRandomFromGroup("LineShot");
            this.jumpRoutine = StartCoroutine(this.JumpRoutine());
        }
    }

    /// <summary>
    /// Returns the jump routine if one was started, else the rotation routine, else null.
    /// </summary>
    public Coroutine GetCurrentActionRoutine() {
        if (this.jumpRoutine != null) {
            return this.jumpRoutine;
        }

        if (this.modelRotationRoutine != null) {
            return this.modelRotationRoutine;
        }
        return null;
    }

    public void FlipMovementDirection() {
        SetMovementDirectionFlip(!this.isFlipped);
    }

    /// <summary>
    /// Only the model container is mirrored on x; the transform itself is not rotated.
    /// </summary>
    public void SetMovementDirectionFlip(bool flipped) {
        this.isFlipped = flipped;
        this.modelContainer.localScale = new Vector3(flipped ? -1 : 1, 1, 1);
    }

    public Vector3 position {
        get {
            return this.transform.position;
        }
        set {
            this.transform.position = value;
        }
    }

    public Vector3 rotation {
        get {
            return this.transform.rotation.eulerAngles;
        }
        set {
            this.transform.rotation = Quaternion.Euler(value);
        }
    }

    public float movementSpeed { get; set; }

    bool inputEnabled = true;

    /// <summary>
    /// ResetMovement leaves the character running, so StopMovement follows to leave it idle with
    /// jump state cleared.
    /// </summary>
    public void DisableMovement() {
        this.ResetMovement();
        this.StopMovement();
    }

    /// <summary>
    /// inputEnabled is read only by the footstep check in Update.
    /// </summary>
    public void DisableControls() {
        this.inputEnabled = false;
    }

    public void EnableControls() {
        this.inputEnabled = true;
    }

    public void EnableMovement() {
        this.StartMovement();
    }

    protected bool canMove = true;

    private float stepInterval = 0.175f;
    private RaycastHit2D hitRight;
    private RaycastHit2D hitDown;
    /// <summary>
    /// Starts true and is set by ResetMovement and by a queued jump; while true, FixedUpdate makes
    /// the character fall until the down ray hits.
    /// </summary>
    private bool waitUntilHitGround = true;
}
