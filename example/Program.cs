// The start: plays the engine's part for one scene. Each argument is one key press; after each, the
// weapon then shown and selected is printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
    // One frame of game time; a power of two, so that frames add up to SwitchTime exactly
    public const float Frame = 1f / 64;

    public static void Main(string[] args)
    {
        WeaponManager manager = Build("MP5KA4", "STW25", "Deagle", "M87T");
        Console.WriteLine("start: " + Shown(manager));
        foreach (string key in args)
        {
            Press(manager, key);
            Console.WriteLine(key + ": " + Shown(manager));
        }
    }

    // The player with one child weapon per name, loaded as the engine loads a scene
    public static WeaponManager Build(params string[] weaponNames)
    {
        GameObject player = new GameObject("ExampleCharacter");
        player.AddComponent<AudioSource>();
        WeaponManager manager = player.AddComponent<WeaponManager>();
        manager.takeInAudio = new AudioClip();
        manager.allWeapons = new List<WeaponScript>();
        foreach (string weaponName in weaponNames)
        {
            GameObject weapon = new GameObject(weaponName);
            weapon.transform.SetParent(player.transform);
            WeaponScript script = weapon.AddComponent<WeaponScript>();
            script.weaponName = weaponName;
            manager.allWeapons.Add(script);
        }
        manager.Awake();
        return manager;
    }

    // The key is down for one frame, then frames run until SwitchTime has passed
    public static void Press(WeaponManager manager, string key)
    {
        Input.PressKey(key);
        for (float elapsed = 0; elapsed <= manager.SwitchTime; elapsed += Frame)
        {
            manager.Update();
            Time.Advance(Frame);
        }
    }

    // The weapon that is active and selected, read from the objects
    public static string Shown(WeaponManager manager)
    {
        return manager.allWeapons.Find(w => w.gameObject.active && w.selected)?.weaponName;
    }
}
