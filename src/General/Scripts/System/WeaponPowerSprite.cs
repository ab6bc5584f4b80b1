/*
 * Sets this object's sprite to match the player's current weapon power type. Start calls it once,
 * and other code can call it again after the type changes.
 */
using System;
using UnityEngine;


public class WeaponPowerSprite : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        UpdateWeaponPowerSet();
    }

    public void UpdateWeaponPowerSet()
    {
        string newSprite = String.Empty;

        // SPIKE, ROLLING_GUN and any unlisted type all show weapon_01. weapon_05 and weapon_06 are
        // not used here.
        switch (Singleton<PlayerControlSystem>.Instance.m_powerType) {
            case GlobalDefination.PowerType.SPIKE:
                newSprite = "weapon_01";
                break;
            case GlobalDefination.PowerType.SPIN_BLADE:
                newSprite = "weapon_02";
                break;
            case GlobalDefination.PowerType.SIDE_BLADE:
                newSprite = "weapon_04";
                break;
            case GlobalDefination.PowerType.ROLLING_GUN:
                newSprite = "weapon_01";
                break;
            case GlobalDefination.PowerType.ROCKET_LAUNCHER:
                newSprite = "weapon_07";
                break;
            case GlobalDefination.PowerType.EXPLODER:
                newSprite = "weapon_03";
                break;
            case GlobalDefination.PowerType.NINJA_DART:
                newSprite = "weapon_08";
                break;
            case GlobalDefination.PowerType.WING_BOOM:
                newSprite = "weapon_09";
                break;
            default:
                newSprite = "weapon_01";
                break;
        }
        // The object must carry a tk2dSprite component.
        GetComponent<tk2dSprite>().SetSprite(newSprite);
    }
}
