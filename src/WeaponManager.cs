/*
 * Keeps a list of weapon objects on a character and switches which one is active, either with the
 * 1 and 2 keys or through SwitchWeapon and SwitchWeaponOnline. Awake deactivates every child and
 * listed weapon, then activates allWeapons[index] through TakeFirstWeapon. Each switch runs the
 * SwitchWeapons coroutine: it sends deselectWeapon, waits SwitchTime, plays takeInAudio, swaps the
 * active objects and sends selectWeapon. The index moves to the new weapon as soon as the
 * coroutine starts, not when it ends, and the canSwitch flag stops key presses from starting
 * another switch during the wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[AddComponentMenu("FPS system/Weapon System/WeaponManager")]
[RequireComponent(typeof(AudioSource))]
public class WeaponManager : MonoBehaviour
{
    public List<WeaponScript> allWeapons;
    public float SwitchTime = 0.5f;
    public bool bPlayer = false;
    [HideInInspector]
    public WeaponScript SelectedWeapon;
    public int index = 0;

    public AudioClip takeInAudio;
    GameObject defaultPrimaryWeap;
    GameObject defaultSecondaryWeap;
    /// <summary>
    /// Stays false until TakeFirstWeapon runs, then is cleared at the start of each switch and set
    /// again at its end. Only Update reads it, so the public switch methods ignore it.
    /// </summary>
    bool canSwitch;

    private GameObject NG_UI;
    public GameObject Player;

    public Transform synFirePoint;

    public string onlinePlayerTag = "null";

    public int mGunLv_MP5KA4 = 1;
    public int mGunLv_STW25 = 1;
    public int mGunLv_Deagle = 1;
    public int mGunLv_M87T = 1;

    public virtual void SetMyTag(string id)
    {
        onlinePlayerTag = id;
    }

    public virtual void SetGunLv(string param)
    {
        // Expects four underscore-separated integers. For example, "2_1_3_1" sets MP5KA4 to 2,
        // STW25 to 1, Deagle to 3 and M87T to 1. Fewer than four parts throws
        // IndexOutOfRangeException, and a non-numeric part throws FormatException.
        string[] sArray = param.Split('_');
        mGunLv_MP5KA4 = int.Parse(sArray[0]);
        mGunLv_STW25 = int.Parse(sArray[1]);
        mGunLv_Deagle = int.Parse(sArray[2]);
        mGunLv_M87T = int.Parse(sArray[3]);
    }

    //any start function here
    public virtual void Awake()
    {
        for (int a = 0; a < transform.childCount; a++)
        {
            transform.GetChild(a).gameObject.SetActiveRecursively(false);
        }
        for (int i = 0; i < allWeapons.Count; i++)
        {
            allWeapons[i].gameObject.SetActiveRecursively(false);
        }
        // Requires allWeapons to be non-empty and index to be in range, because the inspector
        // value of index picks the starting weapon.
        TakeFirstWeapon(allWeapons[index].gameObject);
        
        // NG_UI is looked up by object name and is only used when bPlayer is true.
        NG_UI = GameObject.Find("UI Root (3D)");
        Player = GameObject.Find("ExampleCharacter");
    }

    //update loop here
    public virtual void Update()
    {
        // Ignores weapon input while time is effectively stopped.
        if (Time.timeScale < 0.01f) return;

        SelectedWeapon = allWeapons[index];

        // With a single weapon, the keys do nothing.
        if (allWeapons.Count >= 2)
        {
            if (Input.GetKeyDown("2") && canSwitch)
            {
                if (index < allWeapons.Count - 1)
                {
                    StartCoroutine(SwitchWeapons(allWeapons[index].gameObject, allWeapons[index + 1].gameObject));
                    index++;
                }
                else
                {
                    // Wraps forward. With three weapons at index 2, key 2 switches from weapon 2
                    // to weapon 0.
                    StartCoroutine(SwitchWeapons(allWeapons[allWeapons.Count - 1].gameObject, allWeapons[0].gameObject));
                    index = 0;
                }
            }

            if (Input.GetKeyDown("1") && canSwitch)
            {
                if (index > 0)
                {
                    StartCoroutine(SwitchWeapons(allWeapons[index].gameObject, allWeapons[index - 1].gameObject));
                    index--;
                }
                else
                {
                    // Wraps backward. At index 0, key 1 switches to the last weapon.
                    StartCoroutine(SwitchWeapons(allWeapons[0].gameObject, allWeapons[allWeapons.Count - 1].gameObject));
                    index = allWeapons.Count - 1;
                }
            }
        }
    }

    //Switch weapons
    public virtual void SwitchWeapon()
    {
        SelectedWeapon = allWeapons[index];
        WeaponScript curSelectGun = null;

        // With fewer than two weapons, curSelectGun stays null, so nothing switches and no gun
        // name reaches the UI.
        if (allWeapons.Count >= 2)
        {
            if (index < allWeapons.Count - 1)
            {
                StartCoroutine(SwitchWeapons(allWeapons[index].gameObject, allWeapons[index + 1].gameObject));
                index++;
                curSelectGun = allWeapons[index];
            }
            else
            {
                StartCoroutine(SwitchWeapons(allWeapons[allWeapons.Count - 1].gameObject, allWeapons[0].gameObject));
                index = 0;
                curSelectGun = allWeapons[index];
            }
        }

        if (bPlayer && curSelectGun != null)
            NG_UI.SendMessage("receiveGunName", curSelectGun.weaponName, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void SwitchWeaponOnline(int nextIndex)
    {
        // Returning early keeps the current weapon from being deselected and reselected as its own
        // successor.
        if (index == nextIndex)
            return;

        SelectedWeapon = allWeapons[index];
        WeaponScript curSelectGun = null;

        if (allWeapons.Count >= 2)
        {
            // nextIndex is not range-checked; it must be a valid index into allWeapons.
            StartCoroutine(SwitchWeapons(allWeapons[index].gameObject, allWeapons[nextIndex].gameObject));
            index = nextIndex;
            curSelectGun = allWeapons[nextIndex];
        }

        if (bPlayer && curSelectGun != null)
            NG_UI.SendMessage("receiveGunName", curSelectGun.weaponName, SendMessageOptions.DontRequireReceiver);
    }

    //Take the first weapon when game start
    public virtual void TakeFirstWeapon(GameObject nextWeapon)
    {
        GetComponent<AudioSource>().clip = takeInAudio;
        GetComponent<AudioSource>().Play();
        nextWeapon.SetActiveRecursively(true);
        nextWeapon.SendMessage("selectWeapon");

        canSwitch = true;
    }

    //Coroutine for switching between weapons
    public virtual IEnumerator SwitchWeapons(GameObject currentWeapon, GameObject nextWeapon)
    {
        canSwitch = false;
        //send deselect weapon message
        if (currentWeapon.active)
            currentWeapon.SendMessage("deselectWeapon");
        yield return new WaitForSeconds(SwitchTime);
        
        //Play take in next weapon audio
        GetComponent<AudioSource>().clip = takeInAudio;
        GetComponent<AudioSource>().Play();

        //Set the weapons active
        currentWeapon.SetActiveRecursively(false);
        nextWeapon.SetActiveRecursively(true);

        //send select weapon message
        nextWeapon.SendMessage("selectWeapon");

        canSwitch = true;
    }

    public virtual void Main()
    { }
}
