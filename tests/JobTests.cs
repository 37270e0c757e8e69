/*
 * Plays each job of the example game as an xUnit test: a test boots a scene, feeds text commands
 * such as "press Start", "click SwordPickup", "move 3 2" or "wait 2" through Do, and then asserts
 * on what the scene shows through the inherited helpers Find, Text, Shown, Count and At. Until
 * polls a condition for up to the limit given as its second argument, for events whose time is not
 * fixed. Many tests bracket an event in time by asserting once just before it and once just after,
 * for example at 9.8 and 10.2 seconds. The tests also read static engine state such as
 * Time.timeScale, AudioListener.volume and Engine.sounds directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// One test a job of jobs.md, played on the example's scenes.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void StartFadesOutThenLoadsGame()
    {
        Boot("Menu");
        Do("press Start", "wait 0.5");
        // Half a second into the fade, the overlay's alpha is expected to be near one half and the
        // music near half volume, each within a window of about 0.15.
        Assert.InRange(Find<Image>("CleanSlate").color.a, 0.45f, 0.6f);
        Assert.InRange(Find<AudioSource>("Music").volume, 0.4f, 0.55f);
        Do("wait 2.9");
        // At 3.4 seconds after the press the menu is still active, and by 3.6 seconds the game is,
        // which pins the scene change into that 0.2 second window.
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Do("wait 0.2");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CreditsOpenAndClose()
    {
        Boot("Menu");
        Do("press Credits");
        Assert.True(Shown("CreditsText"));
        Do("press CloseCredits");
        Assert.False(Shown("CreditsText"));
    }

    [Fact]
    public void ExitQuitsFromMenuAndGame()
    {
        Boot("Menu");
        Assert.False(Commands.Run("press Exit"));
        Boot();
        Assert.False(Commands.Run("press Exit"));
    }

    [Fact]
    public void VolumeIsKeptIntoGame()
    {
        Boot("Menu");
        // The volume is set on the menu's settingsData before Start; after 3.7 seconds, past the
        // 3.6 by which the fade test expects the game, the settingsData found in Game must still
        // hold 0.3.
        Find<settingsData>("Settings").setVolume(0.3f);
        Do("press Start", "wait 3.7");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(0.3f, Object.FindObjectOfType<settingsData>().getVolume());
    }

    [Fact]
    public void RightClickWalksDropsFocusAndTheCameraFollows()
    {
        Boot();
        // The click on SwordPickup is followed by a move, and two seconds later the player must
        // stand at (3, 2) with no focus left.
        Do("click SwordPickup", "move 3 2", "wait 2");
        Assert.True(At("Player", 3, 2));
        Assert.Null(Find<MotorBehaviour>("Player").queryFocus());
        // The camera is expected 0.27 and -14.55 off the player's two coordinates, which puts it
        // at (3.27, -12.55).
        Assert.True(At("MainCamera", 3.27f, 2 - 14.55f));
    }

    [Fact]
    public void PickupsBecomeInventoryNodes()
    {
        Boot();
        Do("press InventoryButton", "click ArmourPickup", "wait 1.5", "click PotionPickup", "wait 2.5");
        // Armour and potion give different node types: the first Icon found must show armour and
        // the second the potion.
        Assert.Equal("armour", Find<Image>("Icon").sprite.name);
        Assert.Equal("potion", Find<Image>("Icon", 2).sprite.name);
        Assert.Equal(1, Count("Node(Clone)"));
        Assert.Equal(1, Count("ConNode(Clone)"));
    }

    [Fact]
    public void EquipFillsTheSlotAndRaisesTheStats()
    {
        Boot();
        Do("press InventoryButton", "click SwordPickup", "wait 1.5", "press Equip");
        // Equipping moves the sword sprite into WeaponSlot, hides its node and lifts Damage from
        // the base 20 to 35, with the onBack model parented under BackBone.
        Assert.Equal("sword", Find<Image>("WeaponSlot").sprite.name);
        Assert.False(Shown("Node(Clone)"));
        Assert.Equal("35", Text("Damage"));
        Assert.Equal("BackBone", Player.onBack.transform.parent.gameObject.name);
    }

    [Fact]
    public void UnequipPutsTheItemBack()
    {
        Boot();
        Do("press InventoryButton", "click SwordPickup", "wait 1.5", "press Equip", "press WeaponSlot");
        // Pressing the filled slot sets it back to the blank sprite, brings the sword node back,
        // drops Damage to 20 and leaves no Item object in the scene.
        Assert.Equal("blank", Find<Image>("WeaponSlot").sprite.name);
        Assert.Equal("sword", Find<Image>("Icon").sprite.name);
        Assert.Equal("20", Text("Damage"));
        Assert.Empty(Object.FindObjectsOfType<Item>());
    }

    [Fact]
    public void DeleteRemovesTheNode()
    {
        Boot();
        Do("press InventoryButton", "click ArmourPickup", "wait 1.5", "press Delete");
        Assert.False(Shown("Node(Clone)"));
    }

    [Fact]
    public void PotionHealsAndKeyGoesToTheKeyMaker()
    {
        Boot();
        Do("press InventoryButton", "click PotionPickup", "wait 1.5", "click KeyPickup", "wait 1.5");
        Player.inDamage(50);
        Do("press Use", "wait 1");
        Assert.Equal("65 / 100", Text("Health"));
        Do("press Use");
        Assert.False(Shown("ConNode(Clone)"));
        // playersKeys is private, so it is read by reflection; the key pickup must have put
        // exactly one key, 7, in the list.
        object keys = typeof(keyMaker).GetField("playersKeys", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Find<keyMaker>("KeyMaker"));
        Assert.Equal(new List<int> { 7 }, keys);
    }

    [Fact]
    public void FightHitsTheEnemyWithTheWeaponInHand()
    {
        Boot();
        Do("press InventoryButton", "click SwordPickup", "wait 1.5", "press Equip", "press CloseInventory", "click Golem");
        // Until waits up to 6 for a second Fill to appear, and that bar must then read 25/60,
        // about 0.417, to three decimals.
        Until(() => Count("Fill") == 2, 6);
        Assert.Equal(25f / 60, Find<Image>("Fill", 2).fillAmount, 3);
        Assert.Equal("0 - 35 / 200", Text("Level"));
        Assert.Equal("RightHand", Player.inHand.transform.parent.gameObject.name);
        Assert.Contains(Engine.sounds, s => s.StartsWith("whoosh"));
        CharacterStats golem = Find<CharacterStats>("Golem");
        object motor = Find<MotorBehaviour>("Player");
        // While the golem is the focus, the player's motor must be subscribed to its death event
        // exactly once.
        Assert.Single(golem.onDeathEvent.GetInvocationList(), d => d.Target == motor);
        // Walking 5 away for 2.1 seconds must leave a single Fill and remove that subscription.
        Do("move 0 5", "wait 2.1");
        Assert.Equal(1, Count("Fill"));
        // The golem, left behind, dies without touching the new focus.
        Assert.DoesNotContain(golem.onDeathEvent.GetInvocationList(), d => d.Target == motor);
        Do("click Skeleton");
        golem.inDamage(100);
        Do("wait 0.1");
        Assert.NotEqual("onDeath", Find<Animator>("PlayerModel").lastTrigger);
    }

    [Fact]
    public void SkeletonWalksItsWaypointsInOrder()
    {
        Boot();
        Do("wait 1");
        // The positions are checked at 1, 4 and 7 seconds, each within 0.3, so the skeleton must
        // reach the three points in this order.
        Assert.True(At("Skeleton", 14, 10, 0.3f));
        Do("wait 3");
        Assert.True(At("Skeleton", 15.7f, 13.5f, 0.3f));
        Do("wait 3");
        Assert.True(At("Skeleton", 13.2f, 10.1f, 0.3f));
    }

    [Fact]
    public void DeadEnemyLosesItsPartsThenVanishesAfterTenSeconds()
    {
        Boot();
        Do("click Skeleton");
        // Waits up to 20 for the skeleton model's onOurDeath trigger; by then the motor, the agent
        // and the collider must already be removed and the path hidden.
        Until(() => Find<Animator>("SkeletonModel").lastTrigger == "onOurDeath", 20);
        GameObject skeleton = Find<Transform>("Skeleton").gameObject;
        Assert.Null(skeleton.GetComponent<MotorBehaviour>());
        Assert.Null(skeleton.GetComponent<NavMeshAgent>());
        Assert.Null(skeleton.GetComponent<Collider>());
        Assert.Equal("onDeath", Find<Animator>("PlayerModel").lastTrigger);
        Assert.False(Shown("SkeletonPath"));
        // The body must still be shown at 9.8 seconds and gone at 10.2, and WorldCanvas must be
        // left with two children.
        Do("wait 9.8");
        Assert.True(Shown("Skeleton"));
        Do("wait 0.4");
        Assert.False(Shown("Skeleton"));
        Assert.Equal(2, Find<Transform>("WorldCanvas").childCount);
    }

    [Fact]
    public void DeadPlayerStopsTimeAndRespawnRestartsGame()
    {
        Boot();
        Do("move 14 10");
        // (14, 10) is the first point the skeleton's patrol reaches, and the death canvas may take
        // up to 60 to appear.
        Until(() => Shown("DeathCanvas"), 60);
        Assert.Equal("deadPlayer", Player.tag);
        // Time keeps running for about ten seconds after death: timeScale is still 1 at 9.8
        // seconds and 0 at 10.2.
        Do("wait 9.8");
        Assert.Equal(1f, Time.timeScale);
        Do("wait 0.4");
        Assert.Equal(0f, Time.timeScale);
        // Respawn is pressed with timeScale at 0; afterwards PlayerManager.instance must be the
        // Player's own component, time must run at 1 again and the tag must be back to Player.
        Do("press Respawn");
        Assert.Same(Find<PlayerManager>("Player"), PlayerManager.instance);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("DeathCanvas"));
        Assert.Equal("Player", Player.tag);
    }

    [Fact]
    public void HealthRegeneratesUpToItsMaximum()
    {
        Boot();
        Player.inDamage(30);
        // Thirty damage must read 72 / 100 after 0.02 seconds, with a bar of 0.73 at two decimals;
        // four more seconds only reach 74, and sixty more reach the cap of 100.
        Do("wait 0.02");
        Assert.Equal("72 / 100", Text("Health"));
        Assert.Equal(0.73f, Find<Image>("Fill").fillAmount, 2);
        Do("wait 4");
        Assert.Equal("74 / 100", Text("Health"));
        Do("wait 60");
        Assert.Equal("100 / 100", Text("Health"));
        // Damage and regeneration leave the other stats at Armour 10, Damage 20 and level text 0 -
        // 0 / 200.
        Assert.Equal(new[] { "10", "20", "0 - 0 / 200" }, new[] { Text("Armour"), Text("Damage"), Text("Level") });
    }

    [Fact]
    public void FirstQuestRunsFromItsTextToItsBanner()
    {
        // Unlike the tests that call Boot(), this one starts Game through Commands.Boot and finds
        // the opening quest text still up, with Equipment hidden.
        Commands.Boot("Game");
        Assert.StartsWith("A skeleton haunts", Text("TextBody"));
        Assert.False(Shown("Equipment"));
        Do("press Continue");
        // Continue opens the first quest with its first step and a distance of 4 m, and shows the
        // arrow and the equipment.
        Assert.Equal(new[] { "The Old Road", "Take the sword.", "[4 m]" }, new[] { Text("QuestTitle"), Text("QuestInfo"), Text("QuestDistance") });
        Assert.True(Shown("Arrow"));
        Assert.True(Shown("Equipment"));
        Do("click SwordPickup", "wait 1.5");
        // Each step advances on its own event: taking the sword, then walking to (8, 0), then
        // killing the skeleton.
        Assert.Equal("Walk to the gate.", Text("QuestInfo"));
        Do("move 8 0", "wait 1.5");
        Assert.Equal("Slay the skeleton.", Text("QuestInfo"));
        Do("click Skeleton");
        // Waits up to 20 for the banner's 250 xp; a frame later the banner has triggered moveDown
        // and the level reads 1 - 130 / 250, and five seconds on it triggers moveUp.
        Until(() => Text("MissionXp") == "250 xp", 20);
        Assert.Equal("The Old Road", Text("MissionName"));
        Do("wait 0.1");
        Assert.Equal("moveDown", Find<Animator>("MissionDone").lastTrigger);
        Assert.Equal("1 - 130 / 250", Text("Level"));
        Do("wait 5");
        Assert.Equal("moveUp", Find<Animator>("MissionDone").lastTrigger);
    }

    [Fact]
    public void MonolithQuestStartsAfterTheCurrentOne()
    {
        Boot();
        // Clicking the Monolith while The Old Road is open keeps The Old Road as the title; the
        // golem step shows only after the skeleton of the first quest is dead.
        Do("click Monolith", "wait 3");
        Assert.Equal("The Old Road", Text("QuestTitle"));
        Do("click SwordPickup", "wait 4", "move 8 0", "wait 1.5", "click Skeleton");
        Until(() => Text("MissionXp") == "250 xp", 20);
        Do("wait 0.1");
        Assert.Equal("Slay the golem that guards the door.", Text("QuestInfo"));
        Do("click Golem");
        Until(() => Text("MissionName") == "The Monolith", 20);
        Do("wait 0.1");
        // Once The Monolith is done the door gets openDoor and no quest is left.
        Assert.Equal("openDoor", Find<Animator>("Door").lastTrigger);
        Assert.Equal("No quest available.", Text("QuestTitle"));
    }

    [Fact]
    public void HudButtonsToggleTheirParts()
    {
        Boot();
        Do("press InventoryButton");
        Assert.True(Shown("Inventory"));
        Do("press InventoryButton", "press OpenInventory");
        Assert.True(Shown("Inventory"));
        Do("press CloseInventory");
        Assert.False(Shown("Inventory"));
        Do("press Settings");
        // Settings triggers moveIn on the first press and moveOut on the second.
        Assert.Equal("moveIn", Find<Animator>("SettingsPanel").lastTrigger);
        Do("press Settings");
        Assert.Equal("moveOut", Find<Animator>("SettingsPanel").lastTrigger);
        Do("press Sound", "press FastForward");
        // One press of each gives volume 0 and time scale 1.75 with their off and on sprites, and
        // a second press restores 1 and 1.
        Assert.Equal((0f, 1.75f, "soundOff", "ffOn"), (AudioListener.volume, Time.timeScale, Find<Image>("Sound").sprite.name, Find<Image>("FastForward").sprite.name));
        Do("press Sound", "press FastForward");
        Assert.Equal((1f, 1f, "soundOn", "ffOff"), (AudioListener.volume, Time.timeScale, Find<Image>("Sound").sprite.name, Find<Image>("FastForward").sprite.name));
        // After 0.6 seconds the developer panel shows an FPS line and a RAM line in whole
        // megabytes, and a second press hides the panel.
        Do("press Developer", "wait 0.6");
        Assert.StartsWith("FPS:", Text("Fps"));
        Assert.Matches(@"^RAM: \d+ MB$", Text("Ram"));
        Do("press Developer");
        Assert.False(Shown("DeveloperOptions"));
    }

    [Fact]
    public void CopyTextMirrorsTheLevelText()
    {
        Boot();
        Player.questXp(50);
        Do("wait 0.1");
        // LevelCopy must show the same 0 - 50 / 200 text as the level after 0.1 seconds.
        Assert.Equal("0 - 50 / 200", Text("LevelCopy"));
    }

    [Fact]
    public void TestImageSwapsAfterTwoSeconds()
    {
        Boot();
        Do("wait 1.9");
        // The swap must fall between 1.9 and 2.1 seconds.
        Assert.Equal("placeholder", Find<Image>("TestImage").sprite.name);
        Do("wait 0.2");
        Assert.Equal("replacement", Find<Image>("TestImage").sprite.name);
    }

    [Fact]
    public void TestScreenAddsRemovesAndConfirms()
    {
        Boot();
        // Three Plus and one Minus leave two TestNodes, and New adds one NewNode.
        Do("press Plus", "press Plus", "press Plus", "press Minus", "press New");
        Assert.Equal((2, 1), (Count("TestNode(Clone)"), Count("NewNode(Clone)")));
        // Pressing a second node while a confirm is open must not open another one.
        Do("press TestNode(Clone)", "press TestNode(Clone) 2");
        Assert.Equal(1, Count("Confirm(Clone)"));
        // Left closes the confirm and keeps both nodes, while Right below removes the pressed
        // node.
        Do("press Left");
        Assert.Equal((0, 2), (Count("Confirm(Clone)"), Count("TestNode(Clone)")));
        Do("press TestNode(Clone)", "press Right");
        Assert.Equal(1, Count("TestNode(Clone)"));
        // Minus takes the open menu once the nodes before it are gone; a node still opens one after.
        Do("press TestNode(Clone)", "press Minus", "press Minus", "press Plus", "press TestNode(Clone)");
        Assert.Equal(1, Count("Confirm(Clone)"));
        Do("press Left");
        Do("press InventoryButton", "click ArmourPickup", "wait 1.5");
        Add("ArmourPickup");
        // Two more TestNodes are built from the keys of the first and second Node(Clone), so they
        // are TestNodes 2 and 3.
        Find<InvBehaviour>("TestInventory").instantiateNode(Find<NodeScript>("Node(Clone)").key);
        Find<InvBehaviour>("TestInventory").instantiateNode(Find<NodeScript>("Node(Clone)", 2).key);
        Do("press TestNode(Clone) 2", "press TestNode(Clone) 3");
        Assert.Equal(1, Count("Confirm(Clone)"));
        // Left on these nodes' confirm equips the item, putting the armour into ArmourSlot.
        Do("press Left");
        Assert.Equal("armour", Find<Image>("ArmourSlot").sprite.name);
        // The taken slot refuses the second armour: its node and item stay until the slot is free.
        Do("press TestNode(Clone) 2", "press Left");
        Assert.Equal((0, 2), (Count("Confirm(Clone)"), Count("TestNode(Clone)")));
        // Pressing ArmourSlot frees it, and the same node can then equip, which leaves one
        // TestNode.
        Do("press ArmourSlot", "press TestNode(Clone) 2", "press Left");
        Assert.Equal("armour", Find<Image>("ArmourSlot").sprite.name);
        Assert.Equal(1, Count("TestNode(Clone)"));
    }
}
