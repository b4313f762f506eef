/*
 * Windows service named "ralnero" that runs a web host for its lifetime: OnStart creates and
 * starts a SimpleHost on port 55501 at path "/", and OnStop stops that same host.
 */
using System.ComponentModel;
using System.ServiceProcess;

using Ralnero.Web.Host;
using System.IO;
using Ralnero.Core;

namespace Ralnero.Agent
{
    public class TService : ServiceBase
    {
        private SimpleHost host;

        private IContainer components = null;

        public TService()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.ServiceName = "ralnero";
        }

        protected override void OnStart(string[] args)
        {
            Log.WriteInfo("Try to start Ralnero.Agent.Service");
            // The host is kept in a field so OnStop can stop this instance; its content root is
            // the process's current working directory at start time, not the executable's folder.
            this.host = SimpleHost.Create(55501, "/", Directory.GetCurrentDirectory());
            this.host.Start();
            Log.WriteInfo("Ralnero.Agent.Service started successfully");
        }

        protected override void OnStop()
        {
            Log.WriteInfo("Try to stop Ralnero.Agent.Service");
            this.host.Stop();
            Log.WriteInfo("Ralnero.Agent.Service stopped successfully");
        }
    }
}
