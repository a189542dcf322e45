/*
 * HTTP module that keeps a list of service types and a list of WebServiceHost instances. Init
 * subscribes to no application events, and Dispose tears down whatever hosts the list holds.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;

namespace WcfService1
{
    public class MyModule : IHttpModule
    {
        private IList<Type> services;

        private List<WebServiceHost> hosts = new List<WebServiceHost>();

        public MyModule()
        {
            services = new List<Type>()
            {
                typeof(Service1),
                typeof(Service2)
            };
        }

        public string ModuleName
        {
            get { return "MyModule"; }
        }

        public void Dispose()
        {
            // Each host is closed before the lists are cleared, so no open host is dropped from
            // the list still running.
            foreach (var host in hosts)
            {
                host.Close();
            }
            hosts.Clear();
            services.Clear();
        }

        public void Init(HttpApplication context)
        {
        }
    }
}
