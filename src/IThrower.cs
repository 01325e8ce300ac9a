/*
 * Contract for a thrower: team, throw strength, equip state, GameObject, pickup callback.
 */
using UnityEngine;

public interface IThrower
{
    string Team { get; }
    float ThrowStrength { get; }
    bool HasThrowableEquipped { get; }
    GameObject GameObject { get; }

    void OnPickup(Throwable throwable);
}
