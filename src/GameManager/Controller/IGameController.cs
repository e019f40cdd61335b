/*
 * Base for scene controllers. The lifecycle hooks set the static GameState, which every controller
 * shares and which lasts across scenes; Start moves it to GAMELOADING.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GameManager.Controller
{
	public abstract class IGameController : MonoBehaviour, IGame
	{
		public static State GameState = State.NON;
		public static Mode GameMode = Mode.NON;

		public enum Mode
		{
			NON,
			CLASSIC,
			MULTIPLAYER,
			SIGNERPLAYER,
			ONLINE
		}

		public enum State
		 {
			NON,
			GAMELOADING,
			GAMEPLAYING,
			GAMEPAUSE,
			GAMEOVER
		}

		public virtual void Start()
		{
			OnLoading ();
		}

		public virtual void OnLoading()
		{
			GameState = State.GAMELOADING;
		}

		public virtual void OnStartGame()
		{
			GameState = State.GAMEPLAYING;
		}

		public virtual void OnPauseGame()
		{
			GameState = State.GAMEPAUSE;
		}

		public virtual void OnGameResume()
		{
			GameState = State.GAMEPLAYING;
		}

		public virtual void OnGameOver()
		{
			GameState = State.GAMEOVER;
		}
        /// <summary>
        /// GameState is reset to NON before loading, so the state starts over for the next scene.
        /// </summary>
        public void GoToScecen(string scene)
        {
            GameState = State.NON;
            SceneManager.LoadScene(scene);
        }
	}
}
