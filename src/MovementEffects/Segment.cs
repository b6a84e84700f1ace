/*
 * Declares the update segments Update, FixedUpdate, LateUpdate, SlowUpdate and EditorUpdate;
 * Update is the default value.
 */
using UnityEngine;

namespace MovementEffects
{
    public enum Segment
    {
        Update,
        FixedUpdate,
        LateUpdate,
        SlowUpdate,
        EditorUpdate
    }
}
