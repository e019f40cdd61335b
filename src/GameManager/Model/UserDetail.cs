/*
 * Holds the local player's profile. Each property setter writes its value straight into
 * DataBaseLocal, and GetOwnerLocal reloads all fields from there.
 */
using GameManager.DB;

namespace GameManager.Model
{
    public class UserDetail 
    {
        private string _uid;
        private string _userName;
        private int _level;
        private long _money;

	    public string Uid
	    {
	        get
	        {
	            return _uid;
	        }
	        set
	        {
	            _uid = value;
                DataBaseLocal.SaveString("user_id", _uid);   
	        }
	    }

	    public string UserName
	    {
	        get
	        {
	            return _userName;
	        }
	        set
	        {
	            _userName = value;
                DataBaseLocal.SaveString("user_name", _userName);
            }
	    }

	    public int Level
	    {
	        get
	        {
	            return _level;
	        }
	        set
	        {
	            _level = value;
                DataBaseLocal.SaveInt("user_level", _level);
            }
	    }

        /// <summary>
        /// Unlike the other values, UserSession is a plain field, so assigning it saves nothing.
        /// </summary>
        public string UserSession;
	    public long Money
	    {
	        get
	        {
	            return _money;
	        }
	        set
	        {
	            _money = value;
                DataBaseLocal.SaveLong("money", _money);
            }
	    }

	    /// <summary>
	    /// Loading goes through the setters, so each loaded value except UserSession is saved
	    /// straight back under the same key. It returns this so calls can be chained.
	    /// </summary>
	    public UserDetail GetOwnerLocal()
	    {
            Uid = DataBaseLocal.GetString("user_id");
            UserName = DataBaseLocal.GetString("user_name");
            UserSession = DataBaseLocal.GetString("user_session");
            Level = DataBaseLocal.GetInt("user_level");
	        Money = DataBaseLocal.Getlong("money");
            return this;
	    }

    }
}
