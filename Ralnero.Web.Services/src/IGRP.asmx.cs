/*
 * SOAP web service, declared to conform to WS-I Basic Profile 1.1, with one method returning a
 * constant string.
 */
using System.Web;
using System.Web.Services;

namespace Ralnero.Web.Services
{
    /// <summary>
    /// IGRP 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://services.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class IGRP : System.Web.Services.WebService
    {

        /// <summary>
        /// Takes no input and reads no state, so every call returns the same text.
        /// </summary>
        [WebMethod]
        public string HelloWorld()
        {
            return "Hello World";
        }
    }
}
