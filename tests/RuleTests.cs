/*
 * Each test boots a fresh scene through Play, drives it with command strings or direct calls on
 * scene components, then asserts on UI text, object counts and positions. Tests run one at a time
 * because of the assembly attribute, and Play's Dispose fails any test whose frames raised an
 * engine exception.
 */
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void EquipmentCombinationsSetDamageArmourAndHealth()
    {
        Boot();
        Do("press InventoryButton");
        Add("TomePickup");
        Add("SwordPickup");
        Add("ArmourPickup");
        (string press, string damage, string armour, string maximum)[] steps =
        {
            ("Equip", "25", "20", "/ 120"),
            ("Equip", "40", "20", "/ 120"),
            ("Equip", "40", "70", "/ 144"),
            ("WeaponSlot", "25", "70", "/ 144"),
            ("TomeSlot", "20", "60", "/ 120"),
            ("Equip", "35", "60", "/ 120"),
            ("ArmourSlot", "35", "10", "/ 100"),
            ("WeaponSlot", "20", "10", "/ 100")
        };
        // Rows run in order and each builds on the last; after the third Equip, pressing
        // WeaponSlot drops damage from 40 to 25 while armour stays 70 and the maximum stays 144.
        foreach (var step in steps)
        {
            Do("press " + step.press);
            // The three checks are compared as one tuple, so a failure shows damage, armour and
            // the health check together.
            Assert.Equal((step.damage, step.armour, true), (Text("Damage"), Text("Armour"), Text("Health").EndsWith(step.maximum)));
        }
    }

    [Fact]
    public void ArmourReducesHitsAndTheTomeAddsRegeneration()
    {
        Boot();
        Do("press InventoryButton");
        Add("TomePickup");
        Add("ArmourPickup");
        Do("press Equip", "press Equip");
        Player.inDamage(32);
        // One frame has to pass before the health text shows the hit.
        Do("wait 0.02");
        Assert.Equal("81 / 144", Text("Health"));
        // Two more seconds raise health from 81 to 84 with both items equipped.
        Do("wait 2");
        Assert.Equal("84 / 144", Text("Health"));
    }

    [Fact]
    public void XpOverflowIsSpentOneLevelAFrame()
    {
        Boot();
        // Two grants in one frame both count.
        Player.questXp(600);
        Player.questXp(400);
        Do("wait 0.02");
        // A total of 1000 XP stays at level 1 after the first frame, reaches level 3 two frames
        // later, and shows the leftover 200 a frame after that.
        Assert.Equal("1 - 0 / 250", Text("Level"));
        Do("wait 0.04");
        Assert.Equal("3 - 0 / 500", Text("Level"));
        Do("wait 0.02");
        Assert.Equal("3 - 200 / 500", Text("Level"));
        Assert.Equal(("28", "142 / 142"), (Text("Damage"), Text("Health")));
    }

    [Fact]
    public void AFullInventoryLeavesThePickupOnTheGround()
    {
        Boot();
        Do("press InventoryButton");
        // Twenty-four pickups fill the inventory, as the 24 Node(Clone) objects show.
        Add("ArmourPickup", 24);
        Assert.False(PlayerManager.instance.addToInventory(Find<ItemPickup>("TomePickup").item));
        Do("click TomePickup", "wait 1.5");
        // The player still walks to the pickup and ends within 0.05 of x -4, z 0, but no tome
        // sprite appears.
        Assert.True(At("Player", -4, 0));
        Assert.Equal(24, Count("Node(Clone)"));
        Assert.DoesNotContain(Object.FindObjectsOfType<Image>(), i => i.sprite?.name == "tome");
    }

    [Fact]
    public void TestScreenHoldsFortyNodes()
    {
        Boot();
        // Forty-one presses are one more than the expected count of 40.
        for (int i = 0; i < 41; i++)
        {
            Do("press Plus");
        }
        Assert.Equal(40, Count("TestNode(Clone)"));
    }

    [Fact]
    public void ATakenSlotRefusesAndTheNodeStays()
    {
        Boot();
        Do("press InventoryButton");
        Add("ArmourPickup", 2);
        Do("press Equip", "press Equip");
        // The second Equip fails, so one node stays in the inventory and armour shows 60.
        Assert.Equal(1, Count("Node(Clone)"));
        Assert.Equal("60", Text("Armour"));
    }

    [Fact]
    public void ASecondPotionWaitsForTheFirstToRunOut()
    {
        Boot();
        Do("press InventoryButton");
        Add("PotionPickup", 2);
        Player.inDamage(90);
        Do("press Use", "press Use");
        Assert.Equal(1, Count("ConNode(Clone)"));
        // Once the first potion has run out, health may rise by at most 2 over the next 2 seconds.
        Do("wait 5.2");
        int ended = Health();
        Do("wait 2");
        Assert.InRange(Health() - ended, 0, 2);
        Do("press Use");
        Assert.Equal(0, Count("ConNode(Clone)"));
    }

    [Fact]
    public void AQuestKeyOutOfOrderIsIgnored()
    {
        Boot();
        Do("move 8 0", "wait 2.5");
        Assert.Equal("Take the sword.", Text("QuestInfo"));
        Do("click SwordPickup", "wait 1.5");
        Assert.Equal("Walk to the gate.", Text("QuestInfo"));
    }

    [Fact]
    public void AClickOnUiMovesNobody()
    {
        Boot();
        Engine.Click(1, 5, 5, true);
        Do("wait 1");
        Assert.True(At("Player", 0, 0));
    }

    [Fact]
    public void SkeletonAttacksThePlayerInRangeAndPatrolsWhenHeLeaves()
    {
        Boot();
        Do("move 14 10");
        // Until steps 0.02-second frames, at most 1500 of them here, until health falls below 100.
        Until(() => Health() < 100, 30);
        Assert.Equal(Find<Interactable>("Player"), Find<MotorBehaviour>("Skeleton").queryFocus());
        Do("move 0 0", "wait 3");
        Assert.Null(Find<MotorBehaviour>("Skeleton").queryFocus());
        Vector3 before = Find<Transform>("Skeleton").position;
        Do("wait 1");
        // Moving between 0.5 and 2.1 units in one second shows that the skeleton patrols rather
        // than standing still.
        Assert.InRange(Vector3.Distance(before, Find<Transform>("Skeleton").position), 0.5f, 2.1f);
    }

    [Fact]
    public void JukeBoxPlaysOnlyAKnownSetAtARandomPitch()
    {
        Boot();
        Find<JukeBox>("Player").audioCall("roar");
        Assert.Empty(Engine.sounds);
        Find<JukeBox>("Player").audioCall("swing");
        // The pattern accepts whoosh1 or whoosh2, a pitch from 1.00 to 2.99 with two decimals, and
        // volume 0.80.
        Assert.Matches(@"^whoosh[12] pitch [12]\.\d\d volume 0\.80$", Assert.Single(Engine.sounds));
    }
}
