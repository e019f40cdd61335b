namespace GameManager.Controller
{
	public interface IGame
	{
		void OnLoading();
		void OnStartGame();
		void OnPauseGame();
		void OnGameResume();
		void OnGameOver();
	}
}
