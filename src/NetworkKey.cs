/// <summary>
/// Chua cac key de parser json gui tu server
/// </summary>

public class NetworkKey
{
	/// <summary>
	/// respone thanh cong
	/// </summary>
	public const int RESPONSE_SUCCESS = 1;
	
	/// <summary>
	/// respone co loi
	/// </summary>
	public const int RESPONSE_ERROR = 0;

	/// <summary>
	/// A response code that is neither success (1) nor error (0).
	/// </summary>
	public const int RESPONSE_OTHER = 2;

	
}
