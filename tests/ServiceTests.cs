/*
 * Unit tests that call the service classes in process and inspect the hosts the two factories
 * build, without opening them. The theory pairs each factory with its service and contract. It
 * passes the service's full type name and two base addresses, one http and one https.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using WcfService1;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void GetDataTexts()
    {
        Assert.Equal("You entered: 5", new Service1().GetData(5));
        Assert.Equal("You entered: 7 in Service 2", new Service2().GetData2(7));
    }

    [Fact]
    public void CompositeGetsSuffixOnlyWhenBoolValueIsTrue()
    {
        var service = new Service1();
        Assert.Equal("aSuffix", service.GetDataUsingDataContract(new CompositeType { StringValue = "a" }).StringValue);
        Assert.Equal("a", service.GetDataUsingDataContract(new CompositeType { BoolValue = false, StringValue = "a" }).StringValue);
        // The exception must name the parameter "composite".
        Assert.Equal("composite", Assert.Throws<ArgumentNullException>(() => service.GetDataUsingDataContract(null)).ParamName);
    }

    [Theory]
    [InlineData(typeof(MyHostFactory), typeof(Service1), typeof(IService1))]
    [InlineData(typeof(MyWebServiceHostFactory), typeof(Service2), typeof(IService2))]
    public void FactoryBuildsOneMessageSecuredEndpointPerBaseAddress(Type factory, Type service, Type contract)
    {
        var addresses = new[] { new Uri("http://localhost:6000/a"), new Uri("https://localhost:6001/b") };
        // This string overload takes the service's type name. The host is only described, never
        // opened, so no port is bound.
        var host = ((ServiceHostFactory)Activator.CreateInstance(factory)).CreateServiceHost(service.FullName, addresses);
        Assert.Equal(2, host.Description.Endpoints.Count);
        for (var i = 0; i < 2; i++)
        {
            var endpoint = host.Description.Endpoints[i];
            var binding = Assert.IsType<WSHttpBinding>(endpoint.Binding);
            Assert.Equal(SecurityMode.Message, binding.Security.Mode);
            Assert.Equal(service.Name, binding.Name);
            Assert.Equal(contract, endpoint.Contract.ContractType);
            // Endpoint order must follow base-address order, so the endpoint at index i carries
            // addresses[i].
            Assert.Equal(addresses[i], endpoint.Address.Uri);
        }
    }
}
