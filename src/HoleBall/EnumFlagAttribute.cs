using UnityEngine;

namespace HoleBall
{
    /// <summary>
    /// Marks an enum field whose value is a set of flags, so the inspector offers one toggle a flag.
    /// </summary>
    public class EnumFlagAttribute : PropertyAttribute
    {
    }
}
