using System;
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
        Assert.Equal("composite", Assert.Throws<ArgumentNullException>(() => service.GetDataUsingDataContract(null)).ParamName);
    }
}
