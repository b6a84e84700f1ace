/*
 * Tracks unlockable achievements and persists them in a KeyValueStore under the key
 * "GroupName_Key". A manager builds each Achievement through MakeNewAchievement, reusing a stored
 * copy when the store has that key, and subscribes SaveAchievement to its OnAchieved event, so an
 * achievement is written back as soon as it is achieved. CheckAllAchievement polls each registered
 * condition in registration order. The ordered variants chain achievements: each new
 * OrderedAchievement starts locked and is unlocked by the one made just before it, so one pass
 * over satisfied conditions can cascade from first to last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HyperCasual.Storages;
using UnityEngine;

namespace HyperCasual.User.AchievementSystem
{
    [System.Serializable]
    public class Achievement
    {
        /// <summary>
        /// Marked NonSerialized so subscribed listeners are not written with the achievement when
        /// the manager stores it.
        /// </summary>
        [field: System.NonSerialized] public event System.Action<Achievement> OnAchieved;
        public string Key { get; protected set;}
        public string Description { get; protected set;}

        /// <summary>
        /// Serialized flag that holds the persisted state; only Achieve sets it.
        /// </summary>
        [SerializeField] protected bool isAchieved;
        public bool IsAchieved => isAchieved;

        /// <summary>
        /// Both ratio delegates stay null until RegisterRatioTextFunc and RegisterRatioFunc are
        /// called; reading RatioText or Ratio before that throws a NullReferenceException.
        /// </summary>
        protected System.Func<string> makeRatioText;
        public string RatioText => makeRatioText();
        
        protected System.Func<float> makeRatio;
        public float Ratio => makeRatio();

        /// <summary>
        /// The constructor always overwrites this default with the delegate it is given.
        /// </summary>
        protected System.Func<bool> AchievingCondition = () => true;

        public Achievement(string key, string group, string description, System.Func<bool> achievingCondition)
        {
            Key = key;
            Description = description;

            AchievingCondition = achievingCondition;
            GroupName = group;
        }

        /// <summary>
        /// Returns this so listener and ratio registrations can be chained after construction.
        /// </summary>
        public Achievement AddListenerOnAchieved(System.Action<Achievement> action)
        {
            OnAchieved += action;
            return this;
        }

        public Achievement RegisterRatioTextFunc(System.Func<string> func)
        {
            makeRatioText = func;
            return this;
        }

        public Achievement RegisterRatioFunc(Func<float> func)
        {
            makeRatio = func;
            return this;
        }

        /// <summary>
        /// Returns true only on the call that achieves; an achievement that is already achieved, or
        /// whose condition fails, returns false and raises nothing.
        /// </summary>
        public bool TryAchieving()
        {
            if (canUnlockFirst)
            {
                Achieve();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Because &amp;&amp; short-circuits, the condition delegate is no longer evaluated once
        /// the achievement is achieved.
        /// </summary>
        protected virtual bool canUnlockFirst => 
            !isAchieved && AchievingCondition.Invoke();

        public string GroupName { get; private set; }

        /// <summary>
        /// Sets the flag and raises OnAchieved without consulting the condition, so calling it
        /// directly bypasses canUnlockFirst and any subclass lock.
        /// </summary>
        public void Achieve()
        {
            isAchieved = true;
            OnAchieved?.Invoke(this);

            if (string.IsNullOrEmpty(GroupName))
            {
                var _ = Key;
            }
            else
            {
                var __ = $"{GroupName}_{Key}";
            }
            
        }
    }

    public class AchievementManager
    {
        KeyValueStore store;
        
        const string defaultKvsKey = "__Default";

        /// <summary>
        /// CheckAllAchievement, GetUnLockAchievement and the ordered chaining all walk this list
        /// front to back, so registration order matters.
        /// </summary>
        protected List<Achievement> Achievements = new List<Achievement>();

        protected AchievementManager(KeyValueStore store)
        {
            this.store = store;
        }

        /// <summary>
        /// Each call builds a new manager with an empty list over the store named after key;
        /// managers for the same key share that store but not their registrations.
        /// </summary>
        public static AchievementManager Get(string key = defaultKvsKey)
        {
            var _store = KeyValueStore.Get($"__HyperCommonAchievement.{key}");
            return new AchievementManager(_store);
        }

        /// <summary>
        /// Duplicate keys are not rejected: a second call with the same key adds another list entry
        /// and another save subscription.
        /// </summary>
        public virtual Achievement MakeNewAchievement(string key, string description, Func<bool> achievingCondition, string groupName  = "Default")
        {
            // A stored copy takes precedence over the passed description and condition; only a
            // missing key creates a fresh Achievement.
            var achievement = GetAchievement<Achievement>(key, groupName);
            if (achievement == null)
            {
                achievement = new Achievement(key, groupName, description, achievingCondition);
            }
            Achievements.Add(achievement);
            achievement.OnAchieved += SaveAchievement;
            return achievement;
        }

        /// <summary>
        /// Returns true when nothing else is registered, since All on an empty sequence is true.
        /// </summary>
        public bool IsAchievedAllExceptFor(Achievement achievement)
        {
            return Achievements.Where(a => a != achievement).All(a => a.IsAchieved);
        }

        /// <summary>
        /// AutoSave is off while SaveAchievement fires for each newly achieved item; then one Save
        /// writes the batch and AutoSave is restored.
        /// </summary>
        public void CheckAllAchievement()
        {
            store.AutoSave = false;
            foreach (var achievement in Achievements)
            {
                achievement.TryAchieving();
            }
            store.AutoSave = true;
            store.Save();
        }

        public static void ResetAllAchievement(string key = defaultKvsKey)
        {
            var store = KeyValueStore.Get($"__HyperCommonAchievement.{key}");
            store.RemoveAll();
        }

        public void Reset()
        {
            store.RemoveAll();
        }

        protected void SaveAchievement(Achievement achievement)
        {
            // Uses the same key format as GetAchievement, so a saved achievement is found again
            // when made with the same group and key.
            store.Set($"{achievement.GroupName}_{achievement.Key}", achievement);
        }

        /// <summary>
        /// Returns default(T), which is null for the achievement types, when the key is absent.
        /// </summary>
        protected T GetAchievement<T>(string key, string groupName)
        {
            var keyName = $"{groupName}_{key}";
            if (store.HasKey(keyName))
            {
                return store.Get<T>(keyName);
            }
            else
            {
                return default(T);
            }
        }

        /// <summary>
        /// Returns the first achievement in registration order that is not yet achieved, skipping
        /// the one keyed "vip", or null when none qualifies.
        /// </summary>
        public Achievement GetUnLockAchievement()
        {
            Debug.Log("bbbbbbbbbbbbbbbbbbbbbbbbbb");
            foreach (var achievement in Achievements)
            {
                Debug.Log(achievement.Key);
                Debug.Log(achievement.IsAchieved);
                if (!achievement.IsAchieved && achievement.Key != "vip")
                {
                    return achievement;
                }
            }
            return null;
        }

        public Achievement GetVipAchievement()
        {
            foreach (var achievement in Achievements)
            {
                if (achievement.Key == "vip")
                {
                    return achievement;
                }
            }
            return null;
        }

    }
    [Serializable]
    public class OrderedAchievement : Achievement
    {
        /// <summary>
        /// RegisterToLast only ever clears this flag; nothing sets it back after construction.
        /// </summary>
        [SerializeField] protected bool isLocked;
        public bool IsLocked => isLocked;
        
        public OrderedAchievement(string key, string group, string description, System.Func<bool> achievingCondition) : base(key, group, description, achievingCondition)
        {
            isLocked = true;
        }

        /// <summary>
        /// With no previous achievement, or one already achieved, this one starts unlocked;
        /// otherwise it unlocks when the previous one is achieved.
        /// </summary>
        public void RegisterToLast(Achievement last)
        {
            if (last == null || last.IsAchieved)
            {
                Unlock();
            }
            else
            {
                last.OnAchieved += _ => Unlock();
            }
        }

        /// <summary>
        /// An ordered achievement must be unlocked as well as unachieved with its condition met.
        /// </summary>
        protected override bool canUnlockFirst => !isLocked && base.canUnlockFirst;

        protected void Unlock()
        {
            isLocked = false;
        }
    }

    public class OrderedAchievementManager : AchievementManager
    {
        protected OrderedAchievementManager(KeyValueStore store) : base(store)
        {
            
        }
        
        public static new OrderedAchievementManager Get(string key = "__Default")
        {
            var store = KeyValueStore.Get($"__HyperCommonAchievement.{key}");
            return new OrderedAchievementManager(store);
        }

        public override Achievement MakeNewAchievement(string key, string description, Func<bool> achievingCondition, string groupName  = "Default")
        {
            // The "Ordered" prefix keeps these store keys apart from plain achievements in the
            // same group, e.g. group "Default" and key "a" save as "OrderedDefault_a"; the
            // prefixed name also becomes GroupName, so saving and loading use the same key.
            var storeKeyGroup = "Ordered" + groupName;
            var achievement = GetAchievement<OrderedAchievement>(key, storeKeyGroup);
            if (achievement == null)
            {
                achievement = new OrderedAchievement(key, storeKeyGroup, description, achievingCondition);
            }
            // Chains to the previous achievement before this one is added, so the first has no
            // predecessor and starts unlocked. The predecessor's SaveAchievement handler was
            // subscribed earlier, so it runs before this Unlock.
            achievement.RegisterToLast(Achievements.LastOrDefault());
            Achievements.Add(achievement);
            achievement.OnAchieved += SaveAchievement;
            return achievement;
        }
    }
}
