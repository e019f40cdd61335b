/*
 * Shows the saved classic-mode best score on the challenges screen and loads scenes by name for UI
 * buttons.
 */
using GameManager.DB;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ChallengesController : MonoBehaviour
{
	/// <summary>
	/// Keys also read and written by EndGameController and FlappyDunkManager for classic scores.
	/// </summary>
	public const string KEY_HIGHT_SCORE_CLASSIC = "high_score_classic";
	public const string KEY_LAST_SCORE_CLASSIC = "last_score_classic";
	public Text BestScoreClassic;

	// Use this for initialization
	void Start ()
	{
		int hightScore = DataBaseLocal.GetInt (KEY_HIGHT_SCORE_CLASSIC);
		BestScoreClassic.text = hightScore.ToString ();
        
	}

	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void GoToScecen (string scene)
	{
		SceneManager.LoadScene (scene);
	}
}
