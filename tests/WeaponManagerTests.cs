/*
 * Builds the four-weapon scene through Program.Build, then drives WeaponManager by pressing keys,
 * calling Update and advancing Time by hand. Each test reads back which weapon is active and
 * selected, which names reached the interface, and how often the take-in sound played.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The scene is built as the example builds it; the stand-in's state is static, so these run in order
public class WeaponManagerTests
{
    static readonly string[] Guns = { "MP5KA4", "STW25", "Deagle", "M87T" };

    /// <summary>
    /// GameObject.Find returns the newest active object of a name, so each test that creates its
    /// own "UI Root (3D)" receives that test's names.
    /// </summary>
    public class UiRoot : MonoBehaviour
    {
        public List<string> gunNames = new List<string>();

        /// <summary>
        /// SendMessage finds public methods by name and passes its value to a method with
        /// parameters, so this must stay public with one parameter.
        /// </summary>
        public void receiveGunName(string gunName)
        {
            gunNames.Add(gunName);
        }
    }

    [Fact]
    public void AwakeShowsOnlyTheWeaponAtIndex()
    {
        WeaponManager manager = Program.Build(Guns);

        Assert.Equal(new[] { true, false, false, false }, manager.allWeapons.ConvertAll(w => w.gameObject.active));
        Assert.True(manager.allWeapons[0].selected);
        Assert.Same(manager.takeInAudio, manager.GetComponent<AudioSource>().clip);
        Assert.Equal(1, manager.GetComponent<AudioSource>().playCount);
    }

    [Fact]
    public void KeysSwitchAfterSwitchTimeAndWrap()
    {
        WeaponManager manager = Program.Build(Guns);
        Input.PressKey("2");
        manager.Update();
        // One frame short of SwitchTime, the old weapon is already deselected but still shown; the
        // final frame swaps which one is active.
        Time.Advance(manager.SwitchTime - Program.Frame);
        Assert.False(manager.allWeapons[0].selected);
        Assert.Equal(new[] { true, false }, manager.allWeapons.GetRange(0, 2).ConvertAll(w => w.gameObject.active));
        Time.Advance(Program.Frame);
        Assert.Equal(new[] { false, true }, manager.allWeapons.GetRange(0, 2).ConvertAll(w => w.gameObject.active));
        Assert.Equal("STW25", Program.Shown(manager));

        // From index 1, "1" twice steps back to 0 and then wraps to 3, and "2" wraps 3 forward to
        // 0; the five plays are one from Awake plus four switches.
        Program.Press(manager, "1");
        Program.Press(manager, "1");
        Assert.Equal("M87T", Program.Shown(manager));
        Program.Press(manager, "2");
        Assert.Equal("MP5KA4", Program.Shown(manager));
        Assert.Equal(5, manager.GetComponent<AudioSource>().playCount);
    }

    [Fact]
    public void SwitchWeaponTellsTheInterfaceOnlyForThePlayer()
    {
        UiRoot ui = new GameObject("UI Root (3D)").AddComponent<UiRoot>();
        WeaponManager manager = Program.Build(Guns);
        for (int i = 0; i < 4; i++)
        {
            // The first pass runs with bPlayer false, so only the switches to indexes 2, 3 and 0
            // send a name.
            manager.bPlayer = i > 0;
            manager.SwitchWeapon();
            Time.Advance(manager.SwitchTime);
        }
        Assert.Equal(new[] { "Deagle", "M87T", "MP5KA4" }, ui.gunNames);
        Assert.Equal("MP5KA4", Program.Shown(manager));
    }

    [Fact]
    public void SwitchWeaponOnlineTakesTheSlotUnlessItIsHeld()
    {
        UiRoot ui = new GameObject("UI Root (3D)").AddComponent<UiRoot>();
        WeaponManager manager = Program.Build(Guns);
        manager.bPlayer = true;
        manager.SwitchWeaponOnline(2);
        Time.Advance(manager.SwitchTime);
        // Slot 2 is already held, so this call adds no name.
        manager.SwitchWeaponOnline(2);
        Assert.Equal("Deagle", Program.Shown(manager));
        Assert.Equal(new[] { "Deagle" }, ui.gunNames);
    }

    [Fact]
    public void SetGunLvReadsFourLevelsInOrder()
    {
        WeaponManager manager = Program.Build(Guns);
        manager.SetGunLv("2_1_3_1");
        Assert.Equal(new[] { 2, 1, 3, 1 }, new[] { manager.mGunLv_MP5KA4, manager.mGunLv_STW25, manager.mGunLv_Deagle, manager.mGunLv_M87T });
        // With only two parts, reading the third level throws.
        Assert.Throws<IndexOutOfRangeException>(() => manager.SetGunLv("2_1"));
    }

    [Fact]
    public void NothingSwitchesWhilePausedDuringASwitchOrWithOneWeapon()
    {
        WeaponManager manager = Program.Build(Guns);
        Time.timeScale = 0f;
        Program.Press(manager, "2");
        Time.timeScale = 1f;
        Assert.Equal("MP5KA4", Program.Shown(manager));
        // The switch started here is still under way when the next press comes, so that press is
        // ignored and only STW25 is reached.
        Input.PressKey("2");
        manager.Update();
        Time.Advance(Program.Frame);
        Program.Press(manager, "2");
        Assert.Equal("STW25", Program.Shown(manager));

        // With one weapon, neither keys nor SwitchWeapon play the sound again, so the count stays
        // at Awake's one.
        WeaponManager single = Program.Build("MP5KA4");
        Program.Press(single, "2");
        Program.Press(single, "1");
        single.SwitchWeapon();
        Time.Advance(single.SwitchTime);
        Assert.Equal(1, single.GetComponent<AudioSource>().playCount);
    }
}
