/*
 * Holds a decoded server response as untyped slots named by short numeric keys; BaseResponse reads
 * the status code, message id and message from fixed slots.
 */
using System;

public class AbsResponse
{
	public object _0;
	public object _1;
	public object _2;
	public object _3;
	public object _4;
	public object _5;
	public object _6;
	public object _7;
	public object _8;
	public object _9;
	public object _13;
	public object _30;
}


public class BaseResponse<T> : AbsResponse where T : AbsResponse
{
	public T _1 = null;
	
	public int Code
    {
		// Convert.ToInt32 gives 0 when _0 is null.
		get{ return Convert.ToInt32(_0); }
	}	

    public int Mid
    {
        get { return Convert.ToInt32(_9); }
    }

	public string msg
    {
		get{ return (string)(_2); }
	}

	
}
