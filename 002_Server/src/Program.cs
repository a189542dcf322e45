/*
 * Hosts each listed service type over basic HTTP on localhost, on consecutive ports starting at
 * 5000, and keeps every host listening until a key is pressed, then closes them.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using WcfService1;
using System.ServiceModel.Web;

namespace Server
{
    class Program
    {
        static void Main(string[] args)
        {
            IList<Type> servicos = new List<Type>
            {
                typeof(WcfService1.Service1),
                typeof(WcfService1.Service2)
            };


            List<ServiceHost> listaDeHost = new List<ServiceHost>();
            var porta = 5000;
            foreach (var servico in servicos)
            {
                
                // Each service gets the next port, so Service1 listens on 5000 and Service2 on
                // 5001.
                var endereco = new Uri("http://localhost:" + porta);
                porta++;

                ServiceHost host = new ServiceHost(servico, endereco);
                // The contract is the first interface the type reports, and the binding is named
                // after the type.
                host.AddServiceEndpoint(servico.GetInterfaces()[0], new BasicHttpBinding() { Name = servico.Name }, endereco);

                listaDeHost.Add(host);
                // Endpoints have to be added before Open.
                host.Open();
            }
            

            Console.WriteLine("Servidor on. Pressione uma tecla para fechar.");
            // Blocks here while the hosts serve requests.
            Console.ReadKey();

            foreach (var host in listaDeHost)
            {
                host.Close();                
            }
            listaDeHost.Clear();
            servicos.Clear();
        }
    }
}
