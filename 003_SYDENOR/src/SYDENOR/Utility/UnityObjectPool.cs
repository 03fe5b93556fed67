/*
 * Keeps Unity objects on a last-in, first-out stack, running an optional push callback as each
 * object is stored and an optional pop callback as each one is taken back out. Release empties the
 * stack and hands each remaining live object to the callback passed to it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SYDENOR.Utility
{
    /// <summary>
    /// 泛型对象池（UnityObject子类）
    /// 1.<!--以Unity渲染对象管理为基础-->
    /// 2.<!--以Push、Pop接口方式为管理对象-->
    /// 3.<!--Push、Pop接口类似事件调用-->
    /// </summary>
    /// <typeparam name="TValue">类型</typeparam>
    public class UnityObjectPool<TValue> where TValue : UnityEngine.Object
    {
        private readonly Stack<TValue> _data;
        private UnityAction<TValue> _onActionPop = null;
        private UnityAction<TValue> _onActionPush = null;

        #region 公用代码

        /// <summary>
        /// 构造函数
        /// </summary>
        public UnityObjectPool(UnityAction<TValue> onActionPop = null, UnityAction<TValue> onActionPush = null)
        {
            _data = new Stack<TValue>();
            _onActionPop = onActionPop;
            _onActionPush = onActionPush;
        }

        /// <summary>
        /// 容量
        /// </summary>
        public int Count { get { return _data.Count; } }

        //析构函数，释放内存
        ~UnityObjectPool()
        {
            // With no callback this only empties the stack.
            Release(null);
            _onActionPop = null;
            _onActionPush = null;
        }

        /// <summary>
        /// 推进
        /// </summary>
        public void Push(TValue value)
        {
            // Unity's equality treats destroyed objects as null, so they are rejected as well as
            // true nulls.
            if (value == null)
            {
                return;
            }
            if (_onActionPush != null)
            {
                _onActionPush.Invoke(value);
            }
            _data.Push(value);
        }

        /// <summary>
        /// 弹出
        /// </summary>
        public TValue Pop()
        {
            // Stack.Pop throws InvalidOperationException when the stack is empty, so callers check
            // Count first, as MultiUnityObjectPool does through Contains.
            TValue value = _data.Pop();
            // An object destroyed while pooled is still returned, but the pop callback is skipped
            // for it.
            if (value != null && _onActionPop != null)
            {
                _onActionPop.Invoke(value);
            }
            return value;
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Release(UnityAction<TValue> onRelease)
        {
            while (_data.Count > 0)
            {
                var value = _data.Pop();
                // Destroyed entries are discarded without reaching onRelease.
                if (value == null)
                {
                    continue;
                }
                if (onRelease != null)
                {
                    onRelease.Invoke(value);
                }
            }
            _data.Clear();
        }
        #endregion
    }
}
