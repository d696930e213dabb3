/*
 * Base for nodes that show one 3D model under their transform through their own camera. It clears
 * the model, toggles the camera and spins the node about Y while a direction is set.
 */
using UnityEngine;

public abstract class AbsShow3DModel : AbsNode
{
    public enum Rotation_Direction
    {
        STOP,
        RIGHT,
        LEFT
    }
    public Camera mainCmera;
    private Rotation_Direction direction;
    public void SetActive(bool enable)
    {
        Clean();
        mainCmera.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Resets the rotation and destroys only the first child, then frees unused assets.
    /// </summary>
    internal void Clean()
    {
        transform.localRotation = Quaternion.identity;

        if (transform.childCount > 0)
        {
            NGUITools.Destroy(transform.GetChild(0).gameObject);
            Resources.UnloadUnusedAssets();
        }
    }

    public void Update1()
    {
        if (direction != Rotation_Direction.STOP)
        {
            // Spins 60 degrees per second, with RIGHT in the negative direction, on each call to
            // Update1.
            transform.Rotate(0, (direction == Rotation_Direction.RIGHT ? -60 : 60) * Time.deltaTime, 0);
        }
    }

    public void Rotation(Rotation_Direction direction)
    {
        this.direction = direction;
    }
}
