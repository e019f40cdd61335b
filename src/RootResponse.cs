/*
 * Holds the top-level "res" array of a reply, each entry left untyped.
 */
using System.Collections.Generic;
using UnityEngine;

public class RootResponse
{
    public RootResponse()
    {
    }

    public List<object> res
    {
        get;
        set;
    }
}
