using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("FPS system/Weapon System/WeaponScript")]
public class WeaponScript : MonoBehaviour
{
    // The name the interface is told when this weapon is switched to
    public string weaponName;
    // Whether this is the weapon in hand
    public bool selected = false;

    //sent by WeaponManager once this weapon is shown
    public virtual void selectWeapon()
    {
        selected = true;
    }

    //sent by WeaponManager before this weapon is put away
    public virtual void deselectWeapon()
    {
        selected = false;
    }
}
