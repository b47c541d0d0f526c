/// <summary>
/// Serializable enemy tuning that AICombatBehaviour copies into itself at start.
/// </summary>
[System.Serializable]
public class EnemySetup
{
    public int hp;
    public float attackDelay;
    public float attackThreshold;
    public int avoidChance;
    public int attackChance;
}
