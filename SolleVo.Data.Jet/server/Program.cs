// Server start for JetDataService: the program that JetConvert launches through
// JetOptions.JetDataServerPath with the workspace name as its argument. It serves one
// JetDataService at net.pipe://localhost/Data/JetDataService/<workspace> and ends when the
// service terminates itself (TerminateService, or the idle shutdown).
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;

namespace SolleVo.Data.Jet.Server
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string address = "net.pipe://localhost/Data/JetDataService";
            if (args.Length > 0 && !string.IsNullOrWhiteSpace(args[0]))
                address += "/" + args[0];

            JetDataService service = new JetDataService();
            ManualResetEvent terminated = new ManualResetEvent(false);
            service.terminateService += () => terminated.Set();

            // One service object for the process, so that its terminate event reaches this host.
            ServiceHost host = new ServiceHost(service);
            host.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode = InstanceContextMode.Single;
            NetNamedPipeBinding binding = new NetNamedPipeBinding { MaxReceivedMessageSize = int.MaxValue, MaxBufferSize = int.MaxValue };
            ServiceEndpoint endpoint = host.AddServiceEndpoint(typeof(IJetDataService), binding, address);
            foreach (OperationDescription operation in endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior behavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (behavior != null)
                    behavior.MaxItemsInObjectGraph = int.MaxValue;
            }
            host.Open();

            terminated.WaitOne();
            try
            {
                host.Close(TimeSpan.FromSeconds(5));
            }
            catch (Exception)
            {
                host.Abort();
            }
        }
    }
}
