/*
 * Loads weapon meshes and textures from the Resources folder under Weapon/ and Weapon/Texture/,
 * and returns null for an empty name; Resources.Load also returns null when nothing exists at the
 * path.
 */
using UnityEngine;

public static class EquipPathOperation 
{
    /// <summary>
    /// 模块相关路径
    /// </summary>
    #region Path
    public static Mesh getMesh(string str)
    {
        if (str != string.Empty)
        {
            return Resources.Load("Weapon/" + str, typeof(Mesh)) as Mesh;
        }
        else
        {
            return null;
        }
    }
    public static Texture getTexture(string str)
    {
        if (str != string.Empty)
        {
            return Resources.Load("Weapon/Texture/" + str) as Texture;
        }
        else
        {
            return null;
        }
    }
    #endregion
}
