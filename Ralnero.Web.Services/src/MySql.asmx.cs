using System;
using System.Configuration;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Configuration;
using System.Web.Services;
using MySql.Data.MySqlClient;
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
            // The state of the server that Web.config's connection string "MySql" names: Stopped
            // where nothing takes the TCP connection, Hang where the server takes it but does not
            // answer within the connection's timeout.
            ConnectionStringSettings settings = WebConfigurationManager.ConnectionStrings["MySql"];
            if (settings == null)
            {
                return MySqlRunningState.NotInstalled;
            }
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder(settings.ConnectionString);
            try
            {
                new TcpClient(builder.Server, (int)builder.Port).Close();
            }
            catch (SocketException)
            {
                return MySqlRunningState.Stopped;
            }
            return GetServerVersion(settings) != null ? MySqlRunningState.Running : MySqlRunningState.Hang;
        }

        [WebMethod]
        public People[] GetPeople()
        {
            Log.WriteInfo("WebMethod GetPeople was invoked!");

            People[] peoples = new People[]
            {
                new People { Age = 20, Name = "张三" },
                new People { Age = 19, Name = "李四" },
                new People { Age = 1, Name = "王五" },
            };

            return peoples;
        }

        [WebMethod]
        public Version GetVersion()
        {
            // The leading numbers of the server's version string, such as 10.11.6 for
            // "10.11.6-MariaDB-0+deb12u1"; null where the server cannot be reached.
            string version = GetServerVersion(WebConfigurationManager.ConnectionStrings["MySql"]);
            Match match = Regex.Match(version ?? "", @"^\d+(\.\d+)+");
            return match.Success ? new Version(match.Value) : null;
        }

        /// <summary>
        /// Asks the server that settings name for its version string (MariaDB's handshake puts
        /// "5.5.5-" before it), or returns null where none is named or the connection does not open.
        /// </summary>
        static string GetServerVersion(ConnectionStringSettings settings)
        {
            if (settings == null)
            {
                return null;
            }
            try
            {
                using (MySqlConnection connection = new MySqlConnection(settings.ConnectionString))
                {
                    connection.Open();
                    return (string)new MySqlCommand("SELECT VERSION()", connection).ExecuteScalar();
                }
            }
            catch (Exception e)
            {
                Log.WriteException(e, "Cannot connect to MySql");
                return null;
            }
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
