/*
 * Drives the enemy fighter. It reads its tuning from GameController's enemy setup when that
 * exists, then on a timer rolls whether to attack when it is close to the player. It also randomly
 * dodges attacks it is warned about and applies its own randomized damage when hit. Start must run
 * SetupBase before touching weapon, because the weapon is found there.
 */
using UnityEngine;
using UnityEngine.Events;

public class AICombatBehaviour : CombatBehaviour
{
    public int attackChance;
    public string[] avoidNames;
    public float TimeCanAttack;
    public float attackDelay;
    public float attackThreshold;
    public int avoidAttackChance = 50;
	// Use this for initialization
	void Start ()
    {
        // Without a GameController, the values set in the inspector stay in use.
        if (GameController.instance != null)
        {
            weaponObject = Resources.Load<GameObject>(GameController.instance.player.weapon);
            status.maxHp = GameController.instance.enemy.hp;
            avoidAttackChance = GameController.instance.enemy.avoidChance;
            attackDelay = GameController.instance.enemy.attackDelay;
            attackChance = GameController.instance.enemy.attackChance;
            attackThreshold = GameController.instance.enemy.attackThreshold;
        }
        SetupBase();
        weapon.gameObject.layer = LayerMask.NameToLayer("EnemyWeapon");
        weapon.SetUp(this);
        enemy = FindObjectOfType<PlayerCombatBehaviour>();
    }
	
	
    public override void AvoidAttack(string trigger = "")
    {
        // Each roll is an integer from 0 to 99, and the two rolls are separate. With
        // avoidAttackChance 50 and a trigger given, the trigger plays half the time, a random
        // avoidNames entry a quarter of the time, and nothing plays a quarter of the time. An
        // empty trigger always falls through to the second roll.
        if (UnityEngine.Random.Range(0, 100) < avoidAttackChance && trigger!=string.Empty)
        {
            anim.SetTrigger(trigger);
        }
        else if(UnityEngine.Random.Range(0, 100) < avoidAttackChance)
        anim.SetTrigger(avoidNames[UnityEngine.Random.Range(0, avoidNames.Length)]);
    }

    public override void TakeDamage(int damage)
    {
        base.TakeDamage(damage);
        // The applied damage comes from the player's weapon, not from the parameter, which only
        // reaches the base reaction. WeaponAttack 20 gives 18 to 29 after truncation.
        int d = (int)UnityEngine.Random.Range(enemy.weapon.WeaponAttack * 0.9f, enemy.weapon.WeaponAttack * 1.45f);
        // The spawned text object's name carries the number, which DamageTextBehaviour displays.
        GameObject g = Instantiate(damageText, damagetextInstantiatePos.position, Quaternion.identity);
        g.name = d.ToString();
        status.TakeDamage(d);

    }
    void Update()
    {
        if (enemy.dead || Time.timeScale == 0 || started==false)
            return;
        // One decision is made per timer expiry. An attack, which may still be refused for lack of
        // stamina, waits attackDelay before the next decision. A failed roll, an ongoing attack or
        // being more than 4 units away retries after attackThreshold.
        if (Time.time >= TimeCanAttack)
        {
            if (UnityEngine.Random.Range(0,100)<attackChance && !attacking && Vector3.Distance(enemy.transform.position, transform.position) < 4)
            {
                Attack();
                TimeCanAttack = Time.time + attackDelay;
            }
            else
            TimeCanAttack = Time.time + attackThreshold;
        }
    }
    public override void Die()
    {
        
        base.Die();
    }

    public override void ShowEndLevelUI()
    {
        Instantiate(Resources.Load<GameObject>("CanvasWinner"), Vector3.zero, Quaternion.identity);
    }
}
