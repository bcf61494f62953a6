/*
 * Shows a fighter's status icons in the fight: one icon a stat, with the stat's stage written in
 * its child Text, shown while the stage is not 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatusIconManager : MonoBehaviour
{
    public GameObject attackIcon;
    public GameObject defenseIcon;

    public void DisplayStatModifierIcon(StatModifier.Stat stat, int stage)
    {
        GameObject icon = stat == StatModifier.Stat.ATTACK ? attackIcon : defenseIcon;

        icon.SetActive(stage != 0);
        if (stage != 0)
        {
            icon.transform.GetComponentInChildren<Text>().text = stage.ToString();
        }
    }
}
