using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace Ralnero.Agent
{
    /// <summary>
    ///    服务安装程序
    /// </summary>
    [RunInstaller(true)]
    public class TServiceInstaller : Installer
    {
        public TServiceInstaller()
        {
            ServiceProcessInstaller spi = new ServiceProcessInstaller();
            ServiceInstaller si = new ServiceInstaller();

            // LocalSystem takes no credentials, so the user name and password stay null.
            spi.Account = ServiceAccount.LocalSystem;
            spi.Username = null;
            spi.Password = null;

            si.DisplayName = "Ralnero Agent";
            si.Description = "电信政务安全监控系统服务程序";
            // The service starts at boot. The service control manager identifies it by the name
            // "ralnero".
            si.StartType = ServiceStartMode.Automatic;
            si.ServiceName = "ralnero";

            this.Installers.Add(spi);
            this.Installers.Add(si);
        }
    }
}
