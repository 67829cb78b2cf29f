/*
 * Shows the first num sprites and hides the rest: num 3 of 5 enables indices 0–2, and num 0 or
 * less hides all of them.
 */
using UnityEngine;

public class UISpriteNumber : MonoBehaviour {

    public UISprite[] spriteList;

    public void SetNumber (int num) {
        for(int i = 0; i < spriteList.Length; i++) {
            spriteList[i].enabled = i < num;
        }
    }
}
