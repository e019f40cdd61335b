using UnityEngine;

namespace GameManager.Config
{
    public class GameConfigManager
    {
        private static GameConfigManager _instance;

        public static GameConfigManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameConfigManager();
                }
                return _instance;
            }
        }

        public string Host { get; set; } = "127.0.0.1";

        public int Port { get; set; } = 9933;

        public int Version
        {
            get { return RequestDataModel.VERSION; }
        }

        public int ClientType
        {
            get { return (int)Application.platform; }
        }

        public string DeviceId
        {
            get { return SystemInfo.deviceUniqueIdentifier; }
        }
    }
}
