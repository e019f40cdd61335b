/*
 * Holds one ball's unlock rule and the names of its ball and wing sprites, filled in from a
 * loosely typed record by setBallInfoData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallInfo {
    public BallInfo()
    {

    }

    public int id { get; set; }
    public string spriteball { get; set; }
    public string spritecanh { get; set; }
    public int typeUnlock { get; set; }
    public int valueUnlock { get; set; }
    public int unlock_ball { get; set; }

    /// <summary>
    /// Values are read by key and converted through their text, so numbers may arrive as strings or
    /// boxed ints. A missing key or non-integer text makes the call fail partway, with the
    /// properties set before it kept.
    /// </summary>
    public void setBallInfoData(IDictionary ballData)
    {   id = int.Parse(ballData["id"].ToString());
        typeUnlock = int.Parse(ballData["typeUnlock"].ToString());
        valueUnlock = int.Parse(ballData["valueUnlock"].ToString());
        unlock_ball = int.Parse(ballData["unlock_ball"].ToString());
        spriteball = ballData["spriteball"].ToString();
        spritecanh = ballData["spritecanh"].ToString();
    }
}
