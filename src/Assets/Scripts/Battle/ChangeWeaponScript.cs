/*
 * Makes a character's hand meshes, weapon textures and animator match its weapon type.
 * ChangeEquip() picks the right and left types from Status or, when those are 0, from BaseStatus,
 * and passes them to ChangeEquip(int, int). That overload looks up a WeaponProfileParameter
 * through EquipCount.WeaponCheck and applies mesh, texture and animator controller in that order.
 * MirrorChange does the same with the hand mounts swapped and the "Mirror" animator. Both need the
 * weapon mount children under "weapon:weapon".
 */
using UnityEngine;
using Equip;

/// <summary>
/// Change weapon script.
/// 角色套用武器顯示變化
/// </summary>
public class ChangeWeaponScript : MonoBehaviour 
{
    /// <summary>
    /// The start animator string.
    /// 設定init動畫
    /// </summary>
    public string StartAnimatorStr = string.Empty;

    void Awake()
    {
        // SideB characters get their weapons shown as soon as this component is added.
        if (tag == "SideB")
            ChangeEquip();
    }

    public void ChangeEquip()
    {
        int RightType;
        // A 0 in Status means BaseStatus.Start has not copied the indices yet, so the inspector
        // values are used instead.
        if (gameObject.GetComponent<BaseStatus>().Status.EquipStatus.RightEquip == 0)
        {
            RightType = gameObject.GetComponent<BaseStatus>().WeaponIndex;
        }
        else
        {
            RightType = gameObject.GetComponent<BaseStatus>().Status.EquipStatus.RightEquip;
        }
        
        int LeftType;
        if(gameObject.GetComponent<BaseStatus>().Status.EquipStatus.LeftEquip == 0)
        {
            LeftType = gameObject.GetComponent<BaseStatus>().ArmorIndex;
        }
        else
        {
            LeftType = gameObject.GetComponent<BaseStatus>().Status.EquipStatus.LeftEquip;
        }
        ChangeEquip(RightType, LeftType);
    }

    /// <summary>
    /// Changes the equip.
    /// 變更武器
    /// </summary>
    /// <param name="RightType">Right type.</param>
    /// <param name="LeftType">Left type.</param>
    public void ChangeEquip(int RightType, int LeftType)
    {
        //右手武器掛點
        GameObject Right_Weapon = gameObject.transform.FindChild("weapon:weapon/weapon:right_weapon").gameObject;
        //左手武器掛點
        GameObject Left_Weapon = gameObject.transform.FindChild("weapon:weapon/weapon:left_weapon").gameObject;

        //傳入武器類型，回傳武器編碼
        EquipCount count = new EquipCount();
        // The profile is looked up from RightType and supplies the mesh and texture paths for both
        // hands and the animator path.
        WeaponProfileParameter profile = count.WeaponCheck(RightType) as WeaponProfileParameter;

        #region weapon avatar change function
        MeshChange(Right_Weapon, Left_Weapon, profile);

        TextureChange(Right_Weapon, Left_Weapon, profile);

        #endregion

        //改動animator
        gameObject.GetComponent<Animator>().runtimeAnimatorController = AnimatorPathOperation.getWeaponAnimator(profile.AnimatorPath, GetComponent<BaseStatus>().JobReference);

        // With an empty StartAnimatorStr, the new controller starts in its default state.
        if (!string.IsNullOrEmpty(StartAnimatorStr))
        {
            gameObject.GetComponent<Animator>().Play(StartAnimatorStr);
        }
    }

    /// <summary>
    /// Meshs the change.
    /// 套用模型
    /// </summary>
    /// <param name="RightHand">Right hand.</param>
    /// <param name="LeftHand">Left hand.</param>
    /// <param name="profile">Profile.</param>
    private void MeshChange(GameObject RightHand, GameObject LeftHand, WeaponProfileParameter profile)
    {
        #region weapon avatar change function
        Mesh RightWeaponMesh = EquipPathOperation.getMesh(profile.RightHandEquipPath);
        Mesh LeftWeaponMesh = EquipPathOperation.getMesh(profile.LeftHandEquipPath);

        // A profile path with no mesh hides that mount point, so a one-handed weapon leaves the
        // other hand empty. Each hand is checked on its own.
        if (RightWeaponMesh == null)
        {
            RightHand.SetActive(false);
        }
        else
        {
            RightHand.SetActive(true);
            // sharedMesh points the renderer at the loaded mesh asset rather than at a per-object
            // copy.
            RightHand.GetComponent<SkinnedMeshRenderer>().sharedMesh = RightWeaponMesh;
        }
        if (LeftWeaponMesh == null)
        {
            LeftHand.SetActive(false);
        }
        else
        {
            LeftHand.SetActive(true);
            LeftHand.GetComponent<SkinnedMeshRenderer>().sharedMesh = LeftWeaponMesh;
        }
        #endregion
    }

    /// <summary>
    /// Textures the change.
    /// 套用貼圖
    /// </summary>
    /// <param name="RightHand">Right hand.</param>
    /// <param name="LeftHand">Left hand.</param>
    /// <param name="profile">Profile.</param>
    private void TextureChange(GameObject RightHand, GameObject LeftHand, WeaponProfileParameter profile)
    {
        #region weapon avatar texture function
        Texture RightWeaponTexture = EquipPathOperation.getTexture(profile.RightHandEquipPath);
        Texture LeftWeaponTexture = EquipPathOperation.getTexture(profile.LeftHandEquipPath);

        // Unlike MeshChange, a missing texture leaves the current one in place instead of hiding
        // the hand.
        if (RightWeaponTexture != null)
        {
            RightHand.GetComponent<Renderer>().material.mainTexture = RightWeaponTexture;
        }
        if (LeftWeaponTexture != null)
        {
            LeftHand.GetComponent<Renderer>().material.mainTexture = LeftWeaponTexture;
        }
        #endregion
    }


    /// <summary>
    /// Changes the equip.
    /// 變更左右武器禎態鏡射功能
    /// </summary>
    /// <param name="RightType">Right type.</param>
    /// <param name="LeftType">Left type.</param>
    public void MirrorChange(int RightType, int LeftType, bool mirrorFlag)
    {
        //右手武器掛點
        GameObject Right_Weapon = gameObject.transform.FindChild("weapon:weapon/weapon:right_weapon").gameObject;
        //左手武器掛點
        GameObject Left_Weapon = gameObject.transform.FindChild("weapon:weapon/weapon:left_weapon").gameObject;

        //傳入武器類型，回傳武器編碼
        EquipCount count = new EquipCount();
        WeaponProfileParameter profile = count.WeaponCheck(RightType) as WeaponProfileParameter;
        // With mirrorFlag false nothing changes, though the lookups above still run.
        if (mirrorFlag)
        {
            //改動animator
            gameObject.GetComponent<Animator>().runtimeAnimatorController = AnimatorPathOperation.getWeaponAnimator(profile.AnimatorPath + "Mirror", GetComponent<BaseStatus>().JobReference);

            // Swapping the arguments puts the right-hand item on the left mount and the left-hand
            // item on the right, matching the "Mirror" animator.
            MeshChange(Left_Weapon, Right_Weapon, profile);
            TextureChange(Left_Weapon, Right_Weapon, profile);

            if (!string.IsNullOrEmpty(StartAnimatorStr))
            {
                gameObject.GetComponent<Animator>().Play(StartAnimatorStr);
            }
        }
    }
}
