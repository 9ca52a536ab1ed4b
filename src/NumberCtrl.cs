/*
 * Renders a string of digits and '+' as pooled sprite objects centred on offsetX at height y.
 * SetValue grows or shrinks the pooled list to the string length, then sets each sprite, theme
 * color, scale and position; ClearValue returns them all to the pool. The sorting-layer methods
 * iterate the list, so SetValue must run first.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

public class NumberCtrl : MonoBehaviour {
    public NumberSpriteSource source;
    public float y;
    public float offsetX;

    List<GameObject> digits;
    
    void RemoveDigit(GameObject digitObj) {
        // Detached before release so the pool gets back an unparented object.
        digitObj.transform.SetParent(null);
        PoolCtrl.Instance.ReleaseObject(digitObj);
        digits.Remove(digitObj);
    }

    public void SetValue(string str) {
        if (digits == null) {
            digits = new List<GameObject>();
        }

        // Longer strings use smaller digits: up to 4 characters 0.5, 5 characters 0.4, 6 or more
        // 0.3.
        float scale = 0.5f;
        if (str.Length > 4) {
            scale = 0.4f;
        }
        if (str.Length > 5) {
            scale = 0.3f;
        }

        while(digits.Count != str.Length) {
            if (digits.Count > str.Length) {
                RemoveDigit(digits[digits.Count - 1]);
            }
            else {
                GameObject digitObj = PoolCtrl.Instance.GetObject(EntityType.Digit);
                digits.Add(digitObj);
                digitObj.transform.SetParent(transform, false);
            }
        }

        for (int i = 0; i < digits.Count; i++) {
            // '+' maps to sprite index 10; any other character must parse as a single digit 0 to
            // 9.
            int value = (str[i] == '+') ? 10 : Int32.Parse(str[i].ToString());
            digits[i].GetComponent<SpriteRenderer>().sprite = source.Get(value);
            digits[i].GetComponent<SpriteRenderer>().color = ThemeCtrl.Instance.CurTheme.numberColor;
            digits[i].transform.localScale = new Vector3(scale, scale, 1);
            // Centres the row on offsetX: 3 digits at scale 0.5 land at offsetX-0.5, offsetX and
            // offsetX+0.5.
            digits[i].transform.localPosition = new Vector3(offsetX - digits.Count * scale / 2 + scale/2 + i * scale, y, 0);
        }

    }

    public void ClearValue() {
        while (digits != null && digits.Count > 0) {
            RemoveDigit(digits[digits.Count - 1]);
        }
    }

    public void SetSortingLayerBeforeShooting() {
        foreach(GameObject digit in digits) {
            digit.GetComponent<SpriteRenderer>().sortingLayerName = "BulletBlockDigit";
        }
    }

    public void SetSortingLayerAfterShooting() {
        foreach (GameObject digit in digits) {
            digit.GetComponent<SpriteRenderer>().sortingLayerName = "BlockDigit";
        }
    }
}
