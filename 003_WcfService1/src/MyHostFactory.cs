/*
 * Service host factory that turns a type name into a ServiceHost with message-secured
 * WSHttpBinding endpoints. The string overload resolves the type and delegates to the Type
 * overload. That overload adds one endpoint per base address, using the service type's first
 * reported interface as the contract.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Activation;

namespace WcfService1
{
    public class MyHostFactory : ServiceHostFactory
    {
        public override ServiceHostBase CreateServiceHost(string constructorString,
            Uri[] baseAddresses)
        {
            // Passing true makes Type.GetType throw when the name cannot be resolved, so no host
            // is built for an unknown type.
            return CreateServiceHost(Type.GetType(constructorString, true), baseAddresses);
        }

        protected override ServiceHost CreateServiceHost(Type serviceType,
            Uri[] baseAddresses)
        {
            ServiceHost host = new ServiceHost(serviceType, baseAddresses);
            // With an empty address array the host is returned without endpoints.
            foreach (var baseAddress in baseAddresses)
            {
                var binding = new WSHttpBinding(SecurityMode.Message);
                binding.Name = serviceType.Name;
                // A service type that implements no interface makes this index throw.
                host.AddServiceEndpoint(serviceType.GetInterfaces()[0],
                    binding, baseAddress);
            }

            return host; 
        }
    }
}
