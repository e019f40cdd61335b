/*
 * Puts the current ball sprite and the canh sprite into three UI Images when the scene starts,
 * using sprites BallManager has already loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Root object of allball.json; BallManager deserializes the file into this type and keeps res as
/// its ball list.
/// </summary>
public class RootAll
{
    public List<BallInfo> res { get; set; }
}

public class BallHomeController : MonoBehaviour {
    public GameObject _canh1;
    public GameObject _canh2;
    public GameObject _ball;
    // Use this for initialization
    void Start () {
		SetupBall();
    }


  
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// If GetListBall has not finished yet, the sprites read here are still null.
    /// </summary>
    private void SetupBall()
    {
        _ball.gameObject.GetComponent<Image>().sprite = BallManager.Instance().SpriteCurrentBall;
        _canh1.gameObject.GetComponent<Image>().sprite = BallManager.Instance().SpriteCurrentCanh;
        _canh2.gameObject.GetComponent<Image>().sprite = BallManager.Instance().SpriteCurrentCanh;
    }
}
