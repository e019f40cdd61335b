using UnityEngine;

public class MPHelper
{
    public static void DebugLog(string text)
    {
        Debug.Log(text);
    }
}
