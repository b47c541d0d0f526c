/*
 * Connects the health, stamina and spell bars to a CombatStatus, using the parent's when none is
 * assigned. It adds listeners to the status UIBarUpdate events and creates any event that is
 * missing. Each listener fills its image to current over max.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameUI : MonoBehaviour
{
    public CombatStatus status;
    public Image hp;
    public Image stamina;
    public Image spellL;
    public Image spellR;
    public Color canSpell;
    public Color cannotSpell;
    void Start()
    {
        if (status == null)
            status = transform.parent.GetComponent<CombatStatus>();
        if (hp != null)
        {
            if (status.OnHpChanged == null)
                status.OnHpChanged = new UIBarUpdate();
            status.OnHpChanged.AddListener(UpdateHP);
        }
        if (stamina != null)
        {
            if (status.OnStaminaChanged == null)
                status.OnStaminaChanged = new UIBarUpdate();
            status.OnStaminaChanged.AddListener(UpdateStamina);
        }
        if (spellR != null)
        {
            // Only the event is ensured here. The spell listener is registered under spellL and
            // refreshes spellR too.
            if (status.OnSpellPointsChanged == null)
                status.OnSpellPointsChanged = new UIBarUpdate();

        }
        if (spellL != null)
        {
            if (status.OnSpellPointsChanged == null)
                status.OnSpellPointsChanged = new UIBarUpdate();
            status.OnSpellPointsChanged.AddListener(UpdateSpellPoins);
        }

    }

    public void UpdateHP(float current, float max)
    {
        hp.fillAmount = current / max;
    }

    public void UpdateStamina(float current, float max)
    {
        stamina.fillAmount = current / max;
    }

    public void UpdateSpellPoins(float current, float max)
    {
        spellL.fillAmount = current / max;
        // The 0.98 threshold matches CombatStatus.CanMagic, so the colour shows when a spell can
        // be cast.
        spellL.color = spellL.fillAmount > 0.98 ? canSpell : cannotSpell;
        if (spellR == null) return;
        spellR.fillAmount = current / max;
        spellR.color = spellR.fillAmount > 0.98 ? canSpell : cannotSpell;
    }
}
