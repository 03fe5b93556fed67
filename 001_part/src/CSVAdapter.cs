using UnityEngine;

/// <summary>
/// Sends resource loads through an optional delegate registered with SetResourceLoaderFunc.
/// </summary>
public class CSVAdapter
{
    public delegate Object ResourceLoaderFunc(string fileName);
    private static ResourceLoaderFunc m_ResourceLoaderFunc;

    public static void SetResourceLoaderFunc(ResourceLoaderFunc func)
    {
        m_ResourceLoaderFunc = func;
    }

    public static TextAsset ResourceLoader(string fileName)
    {
        if (m_ResourceLoaderFunc == null)
        {
            if (Application.isPlaying)
                Debug.LogWarning("CSVAdapter : Unlinked Resource loader!!!, call SetResourceLoaderFunc()");
            // With no delegate registered, this falls back to Resources.Load, which takes the path
            // without its extension. The warning appears only in play mode.
            return Resources.Load(System.IO.Path.ChangeExtension(fileName, null)) as TextAsset;
        }

        // as yields null when the loaded object is not a TextAsset.
        return m_ResourceLoaderFunc(fileName) as TextAsset;
    }
}
