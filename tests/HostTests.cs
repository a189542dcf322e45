/*
 * Integration tests that start real host processes and talk to them over the network. HostTests
 * runs the self-hosted server inside script, which gives it a pseudo-terminal and sends the
 * transcript to /dev/null. It calls both contracts over BasicHttpBinding on ports 5000 and 5001,
 * then types a key and expects the process to exit. WebHost is an xUnit class fixture that starts
 * fastcgi-mono-server4 and nginx once for all WebHostTests and signals both when disposed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.ServiceModel;
using System.Text;
using System.Threading;
using WcfService1;
using Xunit;

public class HostTests
{
    static readonly string BinFolder = AppDomain.CurrentDomain.BaseDirectory;

    /// <summary>
    /// Failures on attempts 0 to 59 are swallowed with a 500 ms pause. The failure at i = 60
    /// propagates, after about 30 seconds of waiting.
    /// </summary>
    internal static T Retry<T>(Func<T> call)
    {
        for (var i = 0; ; i++)
        {
            try { return call(); }
            catch (Exception) when (i < 60) { Thread.Sleep(500); }
        }
    }

    /// <summary>
    /// UseShellExecute must be false for standard input to be redirected. The redirection lets
    /// tests write keystrokes to the child.
    /// </summary>
    internal static Process Start(string file, string arguments, string folder)
    {
        return Process.Start(new ProcessStartInfo(file, arguments)
        {
            UseShellExecute = false, WorkingDirectory = folder, RedirectStandardInput = true
        });
    }

    static T Client<T>(int port)
    {
        // Each call builds a new factory with a default BasicHttpBinding aimed at the root address
        // of the given local port.
        return new ChannelFactory<T>(new BasicHttpBinding(), "http://localhost:" + port).CreateChannel();
    }

    [Fact]
    public void ServerAnswersOnBothPortsUntilAKey()
    {
        var server = Start("script", "-qfc \"mono Server.exe\" /dev/null", BinFolder);
        try
        {
            var service1 = Client<IService1>(5000);
            // Only this first call is retried, because the server may still be starting. Later
            // calls assume it already listens.
            Assert.Equal("You entered: 5", Retry(() => service1.GetData(5)));
            Assert.Equal("aSuffix", service1.GetDataUsingDataContract(new CompositeType { StringValue = "a" }).StringValue);
            // The service's ArgumentNullException reaches the client as a FaultException.
            Assert.Throws<FaultException>(() => service1.GetDataUsingDataContract(null));
            Assert.Equal("You entered: 7 in Service 2", Client<IService2>(5001).GetData2(7));
            // The flushed character is what the test expects to end the server. The 10-second wait
            // then asserts that it exited.
            server.StandardInput.Write("x");
            server.StandardInput.Flush();
            Assert.True(server.WaitForExit(10000));
        }
        finally
        {
            // This kills the server if an earlier assertion failed before it could exit.
            if (!server.HasExited) server.Kill();
        }
    }
}

public class WebHost : IDisposable
{
    public readonly HttpClient Http = new HttpClient();
    readonly Process fastcgi, nginx;

    public WebHost()
    {
        // The root is four levels above the test bin folder. Both the application folders and
        // nginx.conf are resolved relative to it.
        var root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        fastcgi = HostTests.Start("fastcgi-mono-server4", "--applications=/:003_WcfService1,/module:001_MyModule --socket=tcp:127.0.0.1:9000", root);
        // With daemon off, nginx stays in the foreground, so this handle is its master process.
        nginx = HostTests.Start("nginx", "-p " + root + " -c nginx.conf -g \"daemon off;\"", root);
    }

    public string Get(string path)
    {
        // Blocking on Result inside Retry covers startup of both servers. Error statuses make
        // GetStringAsync throw, so they are retried as well.
        return HostTests.Retry(() => Http.GetStringAsync("http://127.0.0.1:8080" + path).Result);
    }

    public void Dispose()
    {
        // SIGTERM, so that nginx ends its workers too.
        Process.Start("kill", nginx.Id + " " + fastcgi.Id).WaitForExit();
    }
}

public class WebHostTests : IClassFixture<WebHost>
{
    readonly WebHost host;

    public WebHostTests(WebHost host)
    {
        this.host = host;
    }

    [Fact]
    public void SvcFilesAnswerThroughTheirFactories()
    {
        Assert.Contains("<title>Service Service1", host.Get("/Service1.svc"));
        Assert.Contains("<title>Service Service2", host.Get("/Service2.svc"));
    }

    [Fact]
    public void ModuleOpensService1AfterARequest()
    {
        // nginx answers 502 until fastcgi-mono-server4 listens; the request must reach the app.
        HostTests.Retry(() => host.Http.GetAsync("http://127.0.0.1:8080/module/").Result.StatusCode != HttpStatusCode.BadGateway
            ? 0 : throw new HttpRequestException());
        // The POST is retried because the endpoint on port 5002 is expected to appear only after
        // the module has handled a request.
        var response = HostTests.Retry(() => host.Http.PostAsync("http://localhost:5002/GetData",
            new StringContent("5", Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result);
        Assert.Contains("You entered: 5", response);
    }
}
