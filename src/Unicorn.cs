/*
 * Runs the unicorn's feeding loop. It picks a random need from three tags and announces it with
 * sound and text. A matching item is consumed, a new need is chosen and the Poop animation starts.
 * Any other collider except a bean or the player sets off the Explode animation. DeliverBean and
 * UnicornExploded carry out those outcomes: one spawns a coffee bean, the other ends the round via
 * Player. Update also ends the round when the gate reports true and the player is more than 8
 * units away.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Unicorn : MonoBehaviour
{
    public Player player;
    public Gate theGate;
    /// <summary>
    /// Tag names compared against colliders. sfxItems is indexed by the same position, so both
    /// lists must stay in the same order.
    /// </summary>
    string[] possibleNeeds = new string[] { "Water", "Flower", "Hay"};
    int currentNeedIndex;
    public AudioClip[] sfxPoops;
    public AudioClip sfxWrongFood;
    AudioSource audioSource;
    public Transform poopPosition;
    public GameObject coffeeBeanPrefab;
    public TextMeshProUGUI needsTextObject;

    Animator animator;

    public ParticleSystem explosion;
    public Gradient uniColors;

    public AudioClip sfxUniNeeds;
    public AudioClip[] sfxItems;
    
    int frame;

    ParticleSystem.Particle[] m_Particles;

    void Start()
    {
        currentNeedIndex = Random.Range(0, possibleNeeds.Length);
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
        UpdateNeedsText();
        StartCoroutine(UniNeeds());
    }

    void Update()
    {
        if (Player.Dead)
        {
            return;
        }

        if (theGate.GetState())
        {
            if ((this.transform.position - player.transform.position).magnitude > 8)
            {
                Player.DeadByMissingUnicorn();
            }
        }
    }

    IEnumerator UniNeeds()
    {
        audioSource.PlayOneShot(sfxUniNeeds);
        yield return new WaitForSeconds(sfxUniNeeds.length);
        // The item clip is played after the generic "needs" clip has finished.
        audioSource.PlayOneShot(sfxItems[currentNeedIndex]);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(possibleNeeds[currentNeedIndex]))
        {
            // Records the frame of a valid feeding. The check below then returns early in that
            // frame, so the accepted item does not also trigger an explosion.
            if (frame == Time.frameCount)
            {
                return;
            }
            frame = Time.frameCount;

            Destroy(other.gameObject);
            currentNeedIndex = Random.Range(0, possibleNeeds.Length);
            StartCoroutine(UniNeeds());


            UpdateNeedsText();
            animator.SetBool("Poop", true);
        }
        if( !other.CompareTag("Bean") && !other.CompareTag("Player"))
        {
            if (frame == Time.frameCount)
            {
                return;
            }
            Destroy(other.gameObject);
            audioSource.PlayOneShot(sfxWrongFood);
            animator.SetBool("Explode", true);


        }

    }

    public void UpdateNeedsText()
    {
        needsTextObject.SetText("Unicorn wants: " + possibleNeeds[currentNeedIndex]);
    }

    public void DeliverBean()
    {
        GameObject.Instantiate(coffeeBeanPrefab, poopPosition.position, Quaternion.identity);
        audioSource.PlayOneShot(sfxPoops[Random.Range(0, sfxPoops.Length)]);
        animator.SetBool("Poop", false);
    }

    public void UnicornExploded()
    {

        Player.DeadByUnicornExploding();

        // Buffer sized to the system's particle capacity so GetParticles can copy out every live
        // particle.
        m_Particles = new ParticleSystem.Particle[explosion.main.maxParticles];

        // explosion particles
        explosion.Emit(100);
        int numParticlesAlive = explosion.GetParticles(m_Particles);

        for (int i = 0; i < numParticlesAlive; i++)
        {
            // Each live particle gets a random color sampled from the gradient before the edited
            // array is written back.
            m_Particles[i].color = uniColors.Evaluate(Random.value);
        }
        explosion.SetParticles(m_Particles, numParticlesAlive);

        GetComponent<SpriteRenderer>().enabled = false;

    }
}
