/*
 * Asset holding sprites indexed by value; NumberCtrl reads 0 to 9 for digits and 10 for '+'.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Source", menuName = "Source/NumberSpriteSource", order = 1)]
public class NumberSpriteSource : ScriptableObject {
    public Sprite[] sprites;

    public int Count {
        get {
            return sprites.Length;
        }
    }

    public Sprite Get(int value) {
        return sprites[value];
    }
}
