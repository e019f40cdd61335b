using UnityEngine;

public class Map : MonoBehaviour
{
    public GameObject RimPrefab;
    public float RimDistance;
    public float MinHeight;
    public float MaxHeight;

    void Start()
    {
        Generate(0);
    }

    /// <summary>
    /// Places rim number rimId, rimId rim distances on from the map, at a random height.
    /// </summary>
    public void Generate(int rimId)
    {
        Vector3 position = new Vector3(transform.position.x + rimId * RimDistance, Random.Range(MinHeight, MaxHeight), transform.position.z);
        GameObject rim = Instantiate(RimPrefab, position, Quaternion.identity);
        foreach (RimInfo info in rim.GetComponentsInChildren<RimInfo>())
        {
            info.RimId = rimId;
        }
    }
}
