/*
 * Wraps one spawned digit sprite together with the prefab it came from; Destory hands it back to
 * Spawner_c.
 */
using UnityEngine;

public class UISpriteNumber
{

    public UISprite spriteNumberPrefab;
    public UISprite spriteNumber;

    public void Destory()
    {
        Spawner_c.Destroy(spriteNumber.gameObject);
    }

    public void SetColor(Color color)
    {
        if (spriteNumber)
        {
            spriteNumber.color = color;
        }
    }

    public float GetWidth()
    {
        if (spriteNumber)
        {
            Vector3 relativesize = spriteNumber.relativeSize;
            Vector2 pivotoffect = spriteNumber.pivotOffset;
            Vector4 relativepadding = spriteNumber.relativePadding;
            // left cancels out, so the width is (size.x + padding.x + padding.z) × scale.x; e.g.
            // 1, 0.1, 0.1 at scale 20 gives 24.
            float left = pivotoffect.x * relativesize.x - relativepadding.x;

            float right = (left) + relativesize.x + relativepadding.x + relativepadding.z;
            return (right - left) * spriteNumber.transform.localScale.x;
        }
        return 0;
    }

}
