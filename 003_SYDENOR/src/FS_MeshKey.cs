/*
 * Pairs a material with a static flag so the pair can serve as a hash key, where two keys match
 * only when both the flag and the material are equal.
 */
using UnityEngine;

public class FS_MeshKey
{
    public bool isStatic;
    public Material mat;

    public FS_MeshKey(Material m, bool s)
    {
        isStatic = s;
        mat = m;
    }

    public override bool Equals(object obj)
    {
        if (!(obj is FS_MeshKey))
        {
            return false;
        }
        FS_MeshKey key = (FS_MeshKey)obj;
        if ((key.isStatic == this.isStatic) && (key.mat == this.mat))
        {
            return true;
        }
        return false;
    }

    public override int GetHashCode()
    {
        // Equal keys share both fields, so the XOR of their hashes matches too.
        return this.isStatic.GetHashCode() ^ this.mat.GetHashCode();
    }
}
