/*
 * Tracks one Unity object per key together with a use count, so a shared instance can be lent out
 * and freed only when nobody holds it. AddPool stores an object at count zero, Use raises the
 * count and returns the object, and UnUsed lowers it without going below zero. Clear frees and
 * removes only entries whose count is zero, while ForceClear frees every entry. Freeing runs the
 * callback set by SetReleaseCallback, which decides what actually happens to the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SYDENOR.Utility
{
    /// <summary>
    /// 对象池
    /// </summary>
    public class UnityInstancePool<TKey, TValue> where TValue : UnityEngine.Object
    {
        #region 变量定义

        /// <summary>
        /// Null values are tolerated in every lookup; Contains and Use treat a key mapped to null
        /// like an absent key.
        /// </summary>
        private readonly Dictionary<TKey, InstanceInfo> _mapInstance = null;
        /// <summary>
        /// Optional; when null, freeing an entry only drops its reference to the object.
        /// </summary>
        private Action<TValue> _onRelease = null;
        #endregion

        #region 公共方法

        public UnityInstancePool()
        {
            _mapInstance = new Dictionary<TKey, InstanceInfo>();
            _onRelease = null;
        }

        /// <summary>
        /// 设置释放回调
        /// </summary>
        public void SetReleaseCallback(Action<TValue> onRelease)
        {
            _onRelease = onRelease;
        }

        /// <summary>
        /// 是否存在对象
        /// </summary>
        public bool Contains(TKey key)
        {
            if (!_mapInstance.ContainsKey(key))
            {
                return false;
            }

            var info = _mapInstance[key];
            if (info == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 是否存在对象
        /// </summary>
        public bool ContainsId(int instanceId)
        {
            // 0 marks not-found, so a search for id 0 returns false even when an entry has that
            // id.
            int result = 0;
            foreach (var pair in _mapInstance)
            {
                var info = pair.Value;
                if (info == null)
                {
                    continue;
                }

                if (info.GetInstanceId() == instanceId)
                {
                    result = instanceId;
                    break;
                }
            }

            if (result == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 查找key
        /// </summary>
        public TKey FindKey(TValue value)
        {
            // Returns default(TKey) when no entry matches, which cannot be told apart from a real
            // key equal to the default, such as 0 for int keys.
            TKey key = default(TKey);
            foreach (var pair in _mapInstance)
            {
                var info = pair.Value;
                if (info == null)
                {
                    continue;
                }

                // Matches by Unity instance id rather than by reference, scanning every entry in
                // turn.
                if (info.Instance.GetInstanceID() == value.GetInstanceID())
                {
                    key = pair.Key;
                    break;
                }
            }
            return key;
        }

        /// <summary>
        /// 添加对象
        /// </summary>
        public void AddPool(TKey key, TValue value)
        {
            if (!_mapInstance.ContainsKey(key))
            {
                _mapInstance.Add(key, null);
            }

            // Replaces any existing entry with a new one at count zero; the previous object is not
            // passed to the release callback.
            _mapInstance[key] = new InstanceInfo(value);
        }

        /// <summary>
        /// 取出对象
        /// </summary>
        public TValue Use(TKey key)
        {
            if (!_mapInstance.ContainsKey(key))
            {
                return null;
            }

            var info = _mapInstance[key];
            if (info == null)
            {
                return null;
            }
            // Each call adds one use; for example, two Use calls and one UnUsed leave a count of
            // 1, so Clear keeps the object.
            info.Use();
            return info.Instance;
        }
        
        /// <summary>
        /// 回收对象
        /// </summary>
        public void UnUsed(TKey key)
        {
            InstanceInfo info;
            if (_mapInstance.TryGetValue(key, out info))
            {
                if (info != null)
                {
                    // Missing keys and null entries are ignored without any signal to the caller.
                    info.UnUsed();
                }
            }
        }

        /// <summary>
        /// 清理未使用对象
        /// </summary>
        public void Clear()
        {
            if (_mapInstance == null)
            {
                return;
            }

            // Keys are collected first and removed after the loop, because removing from a
            // Dictionary while enumerating it throws.
            HashSet<TKey> delSet = new HashSet<TKey>();
            foreach (var pair in _mapInstance)
            {
                var info = pair.Value;
                if (info == null)
                {
                    continue;
                }

                // Objects still in use survive; for example, with counts a=0 and b=2, only a is
                // released and removed.
                if (info.UseCount > 0)
                {
                    continue;
                }

                //释放对象
                info.Release(_onRelease);
                //添加删除key逻辑
                delSet.Add(pair.Key);
            }

            //删除key
            foreach (var pair in delSet)
            {
                // The null check can only be false for reference-type keys; value-type keys always
                // pass it.
                if ((pair != null)
                    && _mapInstance.ContainsKey(pair))
                {
                    _mapInstance.Remove(pair);
                }
            }
        }

        /// <summary>
        /// 清理对象
        /// </summary>
        public void ForceClear()
        {
            if (_mapInstance == null)
            {
                return;
            }
            foreach (var pair in _mapInstance)
            {
                var info = pair.Value;
                if (info == null)
                {
                    continue;
                }

                //释放对象
                info.Release(_onRelease);
            }
            // Unlike Clear, every entry is freed whatever its use count, and null entries are
            // dropped too.
            _mapInstance.Clear();
        }

        /// <summary>
        /// 遍历
        /// </summary>
        public void Foreach(Action<TValue, int> callBack)
        {
            if (callBack == null)
            {
                return;
            }
       
            foreach (var pair in _mapInstance)
            {
                var info = pair.Value;
                if (info == null)
                {
                    continue;
                }
                // The second argument is the entry's current use count, not an index.
                callBack.Invoke(info.Instance, info.UseCount);
            }
        }

        /// <summary>
        /// 获取对象数量
        /// </summary>
        public void GetCount(out int usedCount, out int unusedCount)
        {
            // Counts entries, not uses: entries with counts 3, 0 and 1 give usedCount 2 and
            // unusedCount 1.
            usedCount = 0;
            unusedCount = 0;
            foreach (var pair in _mapInstance)
            {
                var info = pair.Value;
                if (info == null)
                {
                    continue;
                }

                if (info.Unused)
                {
                    unusedCount += 1;
                }
                else
                {
                    usedCount += 1;
                }
            }
        }
        #endregion

        #region 内部类

        /// <summary>
        /// 维护实例对象
        /// </summary>
        private class InstanceInfo
        {
            public InstanceInfo(TValue instance)
            {
                Instance = instance;
                UseCount = 0;
            }

            /// <summary>
            /// Set to null once released, which makes a second Release on the same entry do
            /// nothing.
            /// </summary>
            public TValue Instance { get; private set; }

            /// <summary>
            /// 使用次数
            /// </summary>
            public int UseCount { get; private set; }

            /// <summary>
            /// 是否空闲（未使用）
            /// </summary>
            public bool Unused
            {
                get { return UseCount <= 0; }
            }

            /// <summary>
            /// 因为需要，占用对象
            /// </summary>
            public void Use()
            {
                UseCount += 1;
            }

            /// <summary>
            /// 释放
            /// </summary>
            public void UnUsed()
            {
                // Clamped at zero, so an extra UnUsed on an idle entry leaves 0 rather than -1.
                UseCount = Mathf.Max(UseCount - 1, 0);
            }

            /// <summary>
            /// 实例编号
            /// </summary>
            public int GetInstanceId()
            {
                return Instance.GetInstanceID();
            }

            /// <summary>
            /// 释放对象
            /// </summary>
            public void Release(Action<TValue> onRelease)
            {
                // Unity's overloaded equality also treats a destroyed object as null here, so the
                // callback is skipped for it.
                if (Instance == null)
                {
                    //为null表示对象已经释放
                    return;
                }

                if (onRelease != null)
                {
                    onRelease.Invoke(Instance);
                }

                //手动释放
                Instance = null;
            }
        }
        #endregion
    }
}
