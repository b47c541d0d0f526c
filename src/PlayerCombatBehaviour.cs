/*
 * The player side of a fight. At Start it loads level-based stats and the weapon, then it triggers
 * animations when stamina allows, takes randomised damage from the enemy weapon, slows time on a
 * dodge and casts the spell chosen by getSpell. Slow motion ends through a coroutine counting real
 * time, or directly through NormalizeTime.
 */
using UnityEngine;
using System.Collections;

public class PlayerCombatBehaviour : CombatBehaviour
{
    
    public float waitingTime;
    public float timeToNormalize;
    public float slowDownFactor;
    public Spell[] spells;
    Spell toBeSpawned;
    public Transform cameraPosition;
    public Transform cameraLookTarget;
    // Use this for initialization
    void Start()
    {
        started = false;
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Tutorial" && GameController.instance != null)
        {
            // Player max hp is 70% of the level enemy's hp, truncated: enemy hp 100 gives 70.
            status.maxHp = (int)(GameController.instance.database.world.levels[GameController.instance.database.currentLevel].enemy.hp * .7);
            status.maxStamina = GameController.instance.player.stamina;
            weaponObject = Resources.Load<GameObject>(GameController.instance.player.weapon);
        }

        SetupBase();
        weapon.gameObject.layer = LayerMask.NameToLayer("PlayerWeapon");
        weapon.SetUp( this);
        enemy = FindObjectOfType<AICombatBehaviour>();
    }
    public void DoAction(string animatorTrigger,float staminaNeeded)
    {
        if (status.HasStamina(staminaNeeded))
        {
            anim.SetTrigger(animatorTrigger);
        }
    }
    public override void AvoidAttack(string trigger = "")
    {
        SlowDownTime();
       
    }
    private void SlowDownTime()
    {
        Time.timeScale = slowDownFactor;
        // The physics step scales with timeScale: a slowDownFactor of 0.2 gives 0.004 s.
        Time.fixedDeltaTime = Time.timeScale * .02f;
        timeToNormalize = Time.time + waitingTime;
        StartCoroutine("WaitToNormalizaTime");
    }
    public override void TakeDamage(int damage)
    {
        base.TakeDamage(damage);
        // damage only reaches the base call. The amount applied is 90% to 140% of the enemy weapon
        // attack, so attack 10 gives a value from 9 to 14, truncated to an int.
        int damageTaken = (int)Random.Range(enemy.weapon.WeaponAttack * .9f, enemy.weapon.WeaponAttack * 1.4f);
        GameObject text = Instantiate(damageText, damagetextInstantiatePos.position, Quaternion.identity);
        text.name = damageTaken.ToString();
        status.TakeDamage(damageTaken);
    }
    public void NormalizeTime()
    {
        
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
        // Stopping by name only works because SlowDownTime started the coroutine with the same
        // string.
        StopCoroutine("WaitToNormalizaTime");

    }
    IEnumerator WaitToNormalizaTime()
    {
        // Adding unscaled delta makes waitingTime count in real seconds, not slowed game time.
        float t = Time.time;
        while (t < timeToNormalize)
        {
            t += Time.unscaledDeltaTime;
            yield return null;
        }
        NormalizeTime();
    }
    public void getSpell(string s)
    {
        for (int i = 0; i < spells.Length; i++)
        {
            // If names repeat, the last match wins. With no match, toBeSpawned keeps its previous
            // spell.
            if(spells[i].name.Equals( s))
            {
                toBeSpawned = spells[i];
            }
        }
    }
    public void CastSpell()
    {
        Debug.Log("cast spell");
        // Both delayed steps recheck beingDamaged, so a hit during the delay cancels the effect or
        // the damage.
        if(!beingDamaged)
        {
            Invoke("InstantiateFx", toBeSpawned.delayInstantiate);
            Invoke("DoMagicalDamage", toBeSpawned.delayDamage);
        }
    }
    void InstantiateFx()
    {
        if (!beingDamaged)
        {
            Instantiate(toBeSpawned.prefab, toBeSpawned.position.position, toBeSpawned.position.rotation);
        }
    }
    void DoMagicalDamage()
    {
        if (!beingDamaged)
        {
            DoMagicDamage();
        }
    }

    public override void Die()
    {
        base.Die();
    }
    public override void ShowEndLevelUI()
    {
        Instantiate(Resources.Load<GameObject>("CanvasLoser"),Vector3.zero,Quaternion.identity);
    }
}
