/*
 * Character movement contract covering pose, movement toggling, the current action coroutine and a
 * feet-on-collider check.
 */
using UnityEngine;

public interface ICharacterControler
{
    Vector3 position { get; set; }
    Vector3 rotation { get; set; }

    void DisableMovement();
    void EnableMovement();
    Coroutine GetCurrentActionRoutine();
    bool HasFeetOnCollider(Collider2D target);
}
