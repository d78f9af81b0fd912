/*
 * Currency burst that plays a coin-drop sound for each new particle before the base class creates
 * it.
 */
using UnityEngine;

public class PACurrencyBurst : CurrencyBurst {
    protected override CurrencyItem NewParticle(Sprite sprite) {
        Grid.soundManager.PlaySingleAtPoint("cp_coin_drop1", Vector3.one);
        return base.NewParticle(sprite);
    }
}
