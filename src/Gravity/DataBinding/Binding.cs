/*
 * Connects a member of a source object, named by a path ("A" or "A.B"), with a member of a target
 * object. In the default mode the target gets the source value on Bind and on each PropertyChanged
 * of the path's first name; in OneWayToSource the source gets the target value on Bind and
 * UpdateSource. Flags reset the target or the source to its default value on Unbind.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace Gravity.DataBinding
{
    /// <summary>
    /// Members are found by reflection, public instance properties first and then fields, so every
    /// read and write checks the member's type at run time.
    /// </summary>
    public class Binding : IBinding
    {
        public enum BindingMode
        {
            OneWay,
            /// <summary>
            /// OneWayToSource copies once on Bind and afterwards only when UpdateSource is called;
            /// it listens to neither side.
            /// </summary>
            OneWayToSource,
        }

        [Flags]
        public enum ControlFlags
        {
            None = 0,
            ResetTargetValue = 1,
            /// <summary>
            /// Both flags can be set together; Unbind resets the target first, then the source.
            /// </summary>
            ResetSourceValue = 2,
        }

        private readonly string[] path;
        private readonly object target;
        private readonly string targetProperty;
        private readonly BindingMode mode;
        /// <summary>
        /// Null means unbound, so binding to null leaves the Binding unbound.
        /// </summary>
        private object source;

        public ControlFlags Flags { get; set; }

        public bool IsBound { get { return source != null; } }

        public Binding(string path, object target, string targetProperty, BindingMode mode = BindingMode.OneWay)
        {
            // A null or empty path gives one empty name. "Player.Name" gives ["Player", "Name"],
            // and path[0], "Player", is the name listened for.
            this.path = (path ?? string.Empty).Split('.');
            this.target = target;
            this.targetProperty = targetProperty;
            this.mode = mode;
        }

        public void Bind(object source)
        {
            // Unbinding first means a rebind drops the old PropertyChanged handler and applies the
            // reset flags to the old source.
            Unbind();
            this.source = source;
            if (mode == BindingMode.OneWayToSource)
            {
                // No handler is added in this mode, so the source changes only through
                // UpdateSource.
                UpdateSource();
                return;
            }
            var notify = source as INotifyPropertyChanged;
            if (notify != null)
            {
                notify.PropertyChanged += OnPropertyChanged;
            }
            // The target takes the current value at once instead of waiting for the first change.
            UpdateTarget();
        }

        public void Unbind()
        {
            if (!IsBound) { return; }
            var notify = source as INotifyPropertyChanged;
            if (notify != null)
            {
                notify.PropertyChanged -= OnPropertyChanged;
            }
            if ((Flags & ControlFlags.ResetTargetValue) != 0)
            {
                SetMember(target, targetProperty, null);
            }
            if ((Flags & ControlFlags.ResetSourceValue) != 0)
            {
                // GetOwner still walks the old source here, because source is cleared only
                // afterward.
                SetMember(GetOwner(), path[path.Length - 1], null);
            }
            source = null;
        }

        public void UpdateTarget()
        {
            if (!IsBound) { return; }
            // If a middle member of the path is null, value stays null and ConvertValue gives the
            // target its type's default.
            object value = GetOwner();
            if (value != null)
            {
                value = GetMember(value, path[path.Length - 1]);
            }
            SetMember(target, targetProperty, value);
        }

        public void UpdateSource()
        {
            if (!IsBound) { return; }
            // With a null owner, SetMember returns without writing.
            SetMember(GetOwner(), path[path.Length - 1], GetMember(target, targetProperty));
        }

        public override string ToString()
        {
            return string.Format("Binding ({0} -> {1}.{2})", string.Join(".", path), target, targetProperty);
        }

        private void OnPropertyChanged(object sender, string propertyName)
        {
            // Only a change of the first name refreshes the target. For "A.B", a change raised by
            // the object in A is not heard, because only the source is subscribed.
            if (string.IsNullOrEmpty(propertyName) || propertyName == path[0])
            {
                UpdateTarget();
            }
        }

        // The object that holds the last member of the path.
        private object GetOwner()
        {
            object owner = source;
            // For "A.B.C" this reads A, then B, and stops at the first null.
            for (int i = 0; i < path.Length - 1 && owner != null; i++)
            {
                owner = GetMember(owner, path[i]);
            }
            return owner;
        }

        private const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance;

        private static object GetMember(object obj, string name)
        {
            PropertyInfo property = obj.GetType().GetProperty(name, Members);
            // A property wins over a field of the same name; a property without a public getter
            // falls through to the field lookup.
            if (property != null && property.CanRead && property.GetGetMethod() != null)
            {
                return property.GetValue(obj, null);
            }
            FieldInfo field = obj.GetType().GetField(name, Members);
            if (field != null)
            {
                return field.GetValue(obj);
            }
            Debug.LogWarningFormat("Binding: no readable member {0} on {1}", name, obj.GetType().Name);
            // A missing member is only logged and reads as null.
            return null;
        }

        private static void SetMember(object obj, string name, object value)
        {
            if (obj == null) { return; }
            PropertyInfo property = obj.GetType().GetProperty(name, Members);
            if (property != null && property.GetSetMethod() != null)
            {
                property.SetValue(obj, ConvertValue(value, property.PropertyType), null);
                return;
            }
            FieldInfo field = obj.GetType().GetField(name, Members);
            if (field != null)
            {
                field.SetValue(obj, ConvertValue(value, field.FieldType));
                return;
            }
            Debug.LogWarningFormat("Binding: no writable member {0} on {1}", name, obj.GetType().Name);
        }

        private static object ConvertValue(object value, Type type)
        {
            if (value == null)
            {
                // Null becomes the default of a value type (0, false), so SetValue does not fail
                // on it.
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(string))
            {
                return value.ToString();
            }
            // Other types go through Convert.ChangeType, so an int 3 written to a float property
            // becomes 3f. Values that are not IConvertible throw here.
            return System.Convert.ChangeType(value, type);
        }
    }
}
