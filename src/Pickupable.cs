/*
 * Marks an item as carriable, giving its carry offset, one unit up, and collider switch.
 */
using UnityEngine;

public class Pickupable : MonoBehaviour, IPickupable
{
    public Vector3 offset = new Vector3(0, 1);

    public Vector3 GetOffset()
    {
        return offset;
    }

    public void EnableCollider(bool state)
    {
        GetComponent<Collider2D>().enabled = state;
    }
}
