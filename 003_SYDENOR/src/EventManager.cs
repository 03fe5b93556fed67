/*
 * Keeps a static registry that maps event keys (boxed enum values or non-empty strings) to lists
 * of delegates, and invokes those delegates when the event is broadcast. Each AddListener overload
 * goes through OnListenerAdding, which creates the key's list, refuses nulls, skips duplicates and
 * requires every delegate under one key to have the exact same delegate type. Each RemoveListener
 * overload runs the matching OnListenerRemoving check and then OnListenerRemoved, which deletes a
 * key once its list is empty. Broadcast copies the live listeners into a pooled list and casts
 * each one to the delegate type given by its own type arguments, throwing BroadcastException on a
 * mismatch. Enum-keyed broadcasts that take arguments or return a result also unregister listeners
 * whose target is gone, using a private sweep over both tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SYDENOR.Utility;
using UnityEngine;

/// <summary>
/// 事件管理器，提供监听器的添加与移除及消息播报
/// </summary>
public class EventManager {
    /// <summary>
    /// 监听器异常
    /// </summary>
    public class ListenerException : Exception {
        /// <summary>
        /// Thrown by the add and remove checks for a null or empty key, for a null callback, or for
        /// a callback whose delegate type differs from the listeners already stored under that key.
        /// </summary>
        public ListenerException(string message) : base(message) {
        }
    }

    /// <summary>
    /// 消息播报异常
    /// </summary>
    public class BroadcastException : Exception {
        /// <summary>
        /// Thrown during invocation when a stored delegate cannot be cast to the delegate type that
        /// the chosen Broadcast overload expects. The debug-only OnBroadcasting checks also throw
        /// it.
        /// </summary>
        public BroadcastException(string message) : base(message) {
        }
    }

    // 使用枚举值作为key 存储监听器
    private static Dictionary<Enum, List<Delegate>> m_EnumListener = new Dictionary<Enum, List<Delegate>>();

    // 使用字符串作为事件类型 存储监听器
    private static Dictionary<string, List<Delegate>> m_StringListener = new Dictionary<string, List<Delegate>>();

    #region 监听器状态

    /// <summary>
    /// Returns true when the callback should be appended to m_EnumListener[eventID]. Once the two
    /// null checks pass, it also guarantees that this list exists, so callers can index the
    /// dictionary directly. Keys compare through Enum.Equals, so values of two different enum types
    /// never share a list, even when their numbers are equal.
    /// </summary>
    static bool OnListenerAdding(Enum eventID, Delegate listenerBeingAdded) {
        // 无效的事件类型
        if (eventID == null) {
            // The Enum parameter is a boxed value, so it can be null. A null key must be refused
            // before any dictionary lookup, because Dictionary rejects null keys with
            // ArgumentNullException.
            throw new ListenerException("EventManager: Attempting to add listener for inconsistent signature for event ID null.");
        }
        // 添加的监听为null
        if (listenerBeingAdded == null) {
            // A null callback is refused rather than stored. Later steps call GetType, Method and
            // Target on every stored delegate.
            throw new ListenerException(string.Format("EventManager: Attempting to add listener with event ID {0}, But current listener is null.", eventID));
        }
        if (!m_EnumListener.ContainsKey(eventID)) {
            // Creating the empty list here is what allows each AddListener overload to write
            // m_EnumListener[eventID].Add without a second existence check.
            m_EnumListener.Add(eventID, new List<Delegate>());
        }
        // 如果之前从未添加监听 说明这是第一次添加监听
        if (m_EnumListener[eventID].Count < 1) {
            // An empty list has no signature to match yet. The first delegate added therefore
            // fixes the type that every later listener on this key must share.
            return true;
        }
        // 同一监听是否已添加
        if (m_EnumListener[eventID].Contains(listenerBeingAdded)) {
            // Delegate equality compares method and target, so adding the same method of the same
            // object twice returns false. Example: adding handler h twice leaves Count at 1, and
            // Broadcast calls h once.
            return false;
        }
        // 获取第一个监听 跟即将添加的监听比较
        Delegate d = m_EnumListener[eventID][0];
        // Only entry 0 needs comparing, because each earlier add ran this same check, so all
        // entries already share one type. Example: with an Action<int> stored, adding an
        // Action<string> throws, while another Action<int> passes. The comparison is on the exact
        // runtime type, so an Action and a Func<int> conflict as well.
        if (d != null && d.GetType() != listenerBeingAdded.GetType()) {
            throw new ListenerException(string.Format("EventManager: Attempting to add listener with inconsistent signature for event ID {0}. Current listeners have type {1} and listener being added has type {2}", eventID, d.GetType().Name, listenerBeingAdded.GetType().Name));
        }

        return true;
    }

    /// <summary>
    /// String-keyed twin of the enum check, working against m_StringListener. Here the empty string
    /// is refused as a key just like null.
    /// </summary>
    static bool OnListenerAdding(string eventID, Delegate listenerBeingAdded) {
        // 无效的事件类型
        if (string.IsNullOrEmpty(eventID)) {
            // The message names only null, but an empty event name also arrives here.
            throw new ListenerException("EventManager: Attempting to add listener for inconsistent signature for event ID null.");
        }
        // 添加的监听为null
        if (listenerBeingAdded == null) {
            throw new ListenerException(string.Format("EventManager: Attempting to add listener with event ID {0}, But current listener is null.", eventID));
        }
        if (!m_StringListener.ContainsKey(eventID)) {
            m_StringListener.Add(eventID, new List<Delegate>());
        }
        // 如果之前从未添加监听 说明这是第一次添加监听
        if (m_StringListener[eventID].Count < 1) {
            // The first listener registered under this name decides the delegate type that all
            // later listeners for the name must have.
            return true;
        }
        // 同一监听是否已添加
        if (m_StringListener[eventID].Contains(listenerBeingAdded)) {
            return false;
        }
        // 获取第一个监听 跟即将添加的监听比较
        Delegate d = m_StringListener[eventID][0];
        // As with enum keys, the exact delegate type is compared. Action<int, string> and
        // Action<string, int> are different types and cannot share a name.
        if (d != null && d.GetType() != listenerBeingAdded.GetType()) {
            throw new ListenerException(string.Format("EventManager: Attempting to add listener with inconsistent signature for event ID {0}. Current listeners have type {1} and listener being added has type {2}", eventID, d.GetType().Name, listenerBeingAdded.GetType().Name));
        }

        return true;
    }

    /// <summary>
    /// Returns true only when the key has at least one listener, the callback has the stored
    /// delegate type, and the callback is actually in the list. Every other outcome returns false
    /// without throwing, including a signature mismatch, so removing an unknown listener from an
    /// enum key does nothing.
    /// </summary>
    static bool OnListenerRemoving(Enum eventID, Delegate listenerBeingRemoved) {
        // 无效的事件类型
        if (eventID == null) {
            // A null key still throws here, unlike the soft failures below, because ContainsKey
            // itself rejects a null key.
            throw new ListenerException("EventManager: Attempting to remove listener for inconsistent signature for event ID null.");
        }
        // 移除的监听为null
        if (listenerBeingRemoved == null) {
            throw new ListenerException(string.Format("EventManager: Attempting to remove listener with event ID {0}, But current listener is null.", eventID));
        }
        // 如果事件表没有所要移除的事件 或该事件的监听个数小于1 移除失败
        if (m_EnumListener.ContainsKey(eventID) && m_EnumListener[eventID].Count > 0) {
            // 当前字典中此事件类型对应数组的长度
            if (m_EnumListener[eventID].Count < 1) {
                return false;
            }
            // 获取字典对应的监听
            Delegate d = m_EnumListener[eventID][0];
            // 将移除的监听跟字典已有的做比较 类型检查
            if (d.GetType() != listenerBeingRemoved.GetType()) {
                // A callback of another delegate type cannot be in this list, since adds allow one
                // type per key. It is therefore reported as not removable instead of raising an
                // error.
                return false;
            }

            // 该事件监听的委托 没有包含此委托 
            if (!m_EnumListener[eventID].Contains(listenerBeingRemoved)) {
                // Same type but a different method or target: there is nothing to remove.
                return false;
            }
        } else {
            // 没有此事件类型则移除失败
            return false;
        }
        return true;
    }

    /// <summary>
    /// String-keyed removal check. Unlike the enum version, a callback whose delegate type differs
    /// from the stored listeners raises ListenerException instead of returning false.
    /// </summary>
    static bool OnListenerRemoving(string eventID, Delegate listenerBeingRemoved) {
        // 无效的事件类型
        if (string.IsNullOrEmpty(eventID)) {
            throw new ListenerException("EventManager: Attempting to remove listener for inconsistent signature for event ID null.");
        }
        // 移除的监听为null
        if (listenerBeingRemoved == null) {
            throw new ListenerException(string.Format("EventManager: Attempting to remove listener with event ID {0}, But current listener is null.", eventID));
        }
        // 如果事件表没有所要移除的事件 或该事件的监听个数小于1 移除失败
        if (m_StringListener.ContainsKey(eventID) && m_StringListener[eventID].Count > 0) {
            // 当前字典中此事件类型对应数组的长度
            if (m_StringListener[eventID].Count < 1) {
                throw new ListenerException(string.Format("EventManager: Attempting to remove listener for event type \"{0}\" but current listener is empty.", eventID));
            }
            // 获取字典对应的监听
            Delegate d = m_StringListener[eventID][0];
            // 将移除的监听跟字典已有的做比较 类型检查
            if (d.GetType() != listenerBeingRemoved.GetType()) {
                // Example: listeners stored as Action<int>, and RemoveListener<string>(name, cb)
                // is given an Action<string>; the call throws here instead of quietly doing
                // nothing.
                throw new ListenerException(string.Format("EventManager: Attempting to remove listener with inconsistent signature for event ID {0}. Current listeners have type {1} and listener being removed has type {2}", eventID, d.GetType().Name, listenerBeingRemoved.GetType().Name));
            }

            // 该事件监听的委托 没有包含此委托 
            if (!m_StringListener[eventID].Contains(listenerBeingRemoved)) {
                // A callback of the right type that was never added is not an error; the caller
                // simply removes nothing.
                return false;
            }
        } else {
            // 没有此事件类型则移除失败
            return false;
        }
        return true;
    }

    /// <summary>
    /// 监听器移除时的操作
    /// </summary>
    /// <param name="eventID"></param>
    static void OnListenerRemoved(Enum eventID) {
        // 当前表里含有此事件
        if (m_EnumListener.ContainsKey(eventID)) {
            // 对该事件的监听数目小于1 从事件表中移除该事件类
            if (m_EnumListener[eventID] == null || m_EnumListener[eventID].Count < 1) {
                // Dropping the key once its list is empty lets the next AddListener start over
                // with a fresh signature. Example: after removing the only Action<int> listener of
                // a key, an Action<string> can be registered under that same key. It also keeps
                // ContainsKey in the debug broadcast check meaningful.
                m_EnumListener.Remove(eventID);
            }
        }
    }

    /// <summary>
    /// String-keyed counterpart: deletes the name from m_StringListener when it has no listeners
    /// left, so the name can later be used with a different delegate type.
    /// </summary>
    static void OnListenerRemoved(string eventID) {
        // 当前表里含有此事件
        if (m_StringListener.ContainsKey(eventID)) {
            // 对该事件的监听数目小于1 从事件表中移除该事件类
            if (m_StringListener[eventID] == null || m_StringListener[eventID].Count < 1) {
                m_StringListener.Remove(eventID);
            }
        }
    }

    /// <summary>
    /// Calls to this method have effect only in builds that define the _DEBUG symbol. Elsewhere
    /// those calls, including the evaluation of their arguments, are dropped.
    /// </summary>
    [System.Diagnostics.Conditional("_DEBUG")]
    static void OnBroadcasting(Enum eventID) {
        // 无效的事件类型
        if (eventID == null) {
            throw new BroadcastException(string.Format("EventManager: Broadcasting message, but event ID is null"));
        }

        // The time stamp uses hh, a 12-hour clock from 01 to 12, with milliseconds; for example
        // 03:07:45.123. An afternoon and a morning broadcast can therefore show the same hour.
        Debug.Log("EventManager(" + DateTime.Now.ToString("hh:mm:ss.fff") + "): Broadcasting message - " + eventID);

        // 查找有无监听者 没有则抛出异常
        if (!m_EnumListener.ContainsKey(eventID)) {
            // In this debug check, broadcasting a key that has no table entry is an error. The
            // Broadcast methods themselves simply do nothing for such a key.
            throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but no listener found.", eventID));
        }
    }

    /// <summary>
    /// String-key version of the debug check; an empty name fails the same way as null.
    /// </summary>
    [System.Diagnostics.Conditional("_DEBUG")]
    static void OnBroadcasting(string eventID) {
        // 无效的事件类型
        if (string.IsNullOrEmpty(eventID)) {
            throw new BroadcastException(string.Format("EventManager: Broadcasting message, but event ID is null"));
        }

        Debug.Log("EventManager(" + DateTime.Now.ToString("hh:mm:ss.fff") + "): Broadcasting message - " + eventID);

        // 查找有无监听者 没有则抛出异常
        if (!m_StringListener.ContainsKey(eventID)) {
            throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but no listener found.", eventID));
        }
    }

    #endregion

    #region 添加监听

    /// <summary>
    /// 在事件管理器中添加监听  enum 事件类型
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="callback"></param>
    public static void AddListener(Enum eventID, Action callback) {
        // Every AddListener overload has this shape: the check creates the list and filters out
        // duplicates, and the callback is appended only on true. The list keeps insertion order,
        // which is the order in which Broadcast later invokes listeners.
        if (OnListenerAdding(eventID, callback)) {
            m_EnumListener[eventID].Add(callback);
        }
    }
    /// <summary>
    /// T becomes part of the stored delegate type. A key first used with Action&lt;int&gt; must
    /// later be broadcast through Broadcast&lt;int&gt;, or the cast during invocation fails.
    /// </summary>
    public static void AddListener<T>(Enum eventID, Action<T> callback) {
        if (OnListenerAdding(eventID, callback)) {
            m_EnumListener[eventID].Add(callback);
        }
    }
    public static void AddListener<T1, T2>(Enum eventID, Action<T1, T2> callback) {
        if (OnListenerAdding(eventID, callback)) {
            m_EnumListener[eventID].Add(callback);
        }
    }

    public static void AddListener<T1, T2, T3>(Enum eventID, Action<T1, T2, T3> callback) {
        if (OnListenerAdding(eventID, callback)) {
            m_EnumListener[eventID].Add(callback);
        }
    }

    /// <summary>
    /// No overload here takes more than four arguments. The same limit applies to the Func
    /// registrations and to every Broadcast overload.
    /// </summary>
    public static void AddListener<T1, T2, T3, T4>(Enum eventID, Action<T1, T2, T3, T4> callback) {
        if (OnListenerAdding(eventID, callback)) {
            m_EnumListener[eventID].Add(callback);
        }
    }
    /// <summary>
    /// Func listeners are stored like Action ones, but TResult is part of the delegate type, so a
    /// Func&lt;int&gt; and a Func&lt;bool&gt; cannot share a key. Whatever these listeners return
    /// is discarded by Broadcast.
    /// </summary>
    public static void AddListener<TResult>(Enum eventID, Func<TResult> callback) {
        if (OnListenerAdding(eventID, callback)) {
            m_EnumListener[eventID].Add(callback);
        }
    }
    public static void AddListener<T, TResult>(Enum eventID, Func<T, TResult> callback) {
        if (OnListenerAdding(eventID, callback)) {
            m_EnumListener[eventID].Add(callback);
        }
    }
    public static void AddListener<T1, T2, TResult>(Enum eventID, Func<T1, T2, TResult> callback) {
        if (OnListenerAdding(eventID, callback)) {
            m_EnumListener[eventID].Add(callback);
        }
    }

    public static void AddListener<T1, T2, T3, TResult>(Enum eventID, Func<T1, T2, T3, TResult> callback) {
        if (OnListenerAdding(eventID, callback)) {
            m_EnumListener[eventID].Add(callback);
        }
    }

    /// <summary>
    /// Largest Func arity; its matching broadcaster is Broadcast&lt;T1, T2, T3, T4, TResult&gt;
    /// with the same five type arguments.
    /// </summary>
    public static void AddListener<T1, T2, T3, T4, TResult>(Enum eventID, Func<T1, T2, T3, T4, TResult> callback) {
        if (OnListenerAdding(eventID, callback)) {
            m_EnumListener[eventID].Add(callback);
        }
    }

    /// <summary>
    /// 在事件管理器中添加监听  string 事件类型
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="callback"></param>
    public static void AddListener(string eventID, Action callback) {
        // String-named registrations live in m_StringListener, separate from the enum table. A
        // string key and an enum value with the same text never see each other's listeners.
        if (OnListenerAdding(eventID, callback)) {
            m_StringListener[eventID].Add(callback);
        }
    }
    public static void AddListener<T>(string eventID, Action<T> callback) {
        if (OnListenerAdding(eventID, callback)) {
            m_StringListener[eventID].Add(callback);
        }
    }
    public static void AddListener<T1, T2>(string eventID, Action<T1, T2> callback) {
        if (OnListenerAdding(eventID, callback)) {
            m_StringListener[eventID].Add(callback);
        }
    }

    public static void AddListener<T1, T2, T3>(string eventID, Action<T1, T2, T3> callback) {
        if (OnListenerAdding(eventID, callback)) {
            m_StringListener[eventID].Add(callback);
        }
    }

    public static void AddListener<T1, T2, T3, T4>(string eventID, Action<T1, T2, T3, T4> callback) {
        if (OnListenerAdding(eventID, callback)) {
            m_StringListener[eventID].Add(callback);
        }
    }
    /// <summary>
    /// Registering a MonoBehaviour method that returns IEnumerator as Func&lt;IEnumerator&gt; lets
    /// Broadcast&lt;IEnumerator&gt;(name) start it with StartCoroutine instead of calling it
    /// directly.
    /// </summary>
    public static void AddListener<TResult>(string eventID, Func<TResult> callback) {
        if (OnListenerAdding(eventID, callback)) {
            m_StringListener[eventID].Add(callback);
        }
    }
    public static void AddListener<T, TResult>(string eventID, Func<T, TResult> callback) {
        if (OnListenerAdding(eventID, callback)) {
            m_StringListener[eventID].Add(callback);
        }
    }
    public static void AddListener<T1, T2, TResult>(string eventID, Func<T1, T2, TResult> callback) {
        if (OnListenerAdding(eventID, callback)) {
            m_StringListener[eventID].Add(callback);
        }
    }

    public static void AddListener<T1, T2, T3, TResult>(string eventID, Func<T1, T2, T3, TResult> callback) {
        if (OnListenerAdding(eventID, callback)) {
            m_StringListener[eventID].Add(callback);
        }
    }

    public static void AddListener<T1, T2, T3, T4, TResult>(string eventID, Func<T1, T2, T3, T4, TResult> callback) {
        if (OnListenerAdding(eventID, callback)) {
            m_StringListener[eventID].Add(callback);
        }
    }

    #endregion

    #region 移除监听

    /// <summary>
    /// 移除事件类型（enum）
    /// </summary>
    /// <param name="eventID"></param>
    public static void RemoveListener(Enum eventID) {
        // 无效的事件类型
        if (eventID == null) {
            // Reported as a ListenerException because a null key would otherwise make ContainsKey
            // throw ArgumentNullException.
            throw new ListenerException(string.Format("EventManager: Attempting to remove listener for inconsistent signature for event ID null."));
        }
        // 当事件管理表存在这个事件时 移除
        if (m_EnumListener.ContainsKey(eventID)) {
            // Discards the key's whole list, removing every listener of this event whatever its
            // signature. The OnListenerRemoved call that follows then finds no key and does
            // nothing.
            m_EnumListener.Remove(eventID);
        }
        // 检测是否要清除此事件
        OnListenerRemoved(eventID);
    }

    /// <summary>
    /// 移除该事件的监听
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="callback"></param>
    public static void RemoveListener(Enum eventID, Action callback) {
        // The check runs first, so the indexer below executes only when the key is known to exist.
        // OnListenerRemoved runs in either case and drops the key if its list ended up empty.
        // Example: with listeners [a, b], removing a leaves [b] and the key stays; removing b then
        // empties the list and deletes the key.
        if (OnListenerRemoving(eventID, callback)) {
            m_EnumListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }
    /// <summary>
    /// The callback must have the delegate type it was added with. For an enum key, passing a
    /// delegate of another type returns false quietly, and the registration remains.
    /// </summary>
    public static void RemoveListener<T>(Enum eventID, Action<T> callback) {
        if (OnListenerRemoving(eventID, callback)) {
            m_EnumListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }
    public static void RemoveListener<T1, T2>(Enum eventID, Action<T1, T2> callback) {
        if (OnListenerRemoving(eventID, callback)) {
            m_EnumListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }

    public static void RemoveListener<T1, T2, T3>(Enum eventID, Action<T1, T2, T3> callback) {
        if (OnListenerRemoving(eventID, callback)) {
            m_EnumListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }

    public static void RemoveListener<T1, T2, T3, T4>(Enum eventID, Action<T1, T2, T3, T4> callback) {
        if (OnListenerRemoving(eventID, callback)) {
            m_EnumListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }

    /// <summary>
    /// A Func listener is removed by passing a Func with the same TResult and the same method and
    /// target as the one registered.
    /// </summary>
    public static void RemoveListener<TResult>(Enum eventID, Func<TResult> callback) {
        if (OnListenerRemoving(eventID, callback)) {
            m_EnumListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }

    public static void RemoveListener<T, TResult>(Enum eventID, Func<T, TResult> callback) {
        if (OnListenerRemoving(eventID, callback)) {
            m_EnumListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }

    public static void RemoveListener<T1, T2, TResult>(Enum eventID, Func<T1, T2, TResult> callback) {
        if (OnListenerRemoving(eventID, callback)) {
            m_EnumListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }

    public static void RemoveListener<T1, T2, T3, TResult>(Enum eventID, Func<T1, T2, T3, TResult> callback) {
        if (OnListenerRemoving(eventID, callback)) {
            m_EnumListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }

    /// <summary>
    /// Same removal pattern for the largest Func arity; a removal that finds nothing leaves the
    /// table untouched.
    /// </summary>
    public static void RemoveListener<T1, T2, T3, T4, TResult>(Enum eventID, Func<T1, T2, T3, T4, TResult> callback) {
        if (OnListenerRemoving(eventID, callback)) {
            m_EnumListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }

    /// <summary>
    /// 移除事件类型（string）
    /// </summary>
    /// <param name="eventID"></param>
    public static void RemoveListener(string eventID) {
        // 无效的事件类型
        if (string.IsNullOrEmpty(eventID)) {
            // Null and empty names are both refused before any dictionary access.
            throw new ListenerException(string.Format("EventManager: Attempting to remove listener for inconsistent signature for event ID null."));
        }
        // 当事件管理表存在这个事件时 移除
        if (m_StringListener.ContainsKey(eventID)) {
            // Discards the whole list for this name, dropping every listener regardless of
            // delegate type.
            m_StringListener.Remove(eventID);
        }
        // 检测是否要清除此事件
        OnListenerRemoved(eventID);
    }

    /// <summary>
    /// 移除该事件的监听
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="callback"></param>
    public static void RemoveListener(string eventID, Action callback) {
        // For string keys, a callback whose delegate type differs from the stored listeners makes
        // the check throw, so this removal can raise ListenerException. A matching type that is
        // simply absent is ignored.
        if (OnListenerRemoving(eventID, callback)) {
            m_StringListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }
    public static void RemoveListener<T>(string eventID, Action<T> callback) {
        if (OnListenerRemoving(eventID, callback)) {
            m_StringListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }
    public static void RemoveListener<T1, T2>(string eventID, Action<T1, T2> callback) {
        if (OnListenerRemoving(eventID, callback)) {
            m_StringListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }

    public static void RemoveListener<T1, T2, T3>(string eventID, Action<T1, T2, T3> callback) {
        if (OnListenerRemoving(eventID, callback)) {
            m_StringListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }

    public static void RemoveListener<T1, T2, T3, T4>(string eventID, Action<T1, T2, T3, T4> callback) {
        if (OnListenerRemoving(eventID, callback)) {
            m_StringListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }

    /// <summary>
    /// The Func&lt;TResult&gt; given here must carry the same TResult as the stored listeners, or
    /// the check throws.
    /// </summary>
    public static void RemoveListener<TResult>(string eventID, Func<TResult> callback) {
        if (OnListenerRemoving(eventID, callback)) {
            m_StringListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }

    public static void RemoveListener<T, TResult>(string eventID, Func<T, TResult> callback) {
        if (OnListenerRemoving(eventID, callback)) {
            m_StringListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }

    public static void RemoveListener<T1, T2, TResult>(string eventID, Func<T1, T2, TResult> callback) {
        if (OnListenerRemoving(eventID, callback)) {
            m_StringListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }

    public static void RemoveListener<T1, T2, T3, TResult>(string eventID, Func<T1, T2, T3, TResult> callback) {
        if (OnListenerRemoving(eventID, callback)) {
            m_StringListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }

    /// <summary>
    /// Same path for the largest Func arity on string keys.
    /// </summary>
    public static void RemoveListener<T1, T2, T3, T4, TResult>(string eventID, Func<T1, T2, T3, T4, TResult> callback) {
        if (OnListenerRemoving(eventID, callback)) {
            m_StringListener[eventID].Remove(callback);
        }
        OnListenerRemoved(eventID);
    }

    #endregion

    #region 播报事件（广播消息）

    /// <summary>
    /// 遍历事件列表 从所有事件中移除该监听
    /// </summary>
    /// <param name="callback"></param>
    static void RemoveListener(Delegate callback) {
        // key 为事件名 value 为对该事件的监听列表
        List<KeyValuePair<Enum, Delegate>> keyEnumValueList = ListPool<KeyValuePair<Enum, Delegate>>.Get();
        // 找到字典里监听列表为需移除的事件 并将其添加到列表里
        foreach (KeyValuePair<Enum, List<Delegate>> kvp in m_EnumListener) {
            // Every enum key is scanned, not just the one being broadcast, because the same dead
            // delegate may be registered under several events. Matches are gathered first, because
            // OnListenerRemoved can delete dictionary keys, and changing a Dictionary while
            // enumerating it throws InvalidOperationException.
            if (kvp.Value.Contains(callback)) {
                keyEnumValueList.Add(new KeyValuePair<Enum, Delegate>(kvp.Key, callback));
            }
        }

        // 遍历添加至列表的事件
        foreach (KeyValuePair<Enum, Delegate> keyValue in keyEnumValueList) {
            // 检测是否有此监听 有则移除
            if (OnListenerRemoving(keyValue.Key, keyValue.Value)) {
                // Membership and type are confirmed again before removal. Afterwards
                // OnListenerRemoved deletes the key if this delegate was its last listener.
                m_EnumListener[keyValue.Key].Remove(keyValue.Value);
            }
            // 检测当前字典是否含有这个监听
            OnListenerRemoved(keyValue.Key);
        }

        // The enum pass returns its pooled list before the string table is scanned with a separate
        // list.
        ListPool<KeyValuePair<Enum, Delegate>>.Release(keyEnumValueList);

        // key 为事件名 value 为对该事件的监听列表
        List<KeyValuePair<string, Delegate>> keyStringValueList = ListPool<KeyValuePair<string, Delegate>>.Get();
        // 找到字典里监听列表为需移除的事件 并将其添加到列表里
        foreach (KeyValuePair<string, List<Delegate>> kvp in m_StringListener) {
            // Same sweep over string keys, so a dead listener found through an enum broadcast is
            // dropped from both tables. The type check cannot throw here, because Contains already
            // found the delegate in a list of its own type.
            if (kvp.Value.Contains(callback)) {
                keyStringValueList.Add(new KeyValuePair<string, Delegate>(kvp.Key, callback));
            }
        }

        // 遍历添加至列表的事件
        foreach (KeyValuePair<string, Delegate> keyValue in keyStringValueList) {
            // 检测是否有此监听 有则移除
            if (OnListenerRemoving(keyValue.Key, keyValue.Value)) {
                m_StringListener[keyValue.Key].Remove(keyValue.Value);
            }
            // 检测当前字典是否含有这个监听
            OnListenerRemoved(keyValue.Key);
        }

        ListPool<KeyValuePair<string, Delegate>>.Release(keyStringValueList);
    }

    /// <summary>
    /// 广播事件 <事件类型(enum)>  无参事件
    /// </summary>
    /// <param name="eventID"></param>
    public static void Broadcast(Enum eventID) {
        // Listeners are copied into a pooled list first and invoked only afterwards. A callback
        // that adds or removes listeners for this same key changes the stored list but not the one
        // being walked, so no enumeration error occurs; such changes apply from the next
        // broadcast.
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        // An unknown key is not an error: TryGetValue fails and nothing is invoked. A null key,
        // however, makes TryGetValue throw ArgumentNullException.
        if (m_EnumListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                }
            }

            // This parameterless enum broadcast only skips listeners whose target is gone. Unlike
            // the enum overloads that take arguments, it keeps no removal list, so those listeners
            // stay registered.
            foreach (Delegate d in delegateList) {
                Action callBack = d as Action;
                if (callBack != null) {
                    callBack();
                } else {
                    // The cast uses the stored delegate's exact type, so a key holding Action<int>
                    // listeners makes this overload throw here. Listeners earlier in the list have
                    // already run by then, and later ones are not called.
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
    }

    /// <summary>
    /// 广播事件 <事件类型, 泛型参数1>  有1个泛型参数的事件
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="arg1"></param>
    public static void Broadcast<T>(Enum eventID, T arg1) {
        // Live listeners go into delegateList; the second list collects listeners whose instance
        // target is null or prints as null, so they can be unregistered after invocation.
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        List<Delegate> needRemoveList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        if (m_EnumListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                } else {
                    // A listener whose object was destroyed is removed after the broadcast.
                    needRemoveList.Add(d);
                }
            }

            foreach (Delegate d in delegateList) {
                Action<T> callBack = d as Action<T>;
                if (callBack != null) {
                    // Example: listeners [static s, a with a live target, b whose target was
                    // destroyed] give delegateList [s, a] and needRemoveList [b]. s(arg1) and
                    // a(arg1) run in that order, then b is removed from every key it is registered
                    // under.
                    callBack(arg1);
                } else {
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }

            // 清理被标记的监听
            foreach (Delegate d in needRemoveList) {
                // Purging waits until the invocation loop is done and goes through the all-table
                // sweep. Done earlier, it could shrink this key's list or delete the key while the
                // event is still being handled.
                RemoveListener(d);
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
        ListPool<Delegate>.Release(needRemoveList);
    }

    /// <summary>
    /// 广播事件 <事件类型, 泛型参数1, 泛型参数2>  有2个泛型参数的事件
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    public static void Broadcast<T1, T2>(Enum eventID, T1 arg1, T2 arg2) {
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        List<Delegate> needRemoveList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        if (m_EnumListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                } else {
                    needRemoveList.Add(d);
                }
            }

            foreach (Delegate d in delegateList) {
                // Type arguments come from the call site. Broadcast(id, 1, "a") infers <int,
                // string> and matches only listeners stored as Action<int, string>; argument order
                // matters, so Action<string, int> listeners make it throw.
                Action<T1, T2> callBack = d as Action<T1, T2>;
                if (callBack != null) {
                    callBack(arg1, arg2);
                } else {
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }

            // 清理被标记的监听
            foreach (Delegate d in needRemoveList) {
                // Each dead delegate triggers a full sweep of both tables, so a delegate
                // registered under several keys is dropped everywhere at once.
                RemoveListener(d);
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
        ListPool<Delegate>.Release(needRemoveList);
    }

    /// <summary>
    /// 广播事件 <事件类型, 泛型参数1, 泛型参数2, 泛型参数3>  有3个泛型参数的事件
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    /// <param name="arg3"></param>
    public static void Broadcast<T1, T2, T3>(Enum eventID, T1 arg1, T2 arg2, T3 arg3) {
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        List<Delegate> needRemoveList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        if (m_EnumListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                } else {
                    needRemoveList.Add(d);
                }
            }

            foreach (Delegate d in delegateList) {
                // Three-argument variant; listeners must be stored as Action<T1, T2, T3> with
                // exactly these type arguments.
                Action<T1, T2, T3> callBack = d as Action<T1, T2, T3>;
                if (callBack != null) {
                    callBack(arg1, arg2, arg3);
                } else {
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }

            // 清理被标记的监听
            foreach (Delegate d in needRemoveList) {
                RemoveListener(d);
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
        ListPool<Delegate>.Release(needRemoveList);
    }

    public static void Broadcast<T1, T2, T3, T4>(Enum eventID, T1 arg1, T2 arg2, T3 arg3, T4 arg4) {
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        List<Delegate> needRemoveList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        if (m_EnumListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                } else {
                    needRemoveList.Add(d);
                }
            }

            foreach (Delegate d in delegateList) {
                // Four-argument variant with the same filter, invoke and purge order.
                Action<T1, T2, T3, T4> callBack = d as Action<T1, T2, T3, T4>;
                if (callBack != null) {
                    callBack(arg1, arg2, arg3, arg4);
                } else {
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }

            // 清理被标记的监听
            foreach (Delegate d in needRemoveList) {
                RemoveListener(d);
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
        ListPool<Delegate>.Release(needRemoveList);
    }

    /// <summary>
    /// 广播事件 <事件类型(enum)>  无参事件
    /// </summary>
    /// <param name="eventID"></param>
    public static void Broadcast<TResult>(Enum eventID) {
        // TResult cannot be inferred from the arguments, so callers must name it, as in
        // Broadcast<IEnumerator>(id). It must equal the listeners' return type, or the cast below
        // fails.
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        List<Delegate> needRemoveList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        if (m_EnumListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                } else {
                    needRemoveList.Add(d);
                }
            }

            foreach (Delegate d in delegateList) {
                Func<TResult> callBack = d as Func<TResult>;
                // When the target is a MonoBehaviour and the method returns IEnumerator, the
                // method is started by name through StartCoroutine on that MonoBehaviour instead
                // of being called. Any other Func is called directly, and its result is dropped.
                if (callBack != null) {
                    // 说明是协程方法
                    if (callBack.Target is MonoBehaviour && callBack.Method.ReturnType == typeof(IEnumerator)) {
                        (callBack.Target as MonoBehaviour).StartCoroutine(callBack.Method.Name);
                    } else {
                        callBack();
                    }

                } else {
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }

            // 清理被标记的监听
            foreach (Delegate d in needRemoveList) {
                RemoveListener(d);
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
        ListPool<Delegate>.Release(needRemoveList);
    }

    /// <summary>
    /// 广播事件 <事件类型, 泛型参数1>  有1个泛型参数的事件
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="arg1"></param>
    public static void Broadcast<T, TResult>(Enum eventID, T arg1) {
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        List<Delegate> needRemoveList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        if (m_EnumListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                } else {
                    needRemoveList.Add(d);
                }
            }

            foreach (Delegate d in delegateList) {
                Func<T, TResult> callBack = d as Func<T, TResult>;
                // Here StartCoroutine receives arg1 as its single value, so a coroutine listener
                // with one parameter gets the broadcast argument. Other Func listeners are called
                // with arg1.
                if (callBack != null) {
                    // 说明是协程方法
                    if (callBack.Target is MonoBehaviour && callBack.Method.ReturnType == typeof(IEnumerator)) {
                        (callBack.Target as MonoBehaviour).StartCoroutine(callBack.Method.Name, arg1);
                    } else {
                        callBack(arg1);
                    }

                } else {
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }

            // 清理被标记的监听
            foreach (Delegate d in needRemoveList) {
                RemoveListener(d);
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
        ListPool<Delegate>.Release(needRemoveList);
    }

    /// <summary>
    /// 广播事件 <事件类型, 泛型参数1, 泛型参数2>  有2个泛型参数的事件
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    public static void Broadcast<T1, T2, TResult>(Enum eventID, T1 arg1, T2 arg2) {
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        List<Delegate> needRemoveList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        if (m_EnumListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                } else {
                    needRemoveList.Add(d);
                }
            }

            foreach (Delegate d in delegateList) {
                Func<T1, T2, TResult> callBack = d as Func<T1, T2, TResult>;
                if (callBack != null) {
                    // Two-argument Func listeners are called directly in this overload; the
                    // coroutine path exists only in the zero- and one-argument Func broadcasts.
                    callBack(arg1, arg2);
                } else {
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }

            // 清理被标记的监听
            foreach (Delegate d in needRemoveList) {
                RemoveListener(d);
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
        ListPool<Delegate>.Release(needRemoveList);
    }

    /// <summary>
    /// 广播事件 <事件类型, 泛型参数1, 泛型参数2, 泛型参数3>  有3个泛型参数的事件
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    /// <param name="arg3"></param>
    public static void Broadcast<T1, T2, T3, TResult>(Enum eventID, T1 arg1, T2 arg2, T3 arg3) {
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        List<Delegate> needRemoveList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        if (m_EnumListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                } else {
                    needRemoveList.Add(d);
                }
            }

            foreach (Delegate d in delegateList) {
                Func<T1, T2, T3, TResult> callBack = d as Func<T1, T2, T3, TResult>;
                if (callBack != null) {
                    // Return values of three-argument Func listeners are discarded, as in every
                    // Func broadcast.
                    callBack(arg1, arg2, arg3);
                } else {
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }

            // 清理被标记的监听
            foreach (Delegate d in needRemoveList) {
                RemoveListener(d);
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
        ListPool<Delegate>.Release(needRemoveList);
    }

    /// <summary>
    /// 广播事件 <事件类型, 泛型参数1, 泛型参数2, 泛型参数3, 泛型参数4>  有4个泛型参数的事件
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    /// <param name="arg3"></param>
    /// <param name="arg4"></param>
    public static void Broadcast<T1, T2, T3, T4, TResult>(Enum eventID, T1 arg1, T2 arg2, T3 arg3, T4 arg4) {
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        List<Delegate> needRemoveList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        if (m_EnumListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                } else {
                    needRemoveList.Add(d);
                }
            }

            foreach (Delegate d in delegateList) {
                Func<T1, T2, T3, T4, TResult> callBack = d as Func<T1, T2, T3, T4, TResult>;
                if (callBack != null) {
                    // Largest Func arity; it filters, invokes and purges in the same order as the
                    // other enum overloads.
                    callBack(arg1, arg2, arg3, arg4);
                } else {
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }

            // 清理被标记的监听
            foreach (Delegate d in needRemoveList) {
                RemoveListener(d);
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
        ListPool<Delegate>.Release(needRemoveList);
    }


    /// <summary>
    /// 广播事件 <事件类型(string)>  无参事件
    /// </summary>
    /// <param name="eventID"></param>
    public static void Broadcast(string eventID) {
        // String-keyed broadcasts filter listeners the same way but keep no removal list.
        // Listeners whose target is gone are skipped on every broadcast, yet stay in
        // m_StringListener until removed explicitly.
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        // A name with no entry, including one whose last listener was removed, results in no
        // calls. A null name makes TryGetValue throw ArgumentNullException.
        if (m_StringListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                }
            }

            foreach (Delegate d in delegateList) {
                Action callBack = d as Action;
                if (callBack != null) {
                    callBack();
                } else {
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
    }

    /// <summary>
    /// 广播事件 <事件类型, 泛型参数1>  有1个泛型参数的事件
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="arg1"></param>
    public static void Broadcast<T>(string eventID, T arg1) {
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        if (m_StringListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                }
            }

            foreach (Delegate d in delegateList) {
                Action<T> callBack = d as Action<T>;
                if (callBack != null) {
                    // Example: AddListener<int>("score", f), then Broadcast("score", 10), infers T
                    // as int and calls f(10). Broadcast("score", 10L) infers long, and the cast
                    // fails with BroadcastException.
                    callBack(arg1);
                } else {
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
    }

    /// <summary>
    /// 广播事件 <事件类型, 泛型参数1, 泛型参数2>  有2个泛型参数的事件
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    public static void Broadcast<T1, T2>(string eventID, T1 arg1, T2 arg2) {
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        if (m_StringListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                }
            }

            foreach (Delegate d in delegateList) {
                Action<T1, T2> callBack = d as Action<T1, T2>;
                if (callBack != null) {
                    // Two-argument string broadcast; the inferred <T1, T2> must match the stored
                    // Action type exactly, including argument order.
                    callBack(arg1, arg2);
                } else {
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
    }

    /// <summary>
    /// 广播事件 <事件类型, 泛型参数1, 泛型参数2, 泛型参数3>  有3个泛型参数的事件
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    /// <param name="arg3"></param>
    public static void Broadcast<T1, T2, T3>(string eventID, T1 arg1, T2 arg2, T3 arg3) {
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        if (m_StringListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                }
            }

            foreach (Delegate d in delegateList) {
                Action<T1, T2, T3> callBack = d as Action<T1, T2, T3>;
                if (callBack != null) {
                    // Three-argument string broadcast; listeners run in the order they were
                    // registered.
                    callBack(arg1, arg2, arg3);
                } else {
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
    }

    public static void Broadcast<T1, T2, T3, T4>(string eventID, T1 arg1, T2 arg2, T3 arg3, T4 arg4) {
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        if (m_StringListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                }
            }

            foreach (Delegate d in delegateList) {
                Action<T1, T2, T3, T4> callBack = d as Action<T1, T2, T3, T4>;
                if (callBack != null) {
                    // Four-argument string broadcast, the largest Action arity for named events.
                    callBack(arg1, arg2, arg3, arg4);
                } else {
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
    }

    /// <summary>
    /// 广播事件 <事件类型(string)>  无参事件
    /// </summary>
    /// <param name="eventID"></param>
    public static void Broadcast<TResult>(string eventID) {
        // Callers must spell out TResult, for example Broadcast<IEnumerator>("name"), to reach
        // listeners that return IEnumerator. A MonoBehaviour target then runs that listener as a
        // coroutine.
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        if (m_StringListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                }
            }

            foreach (Delegate d in delegateList) {
                Func<TResult> callBack = d as Func<TResult>;
                if (callBack != null) {
                    // 说明是协程方法
                    if (callBack.Target is MonoBehaviour && callBack.Method.ReturnType == typeof(IEnumerator)) {
                        (callBack.Target as MonoBehaviour).StartCoroutine(callBack.Method.Name);
                    } else {
                        callBack();
                    }

                } else {
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
    }

    /// <summary>
    /// 广播事件 <事件类型, 泛型参数1>  有1个泛型参数的事件
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="arg1"></param>
    public static void Broadcast<T, TResult>(string eventID, T arg1) {
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        if (m_StringListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                }
            }

            foreach (Delegate d in delegateList) {
                Func<T, TResult> callBack = d as Func<T, TResult>;
                // Coroutine listeners get arg1 through StartCoroutine's value parameter; other
                // Func<T, TResult> listeners are called with it and their result is dropped.
                if (callBack != null) {
                    // 说明是协程方法
                    if (callBack.Target is MonoBehaviour && callBack.Method.ReturnType == typeof(IEnumerator)) {
                        (callBack.Target as MonoBehaviour).StartCoroutine(callBack.Method.Name, arg1);
                    } else {
                        callBack(arg1);
                    }

                } else {
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
    }

    /// <summary>
    /// 广播事件 <事件类型, 泛型参数1, 泛型参数2>  有2个泛型参数的事件
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    public static void Broadcast<T1, T2, TResult>(string eventID, T1 arg1, T2 arg2) {
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        if (m_StringListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                }
            }

            foreach (Delegate d in delegateList) {
                Func<T1, T2, TResult> callBack = d as Func<T1, T2, TResult>;
                if (callBack != null) {
                    // No coroutine handling at this arity, so an IEnumerator-returning listener
                    // here is only called, and the enumerator it returns is discarded.
                    callBack(arg1, arg2);
                } else {
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
    }

    /// <summary>
    /// 广播事件 <事件类型, 泛型参数1, 泛型参数2, 泛型参数3>  有3个泛型参数的事件
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    /// <param name="arg3"></param>
    public static void Broadcast<T1, T2, T3, TResult>(string eventID, T1 arg1, T2 arg2, T3 arg3) {
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        if (m_StringListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                }
            }

            foreach (Delegate d in delegateList) {
                Func<T1, T2, T3, TResult> callBack = d as Func<T1, T2, T3, TResult>;
                if (callBack != null) {
                    // Three-argument Func broadcast on string keys; every listener must be a
                    // Func<T1, T2, T3, TResult> with these exact types.
                    callBack(arg1, arg2, arg3);
                } else {
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
    }

    /// <summary>
    /// 广播事件 <事件类型, 泛型参数1, 泛型参数2, 泛型参数3, 泛型参数4>  有4个泛型参数的事件
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    /// <param name="arg3"></param>
    /// <param name="arg4"></param>
    public static void Broadcast<T1, T2, T3, T4, TResult>(string eventID, T1 arg1, T2 arg2, T3 arg3, T4 arg4) {
        List<Delegate> delegateList = ListPool<Delegate>.Get();
        // 获取当前事件的监听列表
        List<Delegate> delegates;
        if (m_StringListener.TryGetValue(eventID, out delegates)) {
            foreach (Delegate d in delegates) {
                // 静态方法 一直存活 添加
                if (d.Method.IsStatic) {
                    delegateList.Add(d);
                    // 非静态方法 需要其所属的类是非unity类的Object 或 unity类的Object未被销毁
                } else if (d.Target != null && d.Target.ToString() != "null") {
                    // ((Object)null).ToString()   => "null"   null被转换成字符串
                    // ((object)null).ToString()   => 抛出空引用异常  不能对空对象操作
                    delegateList.Add(d);
                }
            }

            foreach (Delegate d in delegateList) {
                Func<T1, T2, T3, T4, TResult> callBack = d as Func<T1, T2, T3, T4, TResult>;
                if (callBack != null) {
                    // Last overload: four arguments plus a result type. Like every string-keyed
                    // broadcast, it leaves listeners with a dead target registered.
                    callBack(arg1, arg2, arg3, arg4);
                } else {
                    throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventID));
                }
            }
        }

        // 释放临时链表
        ListPool<Delegate>.Release(delegateList);
    }

    #endregion
}
