// The Windows service that hosts MyAutoService: its start opens the WCF host (address and binding in
// App.config, system.serviceModel) and starts the scheduler for the reports already stored; its stop
// closes the host. Started by mono-service like the sampling service.
using System.ServiceModel;
using System.ServiceProcess;

namespace AutoChartService
{
    public class AutoChartHost : ServiceBase
    {
        private ServiceHost m_Host;

        public AutoChartHost()
        {
            ServiceName = "FENROTOR FlexReport AutoChart Service";
        }

        static void Main()
        {
            ServiceBase.Run(new ServiceBase[] { new AutoChartHost() });
        }

        protected override void OnStart(string[] args)
        {
            // The host is given the type, not an instance, so calls can land on other
            // MyAutoService objects than the one started below. The scheduler flag is static so
            // that all of them share it.
            m_Host = new ServiceHost(typeof(MyAutoService));
            m_Host.Open();
            // The host is opened first, so the contract already answers while the stored reports
            // are being scheduled.
            new MyAutoService().StartExistingFile();
        }

        protected override void OnStop()
        {
            // Only the host is closed; a running worker chain is not stopped here.
            m_Host.Close();
        }
    }
}
