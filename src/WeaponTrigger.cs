/*
 * A weapon hitbox that applies WeaponAttack damage to the enemy when it touches one of the enemy's
 * colliders while its owner can deal damage.
 */
using UnityEngine;

public class WeaponTrigger : MonoBehaviour
{
	public CombatBehaviour combat;
	private CombatBehaviour enemyController;
	public int WeaponAttack;
    public float DistanceForDistantAttack;

    public void SetUp(CombatBehaviour combat)
    {
		if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Tutorial")
		{
			// Outside the tutorial the attack comes from the current level's weaponAttack. The
			// tutorial keeps the inspector value.
			WeaponAttack = GameController.instance.database.world.levels[GameController.instance.database.currentLevel].weaponAttack;
		}
        this.combat = combat;
        enemyController = this.combat.enemy;
    }
	void OnTriggerEnter(Collider enemy)
	{
		// didDamage limits one hit per swing even when several of the enemy's colliders enter.
		if(combat.canDamage && combat.didDamage == false && enemy.transform.IsChildOf(enemyController.transform))
		{
			enemyController.TakeDamage(WeaponAttack);
			combat.didDamage = true;
		}
	}
}
