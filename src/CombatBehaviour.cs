/*
 * Base class for both fighters. SetupBase wires up the Animator, CombatStatus, a spawned weapon
 * and sound clips, and hooks Die to the status death event. Attacks spend stamina and pick a far
 * or close animation by distance, and public hooks toggle the attacking flag and the damage
 * window, with rotation locked while the window is open. Each instance holds the opposing fighter
 * in enemy, through which it deals magic damage and warns that fighter to dodge.
 */
using UnityEngine;

public class CombatBehaviour : MonoBehaviour
{
    public bool isAI;
    protected Animator anim;
    /// <summary>
    /// This is the opposing fighter. It must be set before Attack or any damage call, because they
    /// read its position or its weapon.
    /// </summary>
    public CombatBehaviour enemy;
    public CharacterMovement player;
    public CombatStatus status;
    public bool dead;
    public bool started;
    public bool canDamage;
    public bool didDamage;
    public bool attacking;
    public bool beingDamaged;
    public int numberOfFarAttacks;
    public int numberOfCloseAttacks;
    public int staminaPerSecond;
    public WeaponTrigger weapon;
    public Transform weaponSlot;
    public GameObject weaponObject;
    protected AudioSource audio;
    public AudioClip[] damageSounds;
    public AudioClip[] swordSwishes;
    public AudioClip[] rolls;
    public GameObject damageText;
    public Transform damagetextInstantiatePos;

    public void SetupBase()
    {
        // While started is false, CombatStatus regeneration and the AI's decisions stay idle.
        started = false;
        player = GetComponent<CharacterMovement>();
        anim = GetComponent<Animator>();
        status = GetComponent<CombatStatus>();
        // weaponObject must be assigned first. The copy is parented to weaponSlot with a zeroed
        // local position and rotation, so it sits exactly at the slot.
        GameObject wp = Instantiate(weaponObject, Vector3.zero, Quaternion.identity, weaponSlot);
        wp.transform.localPosition = Vector3.zero;
        wp.transform.localRotation = Quaternion.Euler(Vector3.zero);
        weapon = GetComponentInChildren<WeaponTrigger>();
        
        audio = GetComponent<AudioSource>();
        swordSwishes = Resources.LoadAll<AudioClip>("Audios/Swishes");
        damageSounds = Resources.LoadAll<AudioClip>("Audios/Damage");
        rolls = Resources.LoadAll<AudioClip>("Audios/Roll");
        // The event is created on demand so that Die can always be attached.
        if (status.OnDeath == null)
            status.OnDeath = new UnityEngine.Events.UnityEvent();
        status.OnDeath.AddListener(Die);
    }

    public void Attack()
    {
        // HasStamina both checks and spends, so a refused attack costs nothing and an allowed one
        // has already paid.
        if (status.HasStamina(status.StaminaAttack))
        {
            if (Vector3.Distance(transform.position, enemy.transform.position) > weapon.DistanceForDistantAttack)
            {
                // Integer Range excludes its maximum, so with numberOfFarAttacks 3 the ID is 0, 1
                // or 2.
                anim.SetInteger("AttackID", UnityEngine.Random.Range(0, numberOfFarAttacks));
                anim.SetTrigger("Attack");

            }
            else
            {
                anim.SetInteger("CloseAttackID", UnityEngine.Random.Range(0, numberOfCloseAttacks));
                anim.SetTrigger("CloseAttack");
            }
        }
        else return;
    }

    /// <summary>
    /// Opens the hit window for a fresh swing, and stops turning so the swing keeps its direction.
    /// </summary>
    public void ActiveDamageTrigger()
    {
        canDamage = true;
        didDamage = false;
        player.canRotate = false;
    }

    public void ResetDamageTrigger()
    {
        canDamage = false;
        didDamage = false;
        // Turning returns 0.75 s after the window closes.
        Invoke("EnableRotation", 0.75f);
    }

    void EnableRotation()
    {
        player.canRotate = true;
    }

    public void OnAttackStart()
    {
        attacking = true;
    }

    public void OnAttackEnd()
    {
        attacking = false;
    }

    public void PlaySwishSound()
    {
        if(GameController.instance.sound)
        audio.PlayOneShot(swordSwishes[UnityEngine.Random.Range(0, swordSwishes.Length)], 0.15f);
    }

    public virtual void TakeDamage(int damage)
    {
        // Being hit ends any attack and clears the queued attack and roll triggers. Those triggers
        // would otherwise stay set and fire after the damage animation.
        OnAttackEnd();
        beingDamaged = true;
        canDamage = false;
        player.canRotate = true;     
        anim.SetTrigger("Damage");
        anim.ResetTrigger("Attack");
        anim.ResetTrigger("CloseAttack");
        anim.ResetTrigger("Roll_R");
        anim.ResetTrigger("Roll_B");
        anim.ResetTrigger("Roll_L");
        if (GameController.instance.sound)
            audio.PlayOneShot(damageSounds[UnityEngine.Random.Range(0, damageSounds.Length)], 0.3f);
        
    }

    public void TakeMagicalDamage()
    {
        // Same reaction as TakeDamage, except that beingDamaged is left unchanged and no damage
        // sound plays.
        OnAttackEnd();
        canDamage = false;
        player.canRotate = true;
        anim.SetTrigger("Damage");
        anim.ResetTrigger("Attack");
        anim.ResetTrigger("CloseAttack");
        anim.ResetTrigger("Roll_R");
        anim.ResetTrigger("Roll_B");
        anim.ResetTrigger("Roll_L");
        // Damage is 0.85 to 3.6 times the opponent's weapon attack, truncated, so WeaponAttack 10
        // gives 8 to 36.
        int d = (int)(UnityEngine.Random.Range(0.85f, 3.6f) * enemy.weapon.WeaponAttack);
        GameObject g = Instantiate(damageText, damagetextInstantiatePos.position, Quaternion.identity);
        g.name = d.ToString();
        status.TakeDamage(d);
    }

    public void letEnemyTryAvoidAttack(string trigger = "")
    {
        // Dodges are offered only within 4.5 units. The base AvoidAttack does nothing, so only
        // fighters that override it react.
        if (Vector3.Distance(transform.position, enemy.transform.position) < 4.5f)
            enemy.AvoidAttack(trigger);
    }

    public virtual void AvoidAttack(string trigger = "")
    {

    }

    public virtual void ShowEndLevelUI()
    {

    }
    protected void DoMagicDamage()
    {
        enemy.TakeMagicalDamage();
    }
    public void PlayRollSound()
    {
        if (GameController.instance.sound)
            audio.PlayOneShot(rolls[UnityEngine.Random.Range(0, rolls.Length)], 0.2f);
    }

    public void GotUp()
    {
        beingDamaged = false;
    }
    /// <summary>
    /// Runs through status.OnDeath, and the end screen appears 0.6 s later through the overridable
    /// ShowEndLevelUI.
    /// </summary>
    public virtual void Die()
    {
        dead = true;
        anim.SetBool("Alive", false);
        Invoke("ShowEndLevelUI", .6f);
    }

}
