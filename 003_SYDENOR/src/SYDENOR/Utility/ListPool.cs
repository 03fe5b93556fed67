/*
 * Hands out reusable List<T> instances from one static pool per element type T; OnRelease is given
 * to that pool as its release callback and clears each list, so released lists hold no old items.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace SYDENOR.Utility
{
    public static class ListPool<T>
    {
        #region 公共方法
        // Object pool to avoid allocations.
        static readonly ObjectPool<List<T>> _listPool = new ObjectPool<List<T>>(null, OnRelease);

        public static List<T> Get()
        {
            return _listPool.Get();
        }

        public static void Release(List<T> toRelease)
        {
            _listPool.Release(toRelease);
        }

        static void OnRelease(List<T> list)
        {
            list.Clear();
        }
        #endregion
    }


}
