/*
 * Starts the site with ./start on a port the OS reports free, waits until it answers, and lets
 * tests post forms to it and read its JSON replies as Row and Answer objects. Each test class gets
 * its own Site as a class fixture, and Dispose stops the started process. With parallelization
 * off, test classes and their sites run one after another.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelerikSpike.Tests
{
    // Runs ./start as a user would, on a free port, for the tests of one class.
    public class Site : IDisposable
    {
        readonly Process _start;

        public readonly HttpClient Client = new HttpClient();

        public Site()
        {
            // Binding to port 0 makes the OS choose a free port, and the listener is stopped at
            // once so the site can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            Client.BaseAddress = new Uri("http://127.0.0.1:" + port + "/");

            var info = new ProcessStartInfo("bash", "../../../../start") { UseShellExecute = false };
            info.EnvironmentVariables["PORT"] = port.ToString();
            _start = Process.Start(info);
            // Polls every 500 ms while the script runs: a refused connection shows up as an
            // AggregateException from Result, and a 502 also counts as not ready, so both keep
            // waiting.
            while (!_start.HasExited)
            {
                try
                {
                    if (Client.GetAsync("").Result.StatusCode != HttpStatusCode.BadGateway)
                    {
                        return;
                    }
                }
                catch (AggregateException)
                {
                }

                Thread.Sleep(500);
            }

            // Reached only when the script exits before the site answered.
            throw new Exception("./start stopped");
        }

        public T Post<T>(string path, string form = "")
        {
            // The form must already be URL-encoded, and any status other than 200 fails the test
            // before parsing.
            var response = Client.PostAsync(path, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return new JavaScriptSerializer().Deserialize<T>(response.Content.ReadAsStringAsync().Result);
        }

        public void Dispose()
        {
            // kill sends its default TERM signal to the script's process, and the fixture then
            // waits for that process to end.
            Process.Start("kill", _start.Id.ToString()).WaitForExit();
            _start.WaitForExit();
        }
    }

    public class Row
    {
        public Guid Id;
        public string Name;
        public decimal Price;
        public int Quantity;
        public DateTime? AvailableFrom;
        public DateTime? AvailableTo;
        public Guid CategoryId;
        public Row Category;
    }

    public class Answer
    {
        public List<Row> Data;
        public int Total;
    }
}
