using UnityEngine;

public class RimInfo : MonoBehaviour
{
    public int RimId;
    public GameObject lockColider;
}
