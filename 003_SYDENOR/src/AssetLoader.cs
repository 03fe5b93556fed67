/*
 * Provides a base loader whose LoadAsset returns null unless a subclass overrides it, plus a
 * static registry that creates one shared instance per loader subclass on first request and then
 * reuses it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AssetLoader
{
    private static Dictionary<Type,AssetLoader> loaderPool;
    public AssetLoader() { }
    public virtual T LoadAsset<T>(string resourceName) where T : UnityEngine.Object
    {
        return null;
    }

    public static T Get<T>() where T : AssetLoader,new()
    {
        if (loaderPool == null)
        {
            loaderPool = new Dictionary<Type, AssetLoader>();
        }

        Type type = typeof(T);
        T result = null;
        // Keyed by the exact type T, so a subclass and its base class each get their own instance.
        if (loaderPool.ContainsKey(type))
        {
            result = loaderPool[type] as T;
        }
        else
        {
            result = new T();
            loaderPool.Add(type, result);
        }
        
        return result;
    }
}
