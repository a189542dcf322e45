using System;
using System.Collections.Generic;
using System.Web;
using System.ServiceModel.Web;
using System.ServiceModel;
using WcfService1;

namespace MyModule
{
	public class MyModule : IHttpModule
	{
		#region Fields and Properties
		// This property must return your module's name. You can edit  
		// this property to return any name you wish to give your module 
		public string ModuleName 
		{ 
			get { return "MyModule"; } 
		}
		
		IList<Type> services; 
		List<WebServiceHost> hosts;
		#endregion

		#region Constructor
		public MyModule()
		{
			services = new List<Type>();
			services.Add(typeof(Service1));
		}

		#endregion

		#region IHttpModule Members

		// Closes all opened service hosts and clears the lists.
		public void Dispose()
		{
			// Init must run first, since hosts is only created there.
			foreach (WebServiceHost host in hosts)
				host.Close();
			hosts.Clear();
			// Once services is cleared, a later Init opens no hosts.
			services.Clear();
		}

		
		// Opens a service host for each registered service type.
		public void Init(HttpApplication context)
		{
			hosts = new List<WebServiceHost>();
			foreach (Type service in services)
			{
				WebServiceHost host = new WebServiceHost(service);
				// Added before Open, so a host whose Open throws is still closed by Dispose.
				hosts.Add(host);
				host.Open();
			}
		}
		#endregion
	}
}
