/*
 * Lazily creates one instance of the derived type T on first Instance access and calls Init once
 * then; Dispose clears it, so the next access builds a fresh one.
 */
using System;

public class Singleton<T> : IDisposable where T : Singleton<T>, new()
{
    protected static T _instance;

    protected Singleton() { }

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
                _instance.Init();
            }
            return _instance;
        }
    }

    protected virtual void Init()
    { }

    public virtual void Dispose()
    {
        _instance = null;
    }
}
