/*
 * Builds the two scenes that Program registers by creating GameObjects and components in code and
 * setting their fields directly. Menu is the main menu with its buttons, credits panel and fade
 * overlay. Game wires the HUD, the inventory, the player, two enemies, the pickups, the quests and
 * a test inventory screen. The helpers Make, Ui, Label and MakeButton create named objects at an
 * (x, z) spot under a parent, and Ui adds a RectTransform. Objects passed to Engine.Prefab leave
 * the scene and serve only as templates, and several lines depend on values or children set up by
 * earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The editor's part: the build's scenes made in code from the game's classes, with the values a
/// designer sets in the inspector. Art is a blank placeholder.
/// </summary>
public static class Scenes
{
    public static void Menu()
    {
        mainMenu menu = Make("MainMenu").AddComponent<mainMenu>();
        // The AudioSource is a child of MainMenu, so it is destroyed or deactivated along with it.
        Make("Music", menu.transform, 0, 0, typeof(AudioSource)).GetComponent<AudioSource>().clip = new AudioClip { name = "theme" };
        menu.cleanSlate = Ui("CleanSlate", null, typeof(Image));
        // The overlay starts as black at alpha 0 and inactive, so Find and show ignore it until
        // something activates it.
        menu.cleanSlate.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        menu.cleanSlate.GetComponent<Image>().sprite = Art("black");
        menu.cleanSlate.SetActive(false);
        menu.credits = Ui("CreditsPanel", null);
        Label("CreditsText", menu.credits.transform, "A small action role-playing game.");
        menu.credits.SetActive(false);
        // Tagged so that lookups by the MainCamera tag find this camera; the Game scene makes its
        // own.
        Make("MainCamera", null, 0, 0, typeof(Camera), typeof(AudioListener)).tag = "MainCamera";
        // Button names are what the press command matches, so this Exit and the settings Exit in
        // Game are told apart only by being in different scenes.
        MakeButton("Start", null, menu.OnStartClick);
        MakeButton("Credits", null, menu.OnCreditsClick);
        // CloseCredits is a child of the credits panel, so it is only found while the panel is
        // active.
        MakeButton("CloseCredits", menu.credits.transform, menu.OnCreditsCloseClick);
        MakeButton("Exit", null, menu.OnExitClick);
        Make("Settings").AddComponent<settingsData>();
    }

    public static void Game()
    {
        Make("WorldCanvas", null, 0, 0, typeof(Canvas)).GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        // The health bar and its Fill child are built once and then removed from the scene by
        // Engine.Prefab. From then on the bar is only the template that Character stores in each
        // character's UiPrefab.
        GameObject bar = Ui("HealthBar", null);
        Ui("Fill", bar.transform, typeof(Image)).GetComponent<Image>().sprite = Art("bar");
        Engine.Prefab(bar);

        // The HUD, the inventory and the quest boxes.
        GameObject hud = Ui("HUD", null, typeof(Canvas), typeof(CanvasManager));
        CanvasManager canvas = hud.GetComponent<CanvasManager>();
        // The inventory canvas is filled in first and deactivated only at the end, so every child
        // made below starts inactive with it.
        GameObject inventoryCanvas = Ui("Inventory", null, typeof(Canvas), typeof(InventoryBehaviour));
        InventoryBehaviour inventory = inventoryCanvas.GetComponent<InventoryBehaviour>();
        inventory.inventoryGrid = Ui("Grid", inventoryCanvas.transform).transform as RectTransform;
        inventory.prefab = Node("Node", "Delete", "Equip");
        inventory.prefabCon = Node("ConNode", "Use");
        // This must be set before the three Slot calls, which copy it into each slot's Image
        // sprite; if it were moved later, the slots would not get it.
        inventory.equipmentSlotPrefab = Art("blank");
        inventory.equipmentWeapon = Slot("WeaponSlot", inventoryCanvas);
        inventory.equipmentArmour = Slot("ArmourSlot", inventoryCanvas);
        inventory.equipmentTome = Slot("TomeSlot", inventoryCanvas);
        // CloseInventory sits inside the inventory canvas, so press can only reach it while that
        // canvas is active.
        MakeButton("CloseInventory", inventoryCanvas.transform, canvas.closeInventory);
        inventoryCanvas.SetActive(false);
        canvas.inventoryRenderer = inventoryCanvas.GetComponent<Canvas>();
        GameObject equipment = Ui("Equipment", hud.transform);
        // The InventoryButton gets the same Canvas reference as the CanvasManager, which was set
        // on the line above.
        Ui("InventoryButton", equipment.transform, typeof(Button), typeof(toBeReplaced)).GetComponent<toBeReplaced>().inventoryRenderer = canvas.inventoryRenderer;
        MakeButton("OpenInventory", hud.transform, canvas.openInventory);
        MakeButton("Settings", hud.transform, canvas.openCloseSettings);
        GameObject settings = Ui("SettingsPanel", hud.transform, typeof(Animator));
        canvas.settingsAnimator = settings.GetComponent<Animator>();
        canvas.soundOn = Art("soundOn");
        canvas.soundOff = Art("soundOff");
        canvas.ffOn = Art("ffOn");
        canvas.ffOff = Art("ffOff");
        // MakeButton adds the Image before the Button, and the sprite is then set by hand: sound
        // starts on soundOn and fast forward starts on ffOff.
        canvas.soundToReplace = MakeButton("Sound", settings.transform, canvas.soundButton, typeof(Image)).GetComponent<Image>();
        canvas.soundToReplace.sprite = canvas.soundOn;
        canvas.ffToReplace = MakeButton("FastForward", settings.transform, canvas.fastForwardButton, typeof(Image)).GetComponent<Image>();
        canvas.ffToReplace.sprite = canvas.ffOff;
        MakeButton("Developer", settings.transform, canvas.developerButton);
        MakeButton("Exit", settings.transform, canvas.exitButton);
        // It is built with the empty Fps and Ram labels inside it and then deactivated once both
        // panels are in place.
        canvas.developerOptions = Ui("DeveloperOptions", hud.transform);
        Label("Fps", Ui("FpsPanel", canvas.developerOptions.transform).transform, "");
        Label("Ram", Ui("RamPanel", canvas.developerOptions.transform).transform, "");
        canvas.developerOptions.SetActive(false);
        // One Text serves twice: LevelCopy's copyText reads it, and the player's stats later hold
        // it as lvlStatScreen.
        Text level = Label("Level", equipment.transform, "");
        Ui("LevelCopy", hud.transform, typeof(Text), typeof(copyText)).GetComponent<copyText>().textToCopy = level;
        GameObject testImage = Ui("TestImage", hud.transform, typeof(Image), typeof(test));
        testImage.GetComponent<Image>().sprite = Art("placeholder");
        testImage.GetComponent<test>().replaceImg = Art("replacement");
        // The contextual and textual boxes and the MissionDone panel are handed to the
        // QuestManager as RectTransforms further down.
        GameObject contextual = Ui("ContextualBox", hud.transform);
        Label("QuestTitle", contextual.transform, "");
        Label("QuestInfo", contextual.transform, "");
        Label("QuestDistance", contextual.transform, "");
        GameObject textual = Ui("TextualBox", hud.transform);
        GameObject missionDone = Ui("MissionDone", hud.transform, typeof(Animator));
        Label("MissionName", missionDone.transform, "");
        Label("MissionXp", missionDone.transform, "");
        // The death canvas gets its Respawn button wired to Respawn.respawn and is then hidden;
        // the player's stats keep its Canvas as onDeathCanvas.
        GameObject death = Ui("DeathCanvas", null, typeof(Canvas));
        Label("DeathText", death.transform, "You died.");
        GameObject respawn = Ui("Respawn", death.transform, typeof(Button), typeof(Respawn));
        respawn.GetComponent<Button>().onClick.AddListener(respawn.GetComponent<Respawn>().respawn);
        death.SetActive(false);

        // The player.
        GameObject player = Make("Player", null, 0, 0, typeof(NavMeshAgent), typeof(Collider), typeof(AudioSource));
        // Each enemy's motor targets the Player tag, and the player's motor looks for Enemy in
        // turn.
        player.tag = "Player";
        // The same clip instance goes into the model's animator under "attack" and into the
        // motor's hotSwapAttakAnim.
        AnimationClip attack = new AnimationClip { name = "attack", length = 1 };
        GameObject model = Model(player, attack);
        // Model has just made PlayerModel as child 0, so Arrow is child 1. quests.arrow below
        // reads GetChild(1), so adding a player child before Arrow would hand the quest manager
        // another object.
        Make("Arrow", player.transform, 0, 1);
        CharacterMotor motor = player.AddComponent<CharacterMotor>();
        motor.targetTag = "Enemy";
        motor.hotSwapAttakAnim = attack;
        // With Clip's thirds and halves, punch (0.8 s) plays its swing at about 0.27 s and hits at
        // 0.4 s, and kick (1 s) does so at about 0.33 s and 0.5 s.
        motor.defaultAttackAnimSet = new[] { Clip("punch", 0.8f, "swing"), Clip("kick", 1f, "swing") };
        PlayerStats stats = player.AddComponent<PlayerStats>();
        // The arguments are damage, health and armour: 20, 100 and 10 here, against 15, 60 and 0
        // for each enemy.
        Character(stats, bar, 20, 100, 10);
        // RightHand and BackBone hang under the model, not the player, so they don't shift the
        // Arrow's child index.
        stats.rightHand = Make("RightHand", model.transform, 0.4f, 0).transform;
        stats.backBone = Make("BackBone", model.transform, 0, -0.3f).transform;
        stats.hpStatScreen = Label("Health", equipment.transform, "");
        stats.armourStatScreen = Label("Armour", equipment.transform, "");
        stats.dmgStatScreen = Label("Damage", equipment.transform, "");
        stats.lvlStatScreen = level;
        stats.onDeathCanvas = death.GetComponent<Canvas>();
        PlayerManager manager = player.AddComponent<PlayerManager>();
        manager.charStats = stats;
        manager.invBehaviour = inventory;
        QuestManager quests = player.AddComponent<QuestManager>();
        quests.arrow = player.transform.GetChild(1);
        quests.contextualBox = contextual.transform as RectTransform;
        quests.textualBox = textual.transform as RectTransform;
        quests.equipmentCanvas = equipment.transform as RectTransform;
        quests.missionDone = missionDone.transform as RectTransform;
        MakeButton("Continue", textual.transform, quests.onTextualClick);
        Label("TextBody", Ui("TextPanel", textual.transform).transform, "");
        // The camera starts at z -14.55 and follows the player's transform through CamMovement;
        // MovementBehaviour below gets the same Camera.
        GameObject camera = Make("MainCamera", null, 0, -14.55f, typeof(Camera), typeof(CamMovement), typeof(AudioListener));
        camera.tag = "MainCamera";
        camera.GetComponent<CamMovement>().target = player.transform;
        player.AddComponent<MovementBehaviour>().cam = camera.GetComponent<Camera>();
        player.AddComponent<Interactable>().interactPosition = player.transform;
        // The identifier "swing" is the string that the fist and sword clips pass to audioCall;
        // the enemies use "growl" the same way.
        Sounds(player, "swing", "whoosh1", "whoosh2");

        // The enemies: one walks a path, the other guards the door.
        CharacterStats skeleton = Enemy("Skeleton", 12, 10, bar);
        // The skeleton stands at (12, 10), which is the first waypoint, and the path then runs to
        // (16, 10) and (16, 14).
        GameObject path = Make("SkeletonPath");
        Make("Waypoint", path.transform, 12, 10);
        Make("Waypoint", path.transform, 16, 10);
        Make("Waypoint", path.transform, 16, 14);
        // Path drives the MotorBehaviour that Enemy added to the skeleton.
        path.AddComponent<Path>().motor = skeleton.GetComponent<MotorBehaviour>();
        CharacterStats golem = Enemy("Golem", 0, 12, bar);
        // Parity keys 3 and 4 are the same numbers as the keys of the end parts of The Old Road
        // and The Monolith below.
        QuestEnemyParity skeletonParity = Make("SkeletonParity").AddComponent<QuestEnemyParity>();
        skeletonParity.enemies = new List<GameObject> { skeleton.gameObject };
        skeletonParity.parityKey = 3;
        ParityAction golemParity = Make("GolemParity").AddComponent<ParityAction>();
        golemParity.enemies = new List<GameObject> { golem.gameObject };
        golemParity.parityKey = 4;
        // The door at (0, 20) is built only so that its Animator can be handed to the golem's
        // parity action.
        golemParity.animators = new List<Animator> { Make("Door", null, 0, 20, typeof(Animator)).GetComponent<Animator>() };

        // The pickups and the quests.
        Item sword = Loot("Sword", Item.types.weapons);
        // The sword's clips follow the same timing rule: slash plays its sound at 0.3 s and hits
        // at 0.45 s, and stab does so at about 0.37 s and 0.55 s.
        sword.WeaponStats = new Item.weaponStats { damage = 15, range = 2, clips = new[] { Clip("slash", 0.9f, "swing"), Clip("stab", 1.1f, "swing") }, insPosition = new Vector3(0, 0, 0.2f), insRotation = new Vector3(90, 0, 0), backPosition = new Vector3(0, 0.5f, -0.2f), backRotation = new Vector3(0, 0, 45) };
        // The pickup at (4, 0) is the spot that the "Take the sword" part points to.
        ItemPickupSpecial swordPickup = Pickup<ItemPickupSpecial>("SwordPickup", 4, 0);
        swordPickup.item = sword;
        swordPickup.parityNumber = 1;
        Item armour = Loot("Armour", Item.types.armour);
        armour.ArmourStats = new Item.armourStats { armourCount = 50, armourHealthModifier = 0.2f };
        Pickup<ItemPickup>("ArmourPickup", 0, 4).item = armour;
        Item tome = Loot("Tome", Item.types.tomes);
        tome.TomeStats = new Item.tomeStats { healthCount = 20, armourCount = 10, damageCount = 5, regenPerSec = 1 };
        Pickup<ItemPickup>("TomePickup", -4, 0).item = tome;
        Item potion = Loot("Potion", Item.types.consumeables);
        // The potion lasts 5 s at 10 health per second, which makes 50 in total.
        potion.ConsumeableStats.healthPotionStats = new Item.consumeableStats.healthPotion { duration = 5, hpPerSecond = 10 };
        Pickup<ItemPickup>("PotionPickup", 0, -4).item = potion;
        Item key = Loot("Key", Item.types.consumeables);
        // Only the key sets a consumable type; the potion keeps the field's default.
        key.ConsumeableStats.type = Item.consumeableStats.consumeableTypes.key;
        key.ConsumeableStats.keyStats.keyCode = 7;
        Pickup<ItemPickup>("KeyPickup", -4, -4).item = key;
        // The gate at (8, 0) is where "Walk to the gate" points; its collider is a trigger cube 2
        // units on a side.
        GameObject gate = Make("Gate", null, 8, 0, typeof(Collider), typeof(QuestKeyHolder));
        gate.GetComponent<Collider>().isTrigger = true;
        gate.GetComponent<Collider>().size = new Vector3(2, 2, 2);
        gate.GetComponent<QuestKeyHolder>().key = 2;
        // The Old Road's part keys run from 0 to 3, and its contextual locations match objects
        // above: the sword pickup (4, 0), the gate (8, 0) and the skeleton's start (12, 10).
        quests.quests = new List<Quest>
        {
            Quest("The Old Road", Part<TextualQuestPart>("A skeleton haunts the old road. Arm yourself and put it to rest.", 0),
                Part<ContextualQuestPart>("Take the sword.", 0, 4, 0), Part<ContextualQuestPart>("Walk to the gate.", 1, 8, 0),
                Part<ContextualQuestPart>("Slay the skeleton.", 2, 12, 10), Part<EndQuestPart>("", 3))
        };
        // This second quest is not in the manager's list; it sits on the Monolith pickup at (-8,
        // 0), and its one contextual part points at the golem's (0, 12).
        Pickup<QuestPickup>("Monolith", -8, 0).quest = Quest("The Monolith", Part<ContextualQuestPart>("Slay the golem that guards the door.", 0, 0, 12), Part<EndQuestPart>("", 4));
        Make("KeyMaker").AddComponent<keyMaker>();
        // A flat collider of 100 by 100 with zero height, centred on the origin.
        Make("Ground", null, 0, 0, typeof(Collider)).GetComponent<Collider>().size = new Vector3(100, 0, 100);

        // The test inventory screen.
        GameObject screen = Ui("TestInventory", null, typeof(InvBehaviour));
        // Engine.Prefab takes the test inventory's three templates out of the scene: a node, a
        // new-node image and a confirm box whose Left and Right buttons have no listeners.
        InvBehaviour testInventory = screen.GetComponent<InvBehaviour>();
        testInventory.grid = Ui("TestGrid", screen.transform).transform as RectTransform;
        testInventory.newGrid = Ui("NewGrid", screen.transform).transform as RectTransform;
        testInventory.prefab = Engine.Prefab(Ui("TestNode", null, typeof(Button), typeof(NodeScript))).transform as RectTransform;
        GameObject newNode = Ui("NewNode", null, typeof(Image));
        newNode.GetComponent<Image>().sprite = Art("new");
        testInventory.newPrefab = Engine.Prefab(newNode).transform as RectTransform;
        GameObject confirm = Ui("Confirm", null);
        MakeButton("Left", confirm.transform, null);
        MakeButton("Right", confirm.transform, null);
        testInventory.yesnomenu = Engine.Prefab(confirm).transform as RectTransform;
        MakeButton("Plus", screen.transform, testInventory.plusOne);
        MakeButton("Minus", screen.transform, testInventory.minusOne);
        MakeButton("New", screen.transform, testInventory.newPlus);
    }

    /// <summary>
    /// Builds an enemy at (x, z), tagged Enemy, with speed 2 and one claw attack of 1.2 s (growl at
    /// 0.4 s, hit at 0.6 s). It also gets an Interactable of radius 1.5 and the shared bar
    /// template.
    /// </summary>
    static CharacterStats Enemy(string name, float x, float z, GameObject bar)
    {
        GameObject enemy = Make(name, null, x, z, typeof(NavMeshAgent), typeof(Collider), typeof(AudioSource));
        enemy.tag = "Enemy";
        enemy.GetComponent<NavMeshAgent>().speed = 2;
        AnimationClip attack = new AnimationClip { name = "attack", length = 1 };
        Model(enemy, attack);
        MotorBehaviour motor = enemy.AddComponent<MotorBehaviour>();
        motor.targetTag = "Player";
        motor.hotSwapAttakAnim = attack;
        motor.defaultAttackAnimSet = new[] { Clip("claw", 1.2f, "growl") };
        CharacterStats stats = enemy.AddComponent<CharacterStats>();
        Character(stats, bar, 15, 60, 0);
        Interactable target = enemy.AddComponent<Interactable>();
        target.interactPosition = enemy.transform;
        target.radius = 1.5f;
        Sounds(enemy, "growl", "growl1");
        return stats;
    }

    // A character's collider and its model, whose animator plays the attack clip on "attack".
    static GameObject Model(GameObject character, AnimationClip attack)
    {
        // This needs the Collider that Enemy and the player add first. The box is 1 by 2 by 1 with
        // its centre at y 1, so it spans from the ground up to 2.
        character.GetComponent<Collider>().center = new Vector3(0, 1, 0);
        character.GetComponent<Collider>().size = new Vector3(1, 2, 1);
        GameObject model = Make(character.name + "Model", character.transform, 0, 0, typeof(Animator), typeof(AnimationBridge));
        model.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
        // The controller's clips map the "attack" name to the caller's clip instance.
        model.GetComponent<Animator>().runtimeAnimatorController.clips["attack"] = attack;
        return model;
    }

    static void Character(CharacterStats stats, GameObject bar, float damage, float health, float armour)
    {
        stats.startingDamage = damage;
        stats.startingHealth = health;
        stats.startingArmour = armour;
        stats.UiPrefab = bar;
        // Every character points UiPrefab at the same bar template and UiTarget at itself.
        stats.UiTarget = stats.transform;
    }

    // An attack clip: its sound at a third of it, the hit at half.
    static AnimationClip Clip(string name, float length, string sound)
    {
        // Each event names a method by string: audioCall gets the sound name as its string
        // parameter, and damageEvent gets none.
        return new AnimationClip
        {
            name = name,
            length = length,
            events = new[]
            {
                new AnimationEvent { time = length / 3, functionName = "audioCall", stringParameter = sound },
                new AnimationEvent { time = length / 2, functionName = "damageEvent" }
            }
        };
    }

    static void Sounds(GameObject owner, string identifier, params string[] names)
    {
        // Each owner gets one SoundSet in which every name becomes a SingleSound at volume 0.8,
        // all under the one identifier.
        owner.AddComponent<JukeBox>().soundSets = new[]
        {
            new SoundSet { identifier = identifier, singleSounds = names.Select(n => new SingleSound { sound = new AudioClip { name = n }, volume = 0.8f }).ToArray() }
        };
    }

    static Item Loot(string name, Item.types type)
    {
        // The item is made at the origin and given a sprite named by its lowercased name ("Sword"
        // gives "sword"). It is then taken out of the scene with Engine.Prefab, so only the
        // pickups' item fields refer to it.
        GameObject loot = Make(name, null, 0, 0, typeof(Item));
        Item item = loot.GetComponent<Item>();
        item.type = type;
        item.itemSprite = Art(name.ToLower());
        Engine.Prefab(loot);
        return item;
    }

    static T Pickup<T>(string name, float x, float z) where T : Interactable
    {
        // T is added through Make by its type and fetched back. The collider is centred at y 0.5,
        // and the pickup interacts at its own transform.
        T pickup = Make(name, null, x, z, typeof(Collider), typeof(T)).GetComponent<T>();
        pickup.GetComponent<Collider>().center = new Vector3(0, 0.5f, 0);
        pickup.interactPosition = pickup.transform;
        return pickup;
    }

    static Quest Quest(string title, params QuestPart[] parts)
    {
        // Quests and parts are ScriptableObjects, so they are made with CreateInstance rather than
        // a constructor; the parts keep the order in which they are passed.
        Quest quest = ScriptableObject.CreateInstance<Quest>();
        quest.questTitle = title;
        quest.questParts = parts.ToList();
        return quest;
    }

    static QuestPart Part<T>(string text, int key, float x = 0, float z = 0) where T : QuestPart, new()
    {
        T part = ScriptableObject.CreateInstance<T>();
        part.text = text;
        part.key = key;
        // x and z are used only for contextual parts; text and end parts ignore them.
        if (part is ContextualQuestPart contextual)
        {
            contextual.location = new Vector3(x, 0, z);
        }
        return part;
    }

    // An inventory node prefab: its buttons, then the item's icon.
    static RectTransform Node(string name, params string[] buttons)
    {
        // The buttons come first and the Icon last: Node's children are Delete, Equip and Icon,
        // and ConNode's are Use and Icon. The finished node becomes a prefab.
        GameObject node = Ui(name, null, typeof(NodeScript));
        foreach (string button in buttons)
        {
            MakeButton(button, node.transform, null);
        }
        Ui("Icon", node.transform, typeof(Image));
        return Engine.Prefab(node).transform as RectTransform;
    }

    static GameObject Slot(string name, GameObject inventory)
    {
        GameObject slot = Ui(name, inventory.transform, typeof(Image), typeof(Button));
        // This reads equipmentSlotPrefab from the inventory, so that field must be set before any
        // slot is made.
        slot.GetComponent<Image>().sprite = inventory.GetComponent<InventoryBehaviour>().equipmentSlotPrefab;
        return slot;
    }

    static Sprite Art(string name)
    {
        // The sprite has only a name, which is what Screen prints.
        return new Sprite { name = name };
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float z = 0, params Type[] components)
    {
        // The components go to the GameObject constructor. x and z become local x and z with y
        // always 0, and they are set after parenting so they are relative to the parent.
        GameObject made = new GameObject(name, components);
        made.transform.SetParent(parent);
        made.transform.localPosition = new Vector3(x, 0, z);
        return made;
    }

    static GameObject Ui(string name, Transform parent, params Type[] components)
    {
        return Make(name, parent, 0, 0, components.Append(typeof(RectTransform)).ToArray());
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Button MakeButton(string name, Transform parent, UnityAction action, params Type[] components)
    {
        // The Button goes after the extra components and the RectTransform last, so with an Image
        // the order is Image, Button, RectTransform. A null action leaves onClick with no
        // listener.
        Button button = Ui(name, parent, components.Append(typeof(Button)).ToArray()).GetComponent<Button>();
        if (action != null)
        {
            button.onClick.AddListener(action);
        }
        return button;
    }
}
