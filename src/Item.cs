using UnityEngine;

/// <summary>
/// Holds the stats for every item category at once. The code reads WeaponStats or ConsumeableStats
/// depending on type.
/// </summary>
public class Item : MonoBehaviour
{
    [Header("Item specific fields")]
    public weaponStats WeaponStats;
    public tomeStats TomeStats;
    public armourStats ArmourStats;
    public consumeableStats ConsumeableStats;

    public enum types
    //ENUM USED TO SET CURRENT "TYPE" OF THE ITEM
    {
        tomes,
        armour,
        weapons,
        consumeables
    }

    [System.Serializable]
    public struct weaponStats
    //STRUCT USED TO STORE ITEM RELATED INFO
    {
        public float damage;
        /// <summary>
        /// When equipped this becomes the attack range. The stopping distance is set 0.25 below it.
        /// </summary>
        public float range;
        public Vector3 insPosition;
        public Vector3 insRotation;
        public Vector3 backPosition;
        public Vector3 backRotation;
        /// <summary>
        /// Must hold at least one clip once equipped, because each attack indexes into it at random
        /// and uses that clip's length as the cooldown.
        /// </summary>
        public AnimationClip[] clips;
    }
    [System.Serializable]
    public struct tomeStats
    //STRUCT USED TO STORE ITEM RELATED INFO
    {
        public float healthCount;
        public float armourCount;
        public float damageCount;
        public float regenPerSec;
    }

    [System.Serializable]
    public struct armourStats
    //STRUCT USED TO STORE ITEM RELATED INFO
    {
        public float armourCount;
        public float armourHealthModifier;
    }

    [System.Serializable]
    public struct consumeableStats
    {
        public enum consumeableTypes
        //ENUM USED TO SET CURRENT "TYPE" OF THE ITEM
        {
            healthPotion,
            key,
        }
        /// <summary>
        /// Selects which of the nested stat structs applies.
        /// </summary>
        public consumeableTypes type;

        [System.Serializable]
        public struct healthPotion
        {
            public float duration;
            public float hpPerSecond;
        }

        [System.Serializable]
        public struct key
        {
            public int keyCode;
        }

        [SerializeField]
        public healthPotion healthPotionStats;
        public key keyStats;
    }


    public Sprite itemSprite;
    public types type;
}
