/*
 * Factory with the same flow as MyHostFactory, but based on WebServiceHostFactory. It resolves the
 * type name, then builds a plain ServiceHost with one message-secured WSHttpBinding endpoint per
 * base address.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Activation;

namespace WcfService1
{
    public class MyWebServiceHostFactory : WebServiceHostFactory
    {
        public override ServiceHostBase CreateServiceHost(string constructorString,
            Uri[] baseAddresses)
        {
            // Passing true makes an unresolvable type name throw rather than return null.
            return CreateServiceHost(Type.GetType(constructorString, true), baseAddresses);
        }

        protected override ServiceHost CreateServiceHost(Type serviceType,
            Uri[] baseAddresses)
        {
            ServiceHost host = new ServiceHost(serviceType, baseAddresses);

            foreach (var baseAddress in baseAddresses)
            {
                var binding = new WSHttpBinding(SecurityMode.Message);
                binding.Name = serviceType.Name;
                // The contract is whichever interface GetInterfaces lists first; a type with none
                // throws here.
                host.AddServiceEndpoint(serviceType.GetInterfaces()[0],
                    binding, baseAddress);
            }

            return host;
        }
    }
}
