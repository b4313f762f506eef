using System;
using System.Web;
using System.Web.Services;
using Ralnero.Core;

namespace Ralnero.Web.Services
{
    /// <summary>
    /// MySql 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://services.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class MySql : System.Web.Services.WebService
    {
        [WebMethod]
        public string HelloWorld()
        {
            return "Hello World";
        }

        [WebMethod]
        public MySqlRunningState GetMySqlState()
        {
            // Always reports NotInstalled whatever the host's real state; callers cannot see
            // Running, Stopped or Hang through this method.
            return MySqlRunningState.NotInstalled;
        }

        [WebMethod]
        public People[] GetPeople()
        {
            Log.WriteInfo("WebMethod GetPeople was invoked!");

            People people1;
            People people2;
            People people3;

            // The people1 to people3 locals only capture the same objects the array holds; the
            // array alone is returned.
            People[] peoples = new People[3]
            {
                people1 = new People { Age = 20, Name = "张三" },
                people2 = new People { Age = 19, Name = "李四" },
                people3 = new People { Age = 1, Name = "王五" },
            };

            return peoples;
        }

        [WebMethod]
        public Version GetVersion()
        {
            // Returns null, so SOAP clients receive an empty result and must handle a missing
            // version.
            return null;
        }
    }

    /// <summary>
    /// Member order fixes the underlying values, NotInstalled being zero and the default.
    /// </summary>
    public enum MySqlRunningState
    {
        NotInstalled,
        Running,
        Stopped,
        Hang
    }
}
