/*
 * Runs the player character. Each frame Update reads movement, interaction and broom input, shows
 * carried items from the inventory, regenerates health, activates Mitbewohner children once
 * difficulty is high enough and writes the HP and Fuckupable status text. The physics callbacks
 * pick the highest-priority doable Interactable in range and apply projectile damage. FixedUpdate
 * clears that pick every step, so the trigger callbacks rebuild it from scratch. Interactions run
 * through Interactable.StartInteraction, with callbacks that restore speed and animation. Once
 * health reaches zero or GameEnd is called, lost stops all input except Escape to the main menu,
 * and the death canvas fades in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour, IHasSpeed
{
    public float baseSpeed;
    public float rotationSpeed;
    [HideInInspector]
    private float speed;
    private float health = 1;
    /// <summary>
    /// Starts far in the past, so regeneration is allowed from the first frame unless regenDelay
    /// exceeds 99 seconds.
    /// </summary>
    private float lastDmg = -99;
    private CharacterController ctrl;
    private Interactable interactTarget;
    private Transform mitbewohner;
    private Text pickupText;
    private Text hpText;
    public List<PickupType> inventory = new List<PickupType>();
    [HideInInspector]
    public bool lost = false;
    private Interactable interactingWith;
    private float origY;
    private Animator anim;
    public MeshRenderer myBasket;
    public MeshRenderer myBasketFilling;
    public MeshRenderer myBucket;
    public MeshRenderer myBucketFilling;
    public MeshRenderer myBroom;
    public MeshRenderer myLamp;
    private CanvasGroup deathCanvas;
    private float money;
    public float healthRegen;
    public float dmgDishes;
    public float regenDelay;
    public float moneyPerSec;
    public float baseDifficulty;
    public float difficultyModifier = 1;
    private Workstation workstation;
    public bool purchasedBroom;
    private bool drawnBroom;
    [HideInInspector]
    public bool handFull;
    /// <summary>
    /// Time until which movement, interaction and broom input are blocked. A value of -1 means not
    /// frozen.
    /// </summary>
    private float freezeUntil = -1;
    private System.Random rng = new System.Random();
    public SkinnedMeshRenderer matAdapt;
    public List<Material> materials;
    public TextMeshProUGUI deathText;
    public AudioSource hitSound;
    public AudioSource deathSound;
    public Fuckupable[] fckupables;

    // Use this for initialization
    void Start()
    {
        // The chosen character's material is applied and then removed from materials, so
        // Mitbewohner picked later at random never share the player's look. An unknown name
        // matches no case and leaves the list whole.
        switch (PlayerPrefs.GetString("character", "daniel"))
        {
            case "jann":
                matAdapt.material = materials[2];
                materials.RemoveAt(2);
                break;
            case "daniel":
                matAdapt.material = materials[3];
                materials.RemoveAt(3);
                break;
            case "simon":
                matAdapt.material = materials[4];
                materials.RemoveAt(4);
                break;
            case "sina":
                matAdapt.material = materials[5];
                materials.RemoveAt(5);
                break;
        }
        pickupText = GameObject.Find("PickupText").GetComponent<Text>();
        hpText = GameObject.Find("HpText").GetComponent<Text>();
        workstation = GameObject.Find("Workstation").GetComponent<Workstation>();
        deathCanvas = GameObject.Find("Canvas/Death").GetComponent<CanvasGroup>();
        ctrl = GetComponent<CharacterController>();
        speed = baseSpeed;
        origY = transform.position.y;
        mitbewohner = GameObject.Find("Mitbewohner").transform;
        anim = GetComponentInChildren<Animator>();
    }

    void FixedUpdate()
    {
        // Cleared every physics step before OnTriggerStay runs, so interactTarget only holds
        // interactables still overlapping in this step.
        interactTarget = null;
        Vector3 pos = transform.position;
        // Pins the height to the spawn height, so CharacterController moves can't lift or sink the
        // player.
        pos.y = origY;
        transform.position = pos;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateInteractText();
        // The lost check makes this run only once. Damage has already clamped tiny health to 0, so
        // this fires on the frame after the killing hit.
        if (health <= 0 && !lost)
        {
            if (interactingWith != null)
            {
                interactingWith.CancelInteraction();
            }
            lost = true;
            health = 0;
            deathSound.Play();
            anim.SetBool("animDie", true);
            GameEnd("You are dead!");
        }
        // Health 0.555 shows as "HP: 55", because the cast truncates.
        hpText.text = "HP: " + ((int)(health * 100)) + "\n";
        hpText.text += "Fire Bottom Left: " + fckupables[0].internalLock + "\n";
        hpText.text += "Fire Top Left: " + fckupables[1].internalLock + "\n";
        hpText.text += "Fire Top Right: " + fckupables[2].internalLock + "\n";
        hpText.text += "Fire Bottom Right: " + fckupables[3].internalLock + "\n";
        hpText.text += "Fire Television: " + fckupables[4].internalLock + "\n";
        hpText.text += "Laundry Left: " + fckupables[5].internalLock + "\n";
        hpText.text += "Laundry Right: " + fckupables[6].internalLock + "\n";
        hpText.text += "Dishes: " + ((DishesFuckupable)fckupables[7]).dishCount;
        if (!lost)
        {
            myBasket.enabled = inventory.Find(i => i.id.StartsWith("laundryBasket")) != null;
            myBasketFilling.enabled = inventory.Find(i => i.id.Equals("laundryBasketFilled")) != null;
            myBucket.enabled = inventory.Find(i => i.id.StartsWith("bucket")) != null;
            myBucketFilling.enabled = inventory.Find(i => i.id.Equals("bucketFilled")) != null;
            // A drawn broom counts as a full hand, so the broom can't be drawn while a basket or
            // bucket is carried.
            handFull = myBasket.enabled || myBucket.enabled || drawnBroom;
            float difficulty = GetDifficulty();
            // Qualifying children are detached from the container, so they leave its child list
            // and are only activated once.
            for (int i = 0; i < mitbewohner.childCount; i++)
            {
                Transform child = mitbewohner.GetChild(i);
                if (child.GetComponent<Mitbewohner>().minDifficulty <= difficulty)
                {
                    child.GetComponentInChildren<SkinnedMeshRenderer>().material = materials[rng.Next(materials.Count)];
                    child.gameObject.SetActive(true);
                    child.SetParent(null);
                }
            }
            if (Time.time >= regenDelay + lastDmg)
            {
                // Regeneration resumes regenDelay seconds after the last hit and is capped at full
                // health 1.
                health = Mathf.Min(1, health + healthRegen * Time.deltaTime);
            }
            money += moneyPerSec * Time.deltaTime;
            float moveVert = Input.GetAxis("Vertical");
            float moveHorz = Input.GetAxis("Horizontal");
            // Both axes are negated to map input onto world directions. Example: input (1,1) gives
            // (-1,0,-1) with magnitude 1.414, which the next step normalizes to 0.707 per axis, so
            // diagonals aren't faster.
            Vector3 move = new Vector3(-moveHorz, 0, -moveVert);
            if (move.magnitude > 1)
            {
                move = move.normalized;
            }
            // Speed is 0 during animated interactions, so this also locks movement while one
            // plays.
            if (move.magnitude > 0 && speed != 0 && freezeUntil < Time.time)
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(move), Time.deltaTime * rotationSpeed);
                anim.SetFloat("animWalkSpeed", move.magnitude * speed * .75f);
                ctrl.Move(move * speed * Time.deltaTime);
            }
            else
            {
                anim.SetFloat("animWalkSpeed", 0);
            }
            if (Input.GetKey(KeyCode.Space) && freezeUntil < Time.time)
            {
                // A new interaction only starts when none is running and a target was found in
                // this physics step. Holding Space while already interacting does nothing further.
                if (interactingWith == null && interactTarget != null)
                {
                    interactingWith = interactTarget;
                    if (interactingWith.animName != null && !interactingWith.animName.Equals(string.Empty))
                    {
                        anim.ResetTrigger("animIdle");
                        anim.SetTrigger(interactingWith.animName);
                        if (interactingWith.animPos != null)
                        {
                            // Snaps to the interactable's anchor so the animation lines up with
                            // the object.
                            transform.position = interactingWith.animPos.position;
                            transform.rotation = interactingWith.animPos.rotation;
                        }
                        SetSpeed(0);
                    }
                    // Both callbacks undo the animation and speed lock when an animation was used,
                    // and clear interactingWith. The first one also clears interactTarget.
                    interactingWith.StartInteraction(this, () =>
                    {
                        interactTarget = null;
                        if (interactingWith.animName != null && !interactingWith.animName.Equals(string.Empty))
                        {
                            anim.SetTrigger("animIdle");
                            anim.ResetTrigger(interactingWith.animName);
                            SetSpeed(baseSpeed);
                        }
                        interactingWith = null;
                    }, () =>
                    {
                        if (interactingWith.animName != null && !interactingWith.animName.Equals(string.Empty))
                        {
                            anim.SetTrigger("animIdle");
                            anim.ResetTrigger(interactingWith.animName);
                            SetSpeed(baseSpeed);
                        }
                        interactingWith = null;
                    });
                }
            }
            else if (interactingWith != null && !interactingWith.autoHold)
            {
                // Letting go of Space ends hold-type interactions. Interactions with autoHold keep
                // running without the key.
                interactingWith.CancelInteraction();
                interactingWith = null;
            }

            if (Input.GetKey(KeyCode.Mouse0) && freezeUntil < Time.time && purchasedBroom)
            {
                // A drawn broom attacks. Otherwise it is drawn only with empty hands. Each action
                // freezes input for 1.25 s.
                if (drawnBroom)
                {
                    anim.SetTrigger("animSwordUse");
                    freezeUntil = Time.time + 1.25f;
                }
                else if (!handFull)
                {
                    anim.SetTrigger("animSwordDraw");
                    freezeUntil = Time.time + 1.25f;
                    // The broom mesh appears and drawnBroom becomes true 0.75 s into the draw
                    // animation.
                    StartCoroutine(EnableIn(myBroom, true, .75f));
                }
            }
            if (Input.GetKey(KeyCode.Mouse1) && drawnBroom && freezeUntil < Time.time)
            {
                anim.SetTrigger("animSwordSheat");
                freezeUntil = Time.time + 1.25f;
                // Hides the broom and clears drawnBroom 1.1 s into the sheathe animation.
                StartCoroutine(EnableIn(myBroom, false, 1.1f));
            }
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SceneManager.LoadScene("main_menu");
            }
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag.Equals("Projectile"))
        {
            // Retagging makes each projectile hit at most once. Only impacts faster than 1 unit
            // per second cause damage.
            other.gameObject.tag = "Untagged";
            if (other.relativeVelocity.magnitude > 1)
            {
                Damage(dmgDishes);
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        Interactable i = other.GetComponent<Interactable>();
        if (i != null && i.IsDoable(this))
        {
            // Among the overlapping doable interactables, the strictly highest prio wins. On equal
            // prio, the first one seen this step stays.
            if (interactTarget == null || interactTarget.prio < i.prio)
            {
                interactTarget = i;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Interactable i = other.GetComponent<Interactable>();
        // Walking out of the trigger of the object being used cancels that interaction.
        if (i != null && i == interactingWith)
        {
            interactingWith.CancelInteraction();
        }
    }

    private void UpdateInteractText()
    {
        if (interactTarget == null)
        {
            pickupText.text = string.Empty;
        }
        else 
        {
            pickupText.text = interactTarget.GetText(this);
        }
    }

    private void Damage(float dmg)
    {
        health -= dmg;
        lastDmg = Time.time;
        // Health below 0.01 is treated as dead. The hit sound is skipped, because Update plays the
        // death sound instead.
        if (health < 0.01f) 
        {
            health = 0;
        }
        else
        {
            hitSound.Play();
        }
    }

    public void SetSpeed(float speed)
    {
        this.speed = speed;
    }

    public float GetSpeed()
    {
        return speed;
    }

    public float GetBaseSpeed()
    {
        return baseSpeed;
    }

    public float GetDifficulty()
    {
        // Grows by 1 every 10 seconds since level load and by 1 per 5 units of workstation
        // progress. Example: base 1, 30 s, progress 10, modifier 1 gives (1+3+2)*1 = 6.
        return (baseDifficulty + (Time.timeSinceLevelLoad / 10.0f) + (workstation.progress / 5.0f)) * difficultyModifier;
    }

    IEnumerator DeathDelay()
    {
        // After 2 s, the alpha rises linearly from 0 to 1 over one second, sampled per fixed
        // update. It is then set to exactly 1, because the loop stops just short of it.
        yield return new WaitForSeconds(2);
        float begin = Time.time;
        while (Time.time - begin < 1)
        {
            deathCanvas.alpha = Time.time - begin;
            yield return new WaitForFixedUpdate();
        }
        deathCanvas.alpha = 1;
    }

    IEnumerator EnableIn(MeshRenderer rend, bool state, float time)
    {
        yield return new WaitForSeconds(time);
        rend.enabled = state;
        // Broom state and mesh visibility change together, so drawnBroom only flips when the mesh
        // does.
        drawnBroom = state;
    }

    public bool IsAttacking()
    {
        // Checks only animator layer 0.
        return anim.GetCurrentAnimatorStateInfo(0).IsName("Anim_Char_Sword_Slashing");
    }

    /// <summary>
    /// Shared by death and by the Workstation win. It sets the result text and starts the delayed
    /// fade.
    /// </summary>
    public void GameEnd(string reason)
    {
        deathText.text = reason;
        lost = true;
        StartCoroutine(DeathDelay());
    }
}
