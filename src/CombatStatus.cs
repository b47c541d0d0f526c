/*
 * Holds a fighter's health, stamina and spell points and reports them through UIBarUpdate events.
 * Once the fighter has started, Update regenerates stamina and spell points up to their maxima. It
 * fires the bar events only when a value has drifted past its update offset since the last report.
 * Combat code spends stamina with HasStamina, spends a full spell bar with CanMagic, and lowers
 * health with TakeDamage, which raises OnDeath at zero or below.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

[System.Serializable]
public class CombatStatus : MonoBehaviour
{
    [SerializeField]
    int currentHp;
    [SerializeField]
    public int maxHp;
    [SerializeField]
    public float maxSpellPoints;
    [SerializeField]
    public float currentSpellPoints;
    [SerializeField]
    public float spellPointsPerSecond;
    [SerializeField]
    public float spellPointsLastUpdate;
    [SerializeField]
    public float spellPointsUpdateOffset;
    [SerializeField]
    float currentStamina;
    [SerializeField]
    public float maxStamina;
    [SerializeField]
    float staminaUpdateOffset;
    [SerializeField]
    float staminaLastUpdate;
    [SerializeField]
    float staminaPerSecond;
    public int Attack;
    public float StaminaAttack;
    public float StaminaRoll;
    public UnityEvent OnDeath;
    public UIBarUpdate OnHpChanged;
    public UIBarUpdate OnStaminaChanged;
    public UIBarUpdate OnSpellPointsChanged;
    CombatBehaviour combat;

    void Start()
    {
        combat = GetComponent<CombatBehaviour>();
        #region
        // In the Tutorial scene the serialized starting values are kept instead of being reset.
        if (SceneManager.GetActiveScene().name != "Tutorial")
        {
            currentHp = maxHp;
            currentStamina = maxStamina;
            currentSpellPoints = 0;
        }
        #endregion
        // Seeding the last reported stamina keeps the first Update from firing a needless bar
        // event.
        staminaLastUpdate = currentStamina;
        if (OnHpChanged != null)
        {
            OnHpChanged.Invoke(currentHp, maxHp);
        }
        if (OnStaminaChanged != null)
        {
            staminaLastUpdate = currentStamina;
            OnStaminaChanged.Invoke(currentStamina, maxStamina);
        }
    }

    void Update()
    {
        if (!combat.started)
            return;
        // Regeneration is clamped: at 98 of 100, with 5 per second and a one-second frame, stamina
        // stops at 100 rather than 103.
        if (currentStamina < maxStamina)
        {
            currentStamina += staminaPerSecond * Time.deltaTime;
            if (currentStamina > maxStamina)
            {
                currentStamina = maxStamina;
            }
        }
        if (currentSpellPoints < maxSpellPoints)
        {
            currentSpellPoints += spellPointsPerSecond * Time.deltaTime;
            if (currentSpellPoints > maxSpellPoints)
            {
                currentSpellPoints = maxSpellPoints;
            }
        }
        // Reports are throttled: with an offset of 5 and 50 last reported, the bar updates only
        // once stamina passes 55 or falls below 45.
        if (currentStamina > staminaLastUpdate + staminaUpdateOffset || currentStamina < staminaLastUpdate - staminaUpdateOffset)
        {
            if (OnStaminaChanged != null)
            {
                staminaLastUpdate = currentStamina;
                OnStaminaChanged.Invoke(currentStamina, maxStamina);
            }
        }
        if (currentSpellPoints > spellPointsLastUpdate + spellPointsUpdateOffset || currentSpellPoints < spellPointsLastUpdate - spellPointsUpdateOffset)
        {
            if (OnSpellPointsChanged != null)
            {
                spellPointsLastUpdate = currentSpellPoints;
                OnSpellPointsChanged.Invoke(currentSpellPoints, maxSpellPoints);
            }
        }


    }

    public void TakeDamage(int damage)
    {
        // Zero or negative damage is ignored, so this can never heal.
        if (damage > 0)
        {
            currentHp -= damage;
            Debug.Log("damage of: " + damage);
            if (OnHpChanged != null)
            {
                OnHpChanged.Invoke(currentHp, maxHp);
            }

            // CombatBehaviour.Die listens on OnDeath.
            if (currentHp <= 0)
            {
                if (OnDeath != null)
                    OnDeath.Invoke();
            }
        }
    }

    public bool HasStamina(float stamina)
    {
        // Checks and spends in one call. With 30 stamina, a cost of 25 returns true and leaves 5,
        // while a cost of 40 returns false and spends nothing.
        if (currentStamina >= stamina)
        {
            currentStamina -= stamina;
            if (currentStamina > staminaLastUpdate + staminaUpdateOffset || currentStamina < staminaLastUpdate - staminaUpdateOffset)
            {
                if (OnStaminaChanged != null)
                {
                    staminaLastUpdate = currentStamina;
                    OnStaminaChanged.Invoke(currentStamina, maxStamina);
                }
            }
            return true;
        }
        else return false;
    }

    public bool CanMagic()
    {
        // Needs the bar above 98% full. Success empties it and reports the empty bar at once, so
        // each spell costs a whole bar.
        if (currentSpellPoints / maxSpellPoints > 0.98f)
        {
            currentSpellPoints = 0;
            if (OnSpellPointsChanged != null)
            {
                spellPointsLastUpdate = currentSpellPoints;
                OnSpellPointsChanged.Invoke(currentSpellPoints, maxSpellPoints);
            }
            return true;
        }
        else return false;
    }

    public int GetHp()
    {
        return currentHp;
    }
}
