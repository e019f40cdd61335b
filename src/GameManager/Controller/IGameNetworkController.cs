/*
 * Adds server wiring to the scene controller. Start registers message ids, runs the base loading
 * step, subscribes to the UDPAndroid parse events and sets UDPConnection.GameReady. OnDestroy
 * undoes these steps.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


namespace GameManager.Controller
{
	public abstract class IGameNetworkController : IGameController
	{
		public override void Start ()
		{
			// Subclass registration runs before base.Start, so it happens before GameState becomes
			// GAMELOADING.
			OnRegisterMid ();
			base.Start ();
			UDPAndroid.getInstance().OnParseDataComplete += OnParseDataSuccess;
			UDPAndroid.getInstance().OnParseDataError += OnParseDataError;
			UDPConnection.GameReady = true;
		}

		public abstract void OnRegisterMid ();
		public abstract void OnUnRegisterMid ();
		public abstract void OnNetworkError();
		public abstract void OnNetworkResume();
		public abstract void OnDisConnectServer ();
		public abstract void OnResumeConnectServer ();
		public abstract void OnParseDataSuccess (int Mid, object Data);
		public abstract void OnParseDataError (int Code, int Mid, object Data);

	    public virtual void OnDestroy()
	    {
	        // Unsubscribing stops the shared singleton from calling handlers on a destroyed
	        // controller.
	        UDPConnection.GameReady = false;
			UDPAndroid.getInstance().OnParseDataComplete -= OnParseDataSuccess;
			UDPAndroid.getInstance().OnParseDataError -= OnParseDataError;
            OnUnRegisterMid ();
	    }
    }

}
