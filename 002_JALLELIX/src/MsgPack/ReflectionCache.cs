/*
 * Caches, per Type, a map from field name to FieldInfo, so the reflection scan runs once per type.
 * Lookup checks the shared dictionary under a lock and, on a miss, builds the entry outside the
 * lock and then stores it under a second lock. RemoveCache and Clear drop entries so the next
 * Lookup rebuilds them.
 */
using System;
using System.Reflection;
 
using System.Collections.Generic;
 
namespace MsgPack
{
    public static class ReflectionCache
    {
        /// <summary>
        /// Shared by every thread; each read and write takes a lock on this dictionary instance.
        /// </summary>
        private static Dictionary<Type, ReflectionCacheEntry> _cache =
            new Dictionary<Type, ReflectionCacheEntry>();
 
        public static ReflectionCacheEntry Lookup(Type type)
        {
            ReflectionCacheEntry ret;
            lock (_cache)
            {
                if (_cache.TryGetValue(type, out ret))
                {
                    return ret;
                }
            }
 
            // Built outside the lock so the reflection does not block other lookups; two threads
            // that miss together each build an entry, and the later store wins.
            ret = new ReflectionCacheEntry(type);
            lock (_cache)
            {
                // スレッド競合でキャッシュ衝突が起きても、タイミングの問題で元に戻るだけで、他の影響がないことを期待する
                _cache[type] = ret;
            }
            return ret;
        }
 
        // フィールドやプロパティの宣言型が変化した場合には、キャッシュをクリアする必要がある
        public static void RemoveCache(Type type)
        {
            lock (_cache)
            {
                _cache.Remove(type);
            }
        }
 
        public static void Clear()
        {
            lock (_cache)
            {
                _cache.Clear();
            }
        }
    }
    public class ReflectionCacheEntry
    {
        private const BindingFlags FieldBindingFlags =
            BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.GetField | BindingFlags.SetField;
 
        public IDictionary<string, FieldInfo> FieldMap
        {
            get; private set;
        }
 
        public ReflectionCacheEntry(Type t)
        {
            // Includes public and non-public instance fields.
            var fields = t.GetFields(FieldBindingFlags);
            var map = new Dictionary<string, FieldInfo>(fields.Length);
            for (int i = 0; i < fields.Length; i++)
            {
                var field = fields[i];
                string name = field.Name;
                if (name[0] == '<')
                {
                    // backing field for auto implemented property
                    int sep;
                    // Names the backing field by its property: for "<Age>k__BackingField", sep is
                    // 4, so Substring(1, 3) gives "Age". A name whose '>' is at index 1 keeps its
                    // full text.
                    if ((sep = name.IndexOf('>')) > 1)
                    {
                        name = name.Substring(1, sep - 1);
                    }
                    // continue anyway
                }
                // If a later field yields a key already present, it replaces the earlier entry.
                map[name] = field;
            }
            this.FieldMap = map;
        }
    }
}
