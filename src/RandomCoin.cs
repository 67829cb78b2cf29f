/*
 * On start, picks gold, silver or bronze with equal chance and swaps the sprite only when it
 * differs from the current one.
 */
using UnityEngine;

public class RandomCoin : MonoBehaviour {
    
    [SerializeField]
    private tk2dSprite sprite;    

    void Start () {
        // The int overload excludes the upper bound, so idx is 0, 1 or 2.
        int idx = Random.Range(0, 3); //[0 .. 3)
        switch(idx)
        {
            case 0://gold
                if (sprite.CurrentSprite.name != "coinGold")
                {
                    sprite.SetSprite("coinGold");
                }
                break;
            case 1://silver
                if (sprite.CurrentSprite.name != "coinSilver")
                {
                    sprite.SetSprite("coinSilver");
                }
                break;
            case 2://bronze
                if (sprite.CurrentSprite.name != "coinBronze")
                {
                    sprite.SetSprite("coinBronze");
                }
                break;
        }
    }
}
