using UnityEngine;

/// <summary>
/// Defines extension methods for Transform component.
/// </summary>
public static class TransformExtension
{
    /// <summary>
    /// Activates the indexed child and deactivates all other children.
    /// </summary>
    /// <param name="index">Index of active object, -1 to deactivate all children.</param>
    /// <returns>active child object transform or null, if no index matches or index == -1.</returns>
    public static Transform SetChildActive(this Transform t, int index = -1)
    {
        // Every child is visited, so at most one child ends up active. An index of -1 or one past
        // the last child deactivates all of them.
        Transform target = null;
        for (int i = 0; i < t.childCount; i++)
        {
            var operationChild = t.GetChild(i).gameObject;
            if (i == index)
            {
                operationChild.SetActive(true);
                target = operationChild.transform;
            }
            else
                operationChild.SetActive(false);
        }
        return target;
    }

    /// <summary>
    /// Activates the children with the given name and deactivates all other children.
    /// </summary>
    /// <param name="childName">Name of the object to activate.</param>
    /// <returns>active child object transform or null, if no child name matches.</returns>
    public static Transform SetChildActive(this Transform t, string childName)
    {
        Transform target = null;
        for (int i = 0; i < t.childCount; i++)
        {
            var operationChild = t.GetChild(i).gameObject;
            // Every child with a matching name is activated, but only the last match is returned.
            // Comparison is ordinal and case-sensitive.
            if (operationChild.name.Equals(childName))
            {
                operationChild.SetActive(true);
                target = operationChild.transform;
            }
            else
                operationChild.SetActive(false);
        }
        return target;
    }

    /// <summary>
    /// Sets the x component of transform position.
    /// </summary>
    /// <param name="x">x.</param>
    public static void SetX(this Transform t, float x)
    {
        // Position is a struct property, so the whole vector must be reassigned. Writes
        // world-space position, not local.
        t.position = new Vector3(x, t.position.y, t.position.z);
    }

    /// <summary>
    /// Sets the y.
    /// </summary>
    /// <param name="y">y.</param>
    public static void SetY(this Transform t, float y)
    {
        t.position = new Vector3(t.position.x, y, t.position.z);
    }

    /// <summary>
    /// Sets this transform as the parent of child.
    /// </summary>
    /// <param name="child">Child.</param>
    public static void AttachChild(this Transform t, Transform child, bool keepLocals = false)
    {
        if (keepLocals)
        {
            // Reparenting keeps world pose by default, which changes local values. Saving and
            // restoring them keeps the child's local offset under the new parent.
            var pos = child.localPosition;
            var rotation = child.localRotation;
            var scale = child.localScale;
            child.parent = t;
            child.localPosition = pos;
            child.localRotation = rotation;
            child.localScale = scale;
        }
        else
            child.parent = t;
    }

    /// <summary>
    /// Destroys all child.
    /// </summary>
    public static void DestroyAllChild(this Transform t)
    {
        // Destroy is deferred to the end of the frame, so childCount and the indices stay stable
        // during this loop.
        for (int i = 0; i < t.childCount; i++)
            Object.Destroy(t.GetChild(i).gameObject);
    }
}
