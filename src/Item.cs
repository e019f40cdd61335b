/*
 * Response item with a name, plus Money read from _8 through Convert.ToInt32.
 */
using System;
using GameManager.Controller;
using UnityEngine;

public class Item : AbsResponse
{
    public string name { get; set; }

    public long Money
    {
        get { return Convert.ToInt32(_8); }
    }



}
