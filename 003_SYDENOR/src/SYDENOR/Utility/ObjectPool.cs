using System.Collections.Generic;
using UnityEngine.Events;

namespace SYDENOR.Utility
{
    /// <summary>
    /// Get pops a pooled element or makes a new one; Release runs its action and pools the
    /// element. Either action may be null.
    /// </summary>
    public class ObjectPool<T> where T : new()
    {
        readonly Stack<T> _stack = new Stack<T>();
        readonly UnityAction<T> _actionOnGet;
        readonly UnityAction<T> _actionOnRelease;

        public ObjectPool(UnityAction<T> actionOnGet, UnityAction<T> actionOnRelease)
        {
            _actionOnGet = actionOnGet;
            _actionOnRelease = actionOnRelease;
        }

        public T Get()
        {
            T element = _stack.Count == 0 ? new T() : _stack.Pop();
            if (_actionOnGet != null)
                _actionOnGet(element);
            return element;
        }

        public void Release(T element)
        {
            if (_actionOnRelease != null)
                _actionOnRelease(element);
            _stack.Push(element);
        }
    }
}
