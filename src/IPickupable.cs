/*
 * Contract for objects the player can carry: a hold offset and a collider toggle.
 */
using UnityEngine;

public interface IPickupable
{
    Vector3 GetOffset();
    void EnableCollider(bool state);
}
