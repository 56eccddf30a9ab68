/*
 * Player-controlled character that jumps on a mouse press and republishes landings through a
 * static callback.
 */
using UnityEngine;

public class PlayerControler : TutorialCharacterController {

    public static new System.Action OnLanded;

    public static bool isFlying {
        get {
            return self != null && self.isJumping;
        }
    }

    public static PlayerControler self {
        get {
            return Singleton<PlayerControler>.self;
        }
    }

    void Awake() {
        // Forwards the base class's per-instance landing callback to the static OnLanded, which
        // hides it.
        base.OnLanded += () => {
            if (OnLanded != null) {
                OnLanded();
            }
        };
        this.SetModel(GameManager.GetCurrentPlayerModel());
        // SetLineShooter takes its prefab from this.model, which is read only after SetModel has
        // run.
        this.SetLineShooter(this.model.lineShooterPrefab);
    }

    void LateUpdate() {
        // A jump needs a press this frame, movement enabled, ground contact and a time scale above
        // zero; each jump adds 1 to the JMP event sum.
        if (Input.GetMouseButtonDown(0) && this.canMove && this.isGrounded && Time.timeScale > 0f) {
            this.Jump();
            PlayerData.IncreaseEventSum("JMP", string.Empty, 1);
        }
    }
}
