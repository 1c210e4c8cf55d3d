/*
 * Gives a sprite a fading squash-and-stretch wobble, driven by the inherited liveTime, and removes
 * itself when the wobble ends.
 */
using System;
using UnityEngine;

public class Jellier : DNGameObject {

    private SpriteRenderer obj;
    private float jellyScale;
    private float speed;

    private float origScale = 1f;

    public void Init(SpriteRenderer ob, float speed, float scale) {
        jellyScale = scale;
        this.speed = speed;
        obj = ob;

        origScale = obj.transform.localScale.x;
    }

    public override void UpdateLogic(float dt)
    {
        base.UpdateLogic(dt);

        float ar = (liveTime * speed);
        // Width grows by val while height shrinks by it. The amplitude falls linearly from
        // jellyScale to zero as the phase reaches 3π, one and a half sine periods.
        float val = Mathf.Sin(ar) * jellyScale * (Mathf.PI * 3  - ar) / (Mathf.PI * 3);
        obj.transform.localScale = new Vector3(origScale + val, origScale - val);

        // With speed 10 this happens once liveTime reaches about 0.94; the scale is then reset
        // exactly and the component destroys itself.
        if (ar >= Math.PI * 3) {
            obj.transform.localScale = Vector3.one * origScale;
            if (this) {
                Destroy(GetComponent<Jellier>());
            }
        }
    }
}
