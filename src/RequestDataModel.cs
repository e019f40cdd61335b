/*
 * Builds the JSON login request with short field keys and a SHA1 service password.
 */
using System;
using GameManager.Config;

public class RequestDataModel
{

	#region Call by local CDM
	
	/**
	 * Hàm gửi yêu cầu login
	 */
	

	
	public static JSONObject loginData(string userName, string deviceID)
	{
		JSONObject dataObject = new JSONObject(
			                        JSONObject.Type.OBJECT);
		//MID

		dataObject.AddField("0", 1);
		//1 DEVICEID
		dataObject.AddField("a", deviceID);
		//2 USERNAME = board id
		dataObject.AddField("b",userName);
		//3 VERSION
        dataObject.AddField("c", GameConfigManager.Instance.Version.ToString());
		//4 CLIENTTYPE
        dataObject.AddField("d", GameConfigManager.Instance.ClientType);
		
		// DateTime.Now.Ticks counts 100-nanosecond intervals of local time and is written as a
		// plain decimal string.
		string timestamp = DateTime.Now.Ticks.ToString ();
		
		// The password hashes the tick string joined with the configured DeviceId, not the
		// deviceID argument, and the same tick string is also sent as "t".
		string str = timestamp + "" + GameConfigManager.Instance.DeviceId;
		
		string pw = SYSAZAClientUtil.HashSHA1 (str);		
		//5 SERVICE_PASSWORD
        dataObject.AddField("s", pw);
		//6 TIMESTAMP
        dataObject.AddField("t", timestamp);
		return dataObject;
	}

    public static int VERSION = 1;

	#endregion
}
