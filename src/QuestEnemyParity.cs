/*
 * Counts deaths among the listed enemies through their CharacterStats onDeathEvent. When the count
 * reaches zero, it sends parityKey to the player's QuestManager. enemyDied is virtual so
 * subclasses can add actions at zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestEnemyParity : MonoBehaviour
{
    protected QuestManager manager;
    protected int enemiesLeft;
    public List<GameObject> enemies;
    public int parityKey;

    protected void Start()
    {
        manager = GameObject.FindWithTag("Player").GetComponent<QuestManager>();
        // Each listed enemy is subscribed once, so each raise of its death event lowers the count
        // by one.
        enemiesLeft = enemies.Count;
        foreach (var enemy in enemies)
        {
            enemy.GetComponent<CharacterStats>().onDeathEvent += enemyDied;
        }
    }

    protected virtual void enemyDied()
    {
        enemiesLeft -= 1;

        if (enemiesLeft <= 0)
        {
            manager.parityCheck(parityKey);
        }
    }
}
