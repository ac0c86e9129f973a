/*
 * Turns beans into coffee: trigger callbacks track Bean-tagged objects touching the switch, and
 * ToggleSwitch destroys each tracked bean, spawning one coffee per bean at spawnPosition, then
 * empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoffeeMakerSwitch : MonoBehaviour
{
    public struct CoffeeMakerSwitchInfo
    {
        public bool state;
        public CoffeeMakerSwitch switchObject;
    }

    public GameObject coffeePrefab;
    public Transform spawnPosition;

    List<GameObject> beans = new List<GameObject>();

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Bean"))
        {
            beans.Add(other.gameObject);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Removing an object that was never added, such as a non-bean, changes nothing.
        beans.Remove(other.gameObject);
    }

    public void ToggleSwitch()
    {
        foreach (GameObject bean in beans)
        {
            Destroy(bean);
            Instantiate(coffeePrefab, spawnPosition.position, Quaternion.identity);
        }
        beans.Clear();
    }
}
