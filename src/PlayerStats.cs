/*
 * Player-specific stats. OnGUI writes the health, armour, damage and level texts and the health
 * bar fill. LateUpdate handles death once: it raises onDeathEvent, plays the death trigger, shows
 * the death canvas, drops focus and retags the object. Once animDuration has passed after death,
 * it freezes the game. PlayerManager.Awake sets timeScale back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStats : CharacterStats
{
    public Canvas onDeathCanvas;

    protected override void OnGUI()
    {
        if (hpStatScreen != null && armourStatScreen != null && dmgStatScreen != null && lvlStatScreen != null)
        {
            hpStatScreen.text = ((int)currentHealth).ToString() + " / " + ((int)actualHealth).ToString();
            armourStatScreen.text = ((int)actualArmour).ToString();
            dmgStatScreen.text = ((int)actualDamage).ToString();
            lvlStatScreen.text = level.ToString() + " - " + currentLevelXp + " / " + currentXpToLevel;
        }

        // For example, 30 of 120 health fills a quarter of the bar.
        float healthPercent = (currentHealth / actualHealth);

        healthBar.fillAmount = healthPercent;

        // Only non-player objects hide their UI once timeUntillHide has passed since the last
        // attack.
        if (Time.time >= lastAttackTime + timeUntillHide && gameObject.tag != "Player")
        {
            UI.gameObject.SetActive(false);
        }

    }

    private void LateUpdate()
    {
        if (currentHealth <= 0f)
        {
            regen = 0;
            // eventDone keeps onDeathEvent to a single raise, even though health stays at or below
            // zero.
            if (onDeathEvent != null && eventDone == false)
            {
                eventDone = true;
                onDeathEvent();
            }


            Animator anim = gameObject.GetComponentInChildren<Animator>();

            if (isDead == false)
            {
                anim.SetTrigger("onOurDeath");
                onDeathCanvas.gameObject.SetActive(true);
                gameObject.GetComponent<MotorBehaviour>().defocus();
                // Retagging stops tag checks for "Player" from matching this object after death.
                gameObject.tag = "deadPlayer";
                isDead = true;
            }
        }

        if (isDead == true)
        {
            timer += Time.deltaTime;
            if (timer >= animDuration)
            {
                Time.timeScale = 0.0f;
            }
        }
    }

    /// <summary>
    /// Adds to xpOffset, so an overflow still waiting there keeps its XP.
    /// </summary>
    public void questXp(int amount)
    {
        xpOffset += amount;
    }
}
