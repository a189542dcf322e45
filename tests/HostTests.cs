using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;
using WcfService1;
using Xunit;

public class HostTests
{
    static readonly string BinFolder = AppDomain.CurrentDomain.BaseDirectory;

    internal static T Retry<T>(Func<T> call)
    {
        for (var i = 0; ; i++)
        {
            try { return call(); }
            catch (Exception) when (i < 60) { Thread.Sleep(500); }
        }
    }

    internal static Process Start(string file, string arguments, string folder)
    {
        return Process.Start(new ProcessStartInfo(file, arguments)
        {
            UseShellExecute = false, WorkingDirectory = folder,
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
        });
    }

    static T Client<T>(int port)
    {
        return new ChannelFactory<T>(new BasicHttpBinding(), "http://localhost:" + port).CreateChannel();
    }

    [Fact]
    public void ServerAnswersOnBothPortsUntilAKey()
    {
        var server = Start("script", "-qfc \"mono Server.exe\" /dev/null", BinFolder);
        try
        {
            var service1 = Client<IService1>(5000);
            Assert.Equal("You entered: 5", Retry(() => service1.GetData(5)));
            Assert.Equal("aSuffix", service1.GetDataUsingDataContract(new CompositeType { StringValue = "a" }).StringValue);
            Assert.Throws<FaultException>(() => service1.GetDataUsingDataContract(null));
            Assert.Equal("You entered: 7 in Service 2", Client<IService2>(5001).GetData2(7));
            server.StandardInput.Write("x");
            server.StandardInput.Flush();
            Assert.True(server.WaitForExit(10000));
        }
        finally
        {
            if (!server.HasExited) server.Kill();
        }
    }
}
