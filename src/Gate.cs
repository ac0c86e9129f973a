/*
 * Holds whether the gate is open; ToggleGate flips it and swaps the sprite to match, GetState
 * reports it.
 */
using UnityEngine;

public class Gate : MonoBehaviour
{
    public struct GateInfo
    {
        public bool state;
        public Gate gateObject;
    }

    public Sprite sprOpen;
    public Sprite sprClosed;

    bool open;

    public void ToggleGate()
    {
        open = !open;
        GetComponent<SpriteRenderer>().sprite = open ? sprOpen : sprClosed;
    }

    public bool GetState()
    {
        return open;
    }
}
