/*
 * Groups Unity objects into separate stacks by key. Each stack is a UnityObjectPool, created on
 * the first Push for its key, and every stack shares the pop and push callbacks given at
 * construction. Pop and TryPopValue first check Contains, which is true only for a key whose pool
 * exists and holds at least one object, so they never pop an empty stack. Release passes its
 * callback to every pool and then forgets all keys, while the pop and push callbacks stay set for
 * later pushes.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace SYDENOR.Utility
{
    /// <summary>
    /// 多类型Unity对象池
    /// </summary>
    public class MultiUnityObjectPool<TKey, TValue> where TValue : UnityEngine.Object
    {
        private Dictionary<TKey, UnityObjectPool<TValue>> _dataDictionary;
        /// <summary>
        /// 弹出时调用
        /// </summary>
        private UnityAction<TValue> _onActionPop;
        /// <summary>
        /// 推进时调用
        /// </summary>
        private UnityAction<TValue> _onActionPush;
        /// <summary>
        /// 构造函数
        /// </summary>
        public MultiUnityObjectPool(UnityAction<TValue> onActionPop = null, UnityAction<TValue> onActionPush = null)
        {
            _dataDictionary = new Dictionary<TKey, UnityObjectPool<TValue>>();
            _onActionPop = onActionPop;
            _onActionPush = onActionPush;
        }

        /// <summary>
        /// The comparer decides which keys share a pool; for example, a case-insensitive string
        /// comparer puts "A" and "a" in one stack.
        /// </summary>
        public MultiUnityObjectPool(IEqualityComparer<TKey> comparer, UnityAction<TValue> onActionPop = null, UnityAction<TValue> onActionPush = null)
        {
            _dataDictionary = new Dictionary<TKey, UnityObjectPool<TValue>>(comparer);
            _onActionPop = onActionPop;
            _onActionPush = onActionPush;
        }

        //析构函数，释放内存
        ~MultiUnityObjectPool()
        {
            // Called with no callback, so any objects still pooled are only dropped from the
            // stacks and not handed anywhere.
            Release(null);
            _dataDictionary = null;
            _onActionPop = null;
            _onActionPush = null;
        }

        public bool Contains(TKey key)
        {
            if (!_dataDictionary.ContainsKey(key))
            {
                return false;
            }

            UnityObjectPool<TValue> pool = _dataDictionary[key];
            if (pool == null)
            {
                return false;
            }

            if (pool.Count <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 容量
        /// </summary>
        public int Count(TKey key)
        {
            UnityObjectPool<TValue> pool;
            if (!_dataDictionary.TryGetValue(key, out pool) || pool == null)
            {
                // Unknown keys and null slots both report 0, so callers need not call Contains
                // first.
                return 0;
            }
            return pool.Count;
        }

        public void Push(TKey key, TValue value)
        {
            // A key whose slot holds null is treated like a missing key and gets a fresh pool with
            // the shared callbacks.
            if (!_dataDictionary.ContainsKey(key)
                || _dataDictionary[key] == null)
            {
                _dataDictionary[key] = new UnityObjectPool<TValue>(_onActionPop, _onActionPush);
            }

            _dataDictionary[key].Push(value);
        }

        public TValue Pop(TKey key)
        {
            if (!Contains(key))
            {
                return null;
            }
            return _dataDictionary[key].Pop();
        }

        public bool TryPopValue(TKey key, out TValue value)
        {
            value = null;
            if (!Contains(key))
            {
                return false;
            }

            // Contains has already confirmed a non-empty pool, so this Pop returns the top object
            // of that key's stack.
            value = Pop(key);
            return true;
        }

        public void Release(UnityAction<TValue> onRelease)
        {
            foreach (var pair in _dataDictionary)
            {
                var pool = pair.Value;
                if (pool == null)
                    continue;

                pool.Release(onRelease);
            }
            _dataDictionary.Clear();
        }

        /// <summary>
        /// Returns the dictionary's own enumerator, so foreach walks key and pool pairs directly; a
        /// Push with a new key or a Release during that loop changes the dictionary and makes the
        /// enumerator throw.
        /// </summary>
        public Dictionary<TKey, UnityObjectPool<TValue>>.Enumerator GetEnumerator()
        {
            return _dataDictionary.GetEnumerator();
        }
    }
}
