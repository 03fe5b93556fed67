/*
 * Only in play mode, makes sure this object has an F3Animation and passes it the serialized
 * property bytes so it can set itself up.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class F3Adapter : MonoBehaviour
{
    // serialized fields
    [HideInInspector]
    [SerializeField]
    protected byte[] propData;

    [HideInInspector]
    [SerializeField]
    protected string assetGUID;

    // methods
    private void Awake()
    {
        // ExecuteInEditMode also runs Awake in the editor, so this check keeps the component from
        // being added while editing.
        if (Application.isPlaying)
        {
            F3Animation ani = base.gameObject.GetComponent<F3Animation>();
            if(ani == null)
                ani = base.gameObject.AddComponent<F3Animation>();
            UpdateAniComponent(ani);
        }
    }

    public void UpdateAniComponent(F3Animation ani)
    {
        if(ani)
            ani.UpdatePropertyWithBin(propData);
    }
}
