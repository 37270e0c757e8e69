/*
 * Keeps one instance; any later copy destroys its own GameObject in Start. addKey appends integers
 * to a private list.
 */
using System.Collections.Generic;
using UnityEngine;


public class keyMaker : MonoBehaviour
{
    private List<int> playersKeys = new List<int>();

    private static keyMaker instance;

    private void Start()
    {
        if (instance == null)
        {
            instance = this;
            return;
        }

        if (instance != null)
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        
    }

    public void addKey(int key)
    {
        // Duplicates are kept; the list does not check for repeats.
        playersKeys.Add(key);
    }
}
