/*
 * Level segment holding rim objects. The ActiveLevel methods start movement on chosen rims. The
 * object destroys itself half a second after leaving view, but only once it has been seen.
 * RotateRim starts an endless back-and-forth rotation.
 */
using UnityEngine;
using System.Collections;
using GameManager.Controller;

public class LevelRimItem : MonoBehaviour {
	public GameObject[] Rims;
    public bool Ishow = false;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnBecameInvisible()
    {
        // Ishow keeps an object that starts off-screen from being removed before it has ever been
        // visible.
        if (Ishow)
        {
            Destroy(gameObject, 0.5f);
        }
    }

    void OnBecameVisible()
    {
        Ishow = true;
    }

    public void ActiveLevel1_1()
    {
        Rims[0].GetComponent<FadeAlphaRim>().MoveRim();
        Rims[1].GetComponent<FadeAlphaRim>().MoveRim();
    }
    public void ActiveLevel1_2()
    {

        Rims[0].GetComponent<FadeAlphaRim>().MoveRim();
        Rims[1].GetComponent<FadeAlphaRim>().MoveRim();
    }

    public void ActiveLevel2_1()
    {
        Rims[0].GetComponent<FadeAlphaRim>().MoveRim();

    }

    public void ActiveLevel2_2()
    {
        Rims[3].GetComponent<FadeAlphaRim>().MoveRim();
        Rims[0].GetComponent<FadeAlphaRim>().MoveRim();
    }

    public void ActiveLevel3_1()
    {
    }

    public void ActiveLevel4_1()
    {
        Rims[4].GetComponent<FadeAlphaRim>().MoveRim();
    }

    public void ActiveLevel4_2()
    {

        Rims[4].GetComponent<FadeAlphaRim>().MoveRim();
        Rims[4].GetComponent<FadeAlphaRim>().MoveRim();
		Rims[2].GetComponent<FadeAlphaRim>().MoveRim();
    }

	public void RotateRim(){
	
		StartCoroutine (StartRotate ());

	}
	IEnumerator StartRotate(){
		yield return RotateObject(3);



	}

	/// <summary>
	/// Moves z by 0.2 × rate per step and reverses after 8 degrees of travel, about 40 steps of
	/// 0.01 seconds at rate 1. In classic mode, rate 0.25 to 0.4 with a 0.05-second delay is
	/// slower: at rate 0.25 a swing takes 160 steps, 8 seconds. A starting z above 1 flips the
	/// first direction; eulerAngles gives 0 to 360, so a small negative tilt reads near 360.
	/// </summary>
	IEnumerator RotateObject(float time) 
	{
		Vector3 pointA = this.gameObject.transform.rotation.eulerAngles;
		float z = pointA.z;
		float delay = 0.01f;
		float i = 0;
		float rate = 1;
		if (IGameController.GameMode == IGameController.Mode.CLASSIC) {
			rate = Random.Range (0.25f, 0.4f);
			delay = 0.05f;
		}
		if (z > 1) {
			rate = -rate;
		}
		while (true) {
			if (Mathf.Abs (i) >= 8) {
				i = 0;
				rate = -rate;
			}
			float delta = 0.2f * rate;
			i += delta;
			z += delta;
			this.gameObject.transform.rotation = Quaternion.Euler (0, 0, z);
			yield return new WaitForSeconds (delay);
		}

	}


}
