/*
 * Keeps a list of MainItem references on a Unity component, which Init iterates over.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Text = UnityEngine.UI.Text;

public class GroupItem : MonoBehaviour
{
    public List<MainItem> mItemList;

    public void Init()
    {
        foreach (var item in mItemList)
        {
        }
    }
}
