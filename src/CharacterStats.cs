/*
 * Keeps a character's health, damage, armour, experience and level, together with the world-space
 * health bar that shows them. Start copies the starting values and builds the bar on a world-space
 * canvas. After that, Update banks pending experience, regenerates health and moves the bar, while
 * OnGUI fills the bar and carries out death. refreshEquipment is where base values, level and the
 * equipped weapon, armour and tome become actualHealth, actualDamage and actualArmour, so
 * level-ups and equipment changes call it. Damage dealt through outDamage also counts as
 * experience for the attacker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.AI;
public class CharacterStats : MonoBehaviour
{

    /// <summary>
    /// Both callbacks are public delegate fields that are invoked directly, and each invocation
    /// checks for null first.
    /// </summary>
    public delegate void OnDeath();
    public delegate void OnEquipChange(Item weapon);
    /// <summary>
    /// Seconds without a hit before OnGUI hides a non-player's health bar again.
    /// </summary>
    protected float timeUntillHide = 2f;

    public Transform UiTarget;
    public GameObject UiPrefab;
    protected Transform UI;
    protected Image healthBar;
    private Canvas dynamicUI;

    protected float regen = 0.5f;
    protected float lastAttackTime;


    public Text statsScreen;
    public Text hpStatScreen;
    public Text armourStatScreen;
    public Text dmgStatScreen;
    public Text lvlStatScreen;
    //setting
    public float startingDamage;
    protected float flatDamage;
    public float startingHealth;
    protected float flatHealth;
    protected float currentHealth;
    protected float itemRegen;
    public float startingArmour;
    protected float flatArmour;
    public OnDeath onDeathEvent;
    protected bool eventDone;
    public OnEquipChange refreshEquipmentEvent;

    public Transform rightHand;
    public Transform backBone;
    public Item inHand;
    public Item onBack;
    protected Item equippedWeapon;
    protected Item equippedTome;
    protected Item equippedArmour;
    protected keyMaker keyManager;
    protected Item consumeable;
    protected float tempRegen;
    public float actualDamage;
    protected float actualHealth;
    protected float actualArmour;
    /// <summary>
    /// Experience still owed after a level-up. Update spends it at most one level per frame.
    /// </summary>
    protected int xpOffset;
    protected int currentLevelXp;
    /// <summary>
    /// Grows by 50 times the new level on each level-up: 200, then 250, 350, 500.
    /// </summary>
    protected int currentXpToLevel = 200;
    /// <summary>
    /// Each level adds 14% of the base health and damage in refreshEquipment.
    /// </summary>
    protected float levelScaleConstant = 0.14f;
    protected int level;

    protected bool isDead;
    /// <summary>
    /// Seconds from death until OnGUI destroys the bar and the object.
    /// </summary>
    protected float animDuration = 10;
    protected float timer;

    // Start is called before the first frame update
    void Start()
    {
        flatDamage = startingDamage;
        flatHealth = startingHealth;
        currentHealth = flatHealth;
        flatArmour = startingArmour;
        refreshEquipment();
        keyManager = FindObjectOfType<keyMaker>();
        //find the geenric canvas that will be used to display health bars
        foreach(Canvas canvas in FindObjectsOfType<Canvas>())
        {
            // The first world-space canvas gets the bar and ends Start. If the prefab or target is
            // missing, each world-space canvas logs the message instead.
            if(canvas.renderMode == RenderMode.WorldSpace)
            {
                dynamicUI = canvas;
                // The tag check runs first, so a player takes this branch and keeps its bar
                // visible from the start.
                if(UiPrefab != null && UiTarget != null && gameObject.tag == "Player")
                {
                    UI = Instantiate(UiPrefab.transform, canvas.transform);
                    // The fill Image is expected as the prefab's first child.
                    healthBar = UI.transform.GetChild(0).GetComponent<Image>();
                    UI.gameObject.SetActive(true);
                    return;
                }
                else if (UiPrefab != null && UiTarget != null)
                {
                    UI = Instantiate(UiPrefab.transform, canvas.transform);
                    healthBar = UI.transform.GetChild(0).GetComponent<Image>();
                    //inactive in the beggining, will only be toggled if shot with this player as target
                    UI.gameObject.SetActive(false);
                    return;
                }
                else
                {
                    Debug.Log("UIprefab or UItarget are missing.");
                }
            }
        }
        return;
    }

    // Update is called once per frame
    void Update()
    {
        //calculate level
        if(currentLevelXp > currentXpToLevel)
        {
            // An overfilled bar levels up directly, and the excess is dropped because levelUp sets
            // currentLevelXp to zero.
            levelUp();
        }
        // Pending xpOffset beyond what fills the bar causes one level-up and carries the rest to
        // the next frame; otherwise all of it is added. Example: xpToLevel 250, levelXp 200 and
        // offset 120 leave 70 in the offset and level up.
        if(xpOffset > (currentXpToLevel - currentLevelXp))
        {
            xpOffset -= (currentXpToLevel - currentLevelXp);
            levelUp();
        }
        else
        {
            currentLevelXp += xpOffset;
            xpOffset = 0;
        }
        //align UI with markPlayer
        UI.position = Vector3.Lerp(UI.position, UiTarget.position, 0.1f);
        //regenHealthOnTime if alive and health below max
        if(currentHealth < actualHealth && !isDead)
        {
            // Regeneration sums the base, potion and item rates per second, so 0.5 + 2 + 1 heals
            // 3.5 per second.
            currentHealth += (regen + tempRegen + itemRegen) * Time.deltaTime;
        }
        //regen shouldnt exceed max health
        if(currentHealth > actualHealth)
        {
            // The clamp also trims health when unequipping lowers actualHealth through
            // refreshEquipment.
            currentHealth = actualHealth;
        }
    }
    //reload stats when leveling
    private void levelUp()
    {
        // Records whether health was full before refreshEquipment raises actualHealth. A full
        // character stays full, while a damaged one keeps its current health.
        bool maxed = false;
        if (currentHealth == actualHealth)
        {
            maxed = true;
        }
        level++;
        currentLevelXp = 0;
        currentXpToLevel += (50 * level);
        refreshEquipment();
        if (maxed)
        {
            currentHealth = actualHealth;
        }
    }
   
    /// <summary>
    /// Runs every GUI event, possibly several times a frame, so the death timer counts from the
    /// time of death rather than adding up frames.
    /// </summary>
    protected virtual void OnGUI()
    {
        //adjust health bar
        float fillvalue = currentHealth / actualHealth;
        // Unity clamps fillAmount to 0..1, so zero or negative health shows an empty bar.
        healthBar.fillAmount = fillvalue;
        //if in 2 seconds no attack received, disable modifyable prefab
        if(Time.time >= (lastAttackTime + timeUntillHide) && gameObject.tag != "Player")
        {
            // The tag test keeps player bars from being hidden.
            UI.gameObject.SetActive(false);
        }
        //conditions for death
        if (currentHealth <= 0)
        {
            //stop hp regeneration
            regen = 0f;
            //if there is an event on death trigger it
            if (onDeathEvent != null && !eventDone)
            {
                // eventDone makes onDeathEvent fire once, because OnGUI reaches this branch on
                // every call after death.
                eventDone = true;
                Debug.Log("eventCall");
                onDeathEvent();
            }
            // remove scripts that shouldnt be operating anymore
            MotorBehaviour motor = gameObject.GetComponent<MotorBehaviour>();
            MovementBehaviour movement = gameObject.GetComponent<MovementBehaviour>();
            if (motor != null)
            {
                // Removing the motor and movement components stops further control. These lookups
                // repeat on each call but find nothing after the first.
                Destroy(motor);
            }
            if (movement != null)
            {
                Destroy(movement);
            }
            Animator anim = gameObject.GetComponentInChildren<Animator>();
            // isDead guards the one-time steps: the death trigger, removing the NavMeshAgent and
            // collider, and recording the time of death.
            if (!isDead)
            {
                anim.SetTrigger("onOurDeath");
                Destroy(gameObject.GetComponent<NavMeshAgent>());
                Destroy(gameObject.GetComponent<Collider>());
                isDead = true;
                timer = Time.time;
            }
        }
        if (isDead)
        {
            //after death time up for displaying erase everything
            // After animDuration seconds the bar and the character are destroyed.
            if (Time.time - timer >= animDuration)
            {
                // The bar sits on the shared canvas rather than under this object, so it has to be
                // destroyed separately.
                Destroy(UI.gameObject);
                Destroy(gameObject);
            }

        }

    }
    //refresh character the when equipment changes
    private void refreshEquipment()
    {
        //calculate the initial numbers
        float damageCounter = 0;
        float armourCounter = 0;
        float healthCounter = 0;
        float healthMult = 0;
        float regenerationCounter = 0;
        // The branches cover every combination of weapon, armour and tome, checked from all three
        // down to one. With nothing equipped, all counters stay zero.
        if(equippedWeapon != null && equippedArmour != null && equippedTome != null)
        {
            damageCounter += (equippedWeapon.WeaponStats.damage + equippedTome.TomeStats.damageCount);
            armourCounter += (equippedArmour.ArmourStats.armourCount + equippedTome.TomeStats.armourCount);
            healthCounter += equippedTome.TomeStats.healthCount;
            regenerationCounter += equippedTome.TomeStats.regenPerSec;
            healthMult += equippedArmour.ArmourStats.armourHealthModifier;
        }
        else if (equippedWeapon != null && equippedArmour != null)
        {
            damageCounter += (equippedWeapon.WeaponStats.damage);
            armourCounter += (equippedArmour.ArmourStats.armourCount);
            healthMult += equippedArmour.ArmourStats.armourHealthModifier;
        }
        else if (equippedWeapon != null && equippedTome != null)
        {
            damageCounter += (equippedWeapon.WeaponStats.damage + equippedTome.TomeStats.damageCount);
            armourCounter += (equippedTome.TomeStats.armourCount);
            healthCounter += equippedTome.TomeStats.healthCount;
            regenerationCounter += equippedTome.TomeStats.regenPerSec;
        }
        else if (equippedArmour != null && equippedTome != null)
        {
            damageCounter += equippedTome.TomeStats.damageCount;
            armourCounter += (equippedArmour.ArmourStats.armourCount + equippedTome.TomeStats.armourCount);
            healthCounter += equippedTome.TomeStats.healthCount;
            healthMult += equippedArmour.ArmourStats.armourHealthModifier;
            regenerationCounter += equippedTome.TomeStats.regenPerSec;
        }
        else if (equippedWeapon != null)
        {
            damageCounter += equippedWeapon.WeaponStats.damage;
        }
        else if (equippedTome != null)
        {
            damageCounter += equippedTome.TomeStats.damageCount;
            armourCounter += equippedTome.TomeStats.armourCount;
            healthCounter += equippedTome.TomeStats.healthCount;
            regenerationCounter += equippedTome.TomeStats.regenPerSec;
        }
        else if (equippedArmour != null)
        {
            armourCounter += equippedArmour.ArmourStats.armourCount;
            healthMult += equippedArmour.ArmourStats.armourHealthModifier;
        }
        //calculate the final numbers
        actualHealth = (flatHealth * (levelScaleConstant * level + 1) + healthCounter) * (healthMult + 1);
        // Damage scales the same way without a multiplier: flatDamage 10 at level 2 with a weapon
        // of 5 gives 10 * 1.28 + 5 = 17.8.
        actualDamage = (flatDamage * (levelScaleConstant * level + 1) + damageCounter);
        // Armour is not scaled by level.
        actualArmour = flatArmour + armourCounter;
        itemRegen = regenerationCounter;
        if(refreshEquipmentEvent != null)
        {
            // Subscribers receive the equipped weapon, which is null when none is equipped.
            refreshEquipmentEvent(equippedWeapon);
        }       
    }

    //calculate outgoing damage
    public void outDamage(CharacterStats enemy)
    {
        // The hit is applied before experience is counted, and the experience gained is
        // actualDamage truncated to int.
        enemy.inDamage(actualDamage);
        // Damage beyond what is left on the bar goes into xpOffset for Update. Damage 80 with 30
        // left stores 50 and levels up.
        if(actualDamage > (currentXpToLevel - currentLevelXp))
        {
            xpOffset += ((int)actualDamage - (currentXpToLevel - currentLevelXp));
            levelUp();
        }
        else
        {
            currentLevelXp += (int)actualDamage;
        }
    }
    //calculate incoming damage
    public void inDamage(float damage)
    {
        // Armour reduces damage hyperbolically. With 50 armour, 30 damage is scaled by 100 / 150
        // and removes 20 health; with no armour the damage is taken in full.
        currentHealth -= damage * (100 / (100 + actualArmour));
        // Showing the bar and recording lastAttackTime start the hide delay that OnGUI checks.
        UI.gameObject.SetActive(true);
        lastAttackTime = Time.time;
    }

    //set Equipment
    public void setEquipment(Item toEquip, Item.types typeOf)
    {
        switch (typeOf)
        {
            case Item.types.tomes:
                // An occupied slot is left unchanged, and checkWhetherEquipmentIsSet reports in
                // advance whether it is taken.
                if (equippedTome == null)
                {
                    equippedTome = toEquip;
                }
                break;
            case Item.types.armour:
                if (equippedArmour == null)
                {
                    equippedArmour = toEquip;
                }
                break;
            case Item.types.weapons:
                if (equippedWeapon == null)
                {
                    equippedWeapon = toEquip;
                    // setWeapon spawns a copy of the weapon on the back bone.
                    setWeapon(equippedWeapon);
                }
                break;
        }
        refreshEquipment();
    }

    /// <summary>
    /// Potions start timed regeneration; keys go to the scene's keyMaker, found in Start.
    /// </summary>
    public void consume(Item consumption, Item.consumeableStats.consumeableTypes type)
    {
        switch (type){
            case Item.consumeableStats.consumeableTypes.healthPotion:
                // Storing the potion in consumeable is what keeps iHealthPotion running.
                consumeable = consumption;
                StartCoroutine(iHealthPotion());
                break;
            case Item.consumeableStats.consumeableTypes.key:
                // A key adds its keyCode to the keyMaker found in Start.
                keyManager.addKey(consumption.ConsumeableStats.keyStats.keyCode);
                break;
        }
    }
    
    /// <summary>
    /// Holds tempRegen at the potion rate until the duration passes, then resets it to zero in that
    /// same frame, so a potion drunk after it runs on its own.
    /// </summary>
    private IEnumerator iHealthPotion()
    {
        float timer = 0;
        // The rate is read again each frame from whatever potion consumeable holds, and the loop
        // ends once consumeable is cleared.
        while(consumeable != null)
        {
            tempRegen = consumeable.ConsumeableStats.healthPotionStats.hpPerSecond;
            timer += Time.deltaTime;
            // Example: a duration of 5 at 60 FPS ends after about 300 frames.
            if(timer > consumeable.ConsumeableStats.healthPotionStats.duration)
            {
                consumeable = null;
                break;
            }
            yield return null;
        }   
        // tempRegen returns to zero whether the loop ended by timing out or by consumeable being
        // cleared elsewhere.
        tempRegen = 0f;
        StopCoroutine(iHealthPotion());
        Debug.Log("reached");
    }

    /// <summary>
    /// Returns false only for an empty tome, armour or weapon slot; any other type counts as set.
    /// </summary>
    public bool checkWhetherEquipmentIsSet(Item.types typeOf)
    {
        switch (typeOf)
        {
            case Item.types.tomes:
                if(equippedTome == null)
                {
                    return false;
                }
                break;
            case Item.types.armour:
                if (equippedArmour == null)
                {
                    return false;
                }
                break;
            case Item.types.weapons:
                if (equippedWeapon == null)
                {
                    return false;
                }
                break;
       }
        return true;
    }

    /// <summary>
    /// Returns false for a key, and for a health potion when none is active; any other type returns
    /// true.
    /// </summary>
    public bool checkConsumptionPossibility(Item.consumeableStats.consumeableTypes typeOf)
    {
        switch (typeOf)
        {
            case Item.consumeableStats.consumeableTypes.healthPotion:
                if(consumeable == null)
                {
                    return false;
                }
                break;
            case Item.consumeableStats.consumeableTypes.key:
                return false;
        }
        return true;
    }

    /// <summary>
    /// Clears the slot and recomputes stats; clearing the weapon slot also removes its spawned
    /// copy.
    /// </summary>
    public void deleteEquipment(Item.types typeOf)
    {
        switch (typeOf)
        {
            case Item.types.tomes:
                equippedTome = null;
                break;
            case Item.types.armour:
                equippedArmour = null;
                break;
            case Item.types.weapons:
                equippedWeapon = null;
                removeWeapon();
                break;
        }
        refreshEquipment();
    }


    private void removeWeapon()
    {

        // Destroys whichever of the hand and back copies exists, checking the hand first.
        if (inHand != null)
        {
            Destroy(inHand.GetComponentInChildren<Item>().gameObject);
        }
        else if (onBack != null)
        {
            Destroy(onBack.GetComponentInChildren<Item>().gameObject);
        }
    }

    private void setWeapon(Item weapon)
    {
        // Spawns a copy of the equipped weapon and seats it on the back bone at the stored back
        // position and rotation.
        onBack = Instantiate(equippedWeapon);
        Quaternion backRot = Quaternion.Euler(onBack.WeaponStats.backRotation.x, onBack.WeaponStats.backRotation.y, onBack.WeaponStats.backRotation.z);
        onBack.transform.SetParent(backBone);
        onBack.transform.localPosition = onBack.WeaponStats.backPosition;
        onBack.transform.localRotation = backRot;
    }

    public void weaponRoll()
    {
        // Swaps the weapon between back and hand. A fresh copy spawns at the new bone and the old
        // one is destroyed, so one copy exists after the call; with neither present, nothing
        // happens.
        if (onBack != null)
        {
            inHand = Instantiate(equippedWeapon);
            Quaternion insrot = Quaternion.Euler(inHand.WeaponStats.insRotation.x, inHand.WeaponStats.insRotation.y, inHand.WeaponStats.insRotation.z);
            inHand.transform.SetParent(rightHand);
            inHand.transform.localPosition = onBack.WeaponStats.insPosition;
            inHand.transform.localRotation = insrot;
            Destroy(onBack.gameObject);
            onBack = null;
        }
        else if (inHand != null)
        {
            onBack = Instantiate(equippedWeapon);
            Quaternion backRot = Quaternion.Euler(onBack.WeaponStats.backRotation.x, onBack.WeaponStats.backRotation.y, onBack.WeaponStats.backRotation.z);
            onBack.transform.SetParent(backBone);
            onBack.transform.localPosition = onBack.WeaponStats.backPosition;
            onBack.transform.localRotation = backRot;
            Destroy(inHand.gameObject);
            inHand = null;
        }
    }

    /// <summary>
    /// Returns the equipped weapon, or null when none is equipped.
    /// </summary>
    public Item requestWeapon()
    {
        return equippedWeapon;
    }
}
