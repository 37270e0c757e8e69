/*
 * Enemy-count quest check that, after every listed enemy dies, fires "openDoor" on each listed
 * animator and then reports its parity key.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParityAction : QuestEnemyParity
{
    public List<Animator> animators;

    void Start()
    {
        base.Start();
    }

    protected override void enemyDied()
    {
        enemiesLeft -= 1;

        if (enemiesLeft <= 0)
        {
            foreach (var animator in animators)
            {
                animator.SetTrigger("openDoor");
                Debug.Log("was here");
            }
            manager.parityCheck(parityKey);
        }
    }
}
