using System.Collections;
using UnityEngine;

public class FadeAlphaRim : MonoBehaviour
{
    public Vector3 Offset;
    public float Speed = 1;

    /// <summary>
    /// Moves this part of the rim back and forth along Offset for as long as it lives.
    /// </summary>
    public void MoveRim()
    {
        StartCoroutine(Move());
    }

    IEnumerator Move()
    {
        Vector3 start = transform.localPosition;
        float t = 0;
        while (true)
        {
            t += Time.deltaTime * Speed;
            transform.localPosition = start + Offset * Mathf.PingPong(t, 1);
            yield return null;
        }
    }
}
