/*
 * Shows an upgrade level on four bar sprites: bars below the level are opaque and the rest half
 * transparent, so level 2 lights bar1 and bar2.
 */
using UnityEngine;

public class UpgradesBar : MonoBehaviour {

    public SpriteRenderer bar1;
    public SpriteRenderer bar2;
    public SpriteRenderer bar3;
    public SpriteRenderer bar4;

    public void SetValue(int value) {
        SpriteRenderer[] bars = new SpriteRenderer[]{bar1, bar2, bar3, bar4};
        for (int i = 0; i < bars.Length; ++i) {
            if (value <= i) {
                bars[i].color = new Color(1, 1, 1, 0.5f);
            }
            else {
                bars[i].color = new Color(1, 1, 1, 1);
            }
        }
    }
}
