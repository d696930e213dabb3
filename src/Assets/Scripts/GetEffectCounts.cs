/*
 * Keeps a count of live effects on this object. EffectAdd raises it, and DestroyEff lowers it and
 * removes the object through Spawner_c.Destroy once it reaches zero or below. Disabling the object
 * resets the count.
 */
using UnityEngine;

public class GetEffectCounts : MonoBehaviour {
    public int effcounts = 0;

    void OnDisable() {
        effcounts = 0;
    }

    public void EffectAdd() {
        effcounts = effcounts + 1;
    }

    public void DestroyEff() {
        effcounts -= 1;
        GameObjectDestroy();
    }

    void GameObjectDestroy() {
        if (effcounts <= 0) {
            Spawner_c.Destroy(gameObject);
        }
    }
}
