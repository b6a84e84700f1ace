/*
 * JSON of an object's fields, as Unity stores them. Unity style takes public and [SerializeField]
 * fields; all-fields style also takes private ones and auto-property values, for plain classes
 * kept whole. [NonSerialized] fields and delegates are left out either way, and objects are
 * rebuilt without running a constructor when they have no parameterless one.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace HyperCasual.Storages
{
    internal static class FieldSerializer
    {
        /// <summary>
        /// Built once and shared by every call; the bool passed to ToJson and FromJson picks one of
        /// the two.
        /// </summary>
        private static readonly JsonSerializerSettings unityStyle = Make(false);
        private static readonly JsonSerializerSettings allFields = Make(true);

        public static string ToJson(object value, bool includePrivate)
        {
            return JsonConvert.SerializeObject(value, includePrivate ? allFields : unityStyle);
        }

        public static T FromJson<T>(string json, bool includePrivate)
        {
            return JsonConvert.DeserializeObject<T>(json, includePrivate ? allFields : unityStyle);
        }

        /// <summary>
        /// Replace makes reading swap in the JSON's lists and objects instead of adding to those
        /// already set by initializers, so a list that starts with two items and JSON holding three
        /// ends with three, not five.
        /// </summary>
        private static JsonSerializerSettings Make(bool includePrivate)
        {
            return new JsonSerializerSettings
            {
                ContractResolver = new FieldResolver(includePrivate),
                ObjectCreationHandling = ObjectCreationHandling.Replace,
            };
        }

        private class FieldResolver : DefaultContractResolver
        {
            private readonly bool includePrivate;

            public FieldResolver(bool includePrivate)
            {
                this.includePrivate = includePrivate;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                // A reference type with no parameterless constructor, public or not, is made blank
                // with no constructor or field initializer run, so fields missing from the JSON
                // stay zero or null. Its creator parameters are cleared so nothing is matched to a
                // constructor.
                if (!objectType.IsValueType && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                {
                    contract.OverrideCreator = _ => RuntimeHelpers.GetUninitializedObject(objectType);
                    contract.CreatorParameters.Clear();
                }
                return contract;
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var properties = new List<JsonProperty>();
                // Each level of the hierarchy is read on its own with DeclaredOnly, since
                // base-class private fields are not returned from the derived type; stopping
                // before object gets every field once.
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
                        // In Unity style a non-public field is kept only with [SerializeField].
                        if (!includePrivate && !field.IsPublic && !field.IsDefined(typeof(SerializeField))) continue;
                        var property = CreateProperty(field, memberSerialization);
                        // An auto-property's value is kept under the property's name.
                        property.PropertyName = field.Name.StartsWith("<") ? field.Name.Substring(1, field.Name.IndexOf('>') - 1) : field.Name;
                        // Every kept field is read and written even if it is readonly or carries a
                        // JSON ignore attribute.
                        property.Readable = true;
                        property.Writable = true;
                        property.Ignored = false;
                        properties.Add(property);
                    }
                }
                // Only fields are in the list, so properties with bodies are never written.
                return properties;
            }
        }
    }
}
