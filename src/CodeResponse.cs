/*
 * Wraps one reply entry whose keys were renamed to _0, _2 and _9: Code and Mid convert _0 and _9
 * to int, Msg casts _2 to string.
 */
using UnityEngine;

public class CodeResponse
{
	public object _0;
	public object _2;
    public object _9;
    
    public CodeResponse()
    { 
    }

    public int Code
    {
        get
        {
            return System.Convert.ToInt32(_0);
        }
    }

    public int Mid
    {
        get
        {
            return System.Convert.ToInt32(_9);
        }
    }

    public string Msg
    {
        get
        {
            return (string)_2;
        }
    }
}
