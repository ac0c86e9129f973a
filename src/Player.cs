/*
 * Drives the player character. It drains a caffeine meter, ends the round on sleep, win or unicorn
 * failure, and carries pickable objects. It also operates gates, coffee switches and wells.
 * Trigger enter and exit events record what the player is standing on. Input callbacks registered
 * in Start then act on those records. The static Dead flag is shared with Unicorn: once set,
 * updates and actions stop. An end-of-round coroutine then reloads the active scene.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using static CoffeeMakerSwitch;
using static Gate;

public class Player : MonoBehaviour
{

    private SpriteRenderer spriteRenderer;

    public Sprite sprNeutral;
    public Sprite sprLifting;

    private GameObject holding;
    private GameObject OnTopOf;

    private IPickupable OnTopOfIPickable;

    public Transform dropPosition;

    public Gate.GateInfo onTopOfGate;

    public CoffeeMakerSwitch.CoffeeMakerSwitchInfo coffeeSwitch;

    public AudioClip sfxDrop;

    public AudioClip sfxPickup;

    public AudioClip sfxGotCoffee;

    public AudioClip sfxSleep;
    

    public AudioClip sfxUnicornLost;
    public AudioClip sfxUnicornExploded;

    public AudioClip sfxSuccess;

    public AudioClip sfx100Percent;

    public AudioClip sfxBlowUpUnicorns;

    AudioSource audioSource;

    /// <summary>
    /// Set in Awake, so the static death entry points reach whichever Player woke last.
    /// </summary>
    public static Player Instance { get; private set; }

    /// <summary>
    /// Percentage shown in the UI. At 0 or below the player falls asleep, and at 100 or above the
    /// player wins.
    /// </summary>
    public float playerCoffeeContent;

    public TextMeshProUGUI caffeineContentTextObject;

    public TextMeshProUGUI deadTextObject;
    public GameObject deadPanel;

    void Awake()
    {
        Instance = this;
        this.spriteRenderer = GetComponent<SpriteRenderer>();
        audioSource = GetComponent<AudioSource>();
        Dead = false;
    }

    void Start()
    {
        // Pickup fires when the button is pressed and putdown when it is released, so an object is
        // carried only while the button is held.
        Move.inputAction.PlayerActions.PickUpPutDown.started += _ => TryToPickup();
        Move.inputAction.PlayerActions.PickUpPutDown.canceled += _ => TryToPutdown();
        Move.inputAction.PlayerActions.Action.started += _ => DoAction();
    }

    void Update()
    {
        if(Dead)
        {
            return;
        }
        
        // Drains 0.25 per second. For example, starting at 50 the meter empties after 200 seconds
        // unless coffee is collected.
        playerCoffeeContent -= 0.25f * Time.deltaTime;

        if(playerCoffeeContent <= 0)
        {
            Dead = true;
            audioSource.PlayOneShot(sfxSleep);
            StartCoroutine(DeadScene());
        } else if(playerCoffeeContent >= 100)
        {
            Dead = true;
            audioSource.PlayOneShot(sfxSuccess);
            StartCoroutine(WonScene());
            playerCoffeeContent = 100;
        }

        UpdateCaffeineText();

    }

    IEnumerator WonScene()
    {
        deadPanel.SetActive(true);
        deadTextObject.text = "You turned yourself into coffee!!\r\n.";
        yield return new WaitForSeconds(1.5f);
        audioSource.PlayOneShot(sfx100Percent);
        // Forty one-second steps each add a dot, so the scene reloads about 41.5 seconds after
        // winning.
        for (int i = 0; i < 40; i++)
        {
            yield return new WaitForSeconds(1);
            deadTextObject.text = deadTextObject.text + ".";
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    IEnumerator DeadScene()
    {
        deadPanel.SetActive(true);
        deadTextObject.text = "You fell asleep!\r\nForever!\r\n";
        // The same 40-dot countdown is used by each ending before the active scene is reloaded.
        for (int i = 0; i < 40; i++)
        {
            yield return new WaitForSeconds(1);
            deadTextObject.text = deadTextObject.text + ".";
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Static entry point for Unicorn, which has no reference to a specific Player.
    /// </summary>
    static internal void DeadByMissingUnicorn()
    {
        Instance.DeathByMissingUnicorn();
    }

    void DeathByMissingUnicorn()
    {
        Dead = true;
        audioSource.PlayOneShot(sfxUnicornLost);
        StartCoroutine(DeadByUnicornScene());
    }

    IEnumerator DeadByUnicornScene()
    {
        deadPanel.SetActive(true);
        deadTextObject.text = "You .....!\r\nYou didn't close the gate!\r\nNow the Unicorn is gone!\r\n";
        for (int i = 0; i < 40; i++)
        {
            yield return new WaitForSeconds(1);
            deadTextObject.text = deadTextObject.text + ".";
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }


    public void TryToPickup()
    {
        if (Dead)
        {
            return;
        }
        // Needs something pickable in range and empty hands. A second press while carrying does
        // nothing.
        if (OnTopOf == null)
        {
            return;
        }
        if (this.holding != null)
        {
            return;
        }
        // The object is snapped to its own offset and parented so it follows the player. Its
        // collider is then turned off while carried.
        OnTopOf.transform.position = transform.position + OnTopOfIPickable.GetOffset();
        OnTopOf.transform.parent = transform;
        this.holding = OnTopOf;
        OnTopOfIPickable.EnableCollider(false);

        spriteRenderer.sprite = sprLifting;

        audioSource.PlayOneShot(sfxPickup);
    }

    public void TryToPutdown()
    {
        if (Dead)
        {
            return;
        }
        if (this.holding == null)
        {
            return;
        }

        // The carried object's collider is re-enabled before it is unparented and placed at
        // dropPosition.
        this.holding.GetComponent<IPickupable>().EnableCollider(true);
        holding.transform.parent = null;
        holding.transform.position = dropPosition.position;
        holding = null;

        audioSource.PlayOneShot(sfxDrop);

        CameraShake.Shake(0.1f, 0.1f, 2f);

        spriteRenderer.sprite = sprNeutral;
    }

    public void DoAction()
    {
        if (Dead)
        {
            return;
        }
        // Each in-range gate, switch and well is handled, so one press can trigger several of
        // them.
        if (onTopOfGate.state)
        {
            onTopOfGate.gateObject.ToggleGate();
        }
        if (coffeeSwitch.state)
        {
            coffeeSwitch.switchObject.ToggleSwitch();
        }

        if (onTopOfWaterWell != null)
        {
            onTopOfWaterWell.SpawnWater();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // A single collider can pass several of the checks below. Each matching check updates its
        // own record.
        IPickupable iPick = other.GetComponent<IPickupable>();
        if (iPick != null)
        {
            OnTopOf = other.gameObject;
            OnTopOfIPickable = iPick;
        }

        if (other.CompareTag("Gate"))
        {
            onTopOfGate = new GateInfo { state = true, gateObject = other.GetComponent<Gate>() };
        }

        if (other.CompareTag("WaterWell"))
        {
            this.onTopOfWaterWell = other.GetComponent<WaterWell>();
        }

        if (other.CompareTag("Switch"))
        {
            this.coffeeSwitch =new CoffeeMakerSwitchInfo { state = true, switchObject = other.GetComponent<CoffeeMakerSwitch>() };
        }

        if (other.CompareTag("Coffee"))
        {
            Destroy(other.gameObject);
            audioSource.PlayOneShot(sfxGotCoffee);
            // Each coffee pickup adds 10 percentage points. The object is destroyed so it counts
            // only once.
            playerCoffeeContent += 10;
            UpdateCaffeineText();
        }
    }

    private void UpdateCaffeineText()
    {
        // The "00.00" format pads the value, so 7.5 is shown as 07.50.
        caffeineContentTextObject.SetText("Phils Coffee content:" + playerCoffeeContent.ToString("00.00") + "%");
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // A pickable is cleared only when the object leaving is the one recorded, so touching a
        // second item does not lose the first.
        if (other.gameObject == OnTopOf)
        {
            OnTopOf = null;
            OnTopOfIPickable = null;
        }
        // Gate, well and switch records are cleared on any exit with the matching tag, whichever
        // instance it was.
        if (other.CompareTag("Gate"))
        {
            onTopOfGate = new GateInfo { state = false, gateObject = null };
        }
        if (other.CompareTag("WaterWell"))
        {
            this.onTopOfWaterWell = null;
        }
        if (other.CompareTag("Switch"))
        {
            this.coffeeSwitch = new CoffeeMakerSwitchInfo { state = false, switchObject = null };
        }
    }

    private WaterWell onTopOfWaterWell;
    public static bool Dead;

    static internal void DeadByUnicornExploding()
    {
        Instance.DeathByUnicornExploding();
    }

    void DeathByUnicornExploding()
    {
        Dead = true;
        audioSource.PlayOneShot(sfxUnicornExploded);
        StartCoroutine(DeadByUnicornSceneExploding());
    }

    IEnumerator DeadByUnicornSceneExploding()
    {
        // Waits one second before showing the panel, then another before the final clip, followed
        // by the 40-dot countdown.
        yield return new WaitForSeconds(1);
        deadPanel.SetActive(true);
        deadTextObject.text = "So... You blew up the unicorn!\r\nSigh.";
        yield return new WaitForSeconds(1);
        audioSource.PlayOneShot(sfxBlowUpUnicorns);
        for (int i = 0; i < 40; i++)
        {
            yield return new WaitForSeconds(1);
            deadTextObject.text = deadTextObject.text + ".";
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
