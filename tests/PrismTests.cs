/*
 * Runs the player as its own dotnet process, with its telemetry sent to a local HTTP address on a
 * free loopback port, and checks what reaches that address and what the process logs. In the first
 * test a Receiver collects the posted events. In the second a bare listener answers every request
 * with 503. RunPlayer returns the whole log only once the process has exited, so each test checks
 * what it received after the run has ended.
 */
namespace Tests
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;

    using PrismReceiver;

    using Xunit;

    /// <summary>
    /// The start, run as its own process with its telemetry sent to this machine.
    /// </summary>
    public class PrismTests
    {
        [Fact]
        public void TheStartPostsTheSessionOpenAndCloseEventsToTheReceiver()
        {
            // Each test picks its own free port, so a listener left by one test cannot take the
            // other's requests.
            string prefix = PrismTests.LocalPrefix();
            using (Receiver receiver = new Receiver(prefix))
            {
                // The receiver's events are read only after the player has exited and its log has
                // been read to the end.
                string output = PrismTests.RunPlayer(prefix);

                List<Dictionary<string, string>> events = receiver.Events;
                // The order is checked as well: the open event comes first, then the close.
                Assert.Equal(new[] { "1.21.01", "1.22.01" }, events.Select(item => item["eventID"]));
                Assert.Equal(new[] { "Game Session-Open", "Game Session-Close" }, events.Select(item => item["eventName"]));
                Assert.Matches("^[0-9a-f]{32}$", events[0]["sessionID"]);
                // Both events carry the same 32-digit lowercase hex session ID.
                Assert.Equal(events[0]["sessionID"], events[1]["sessionID"]);
                Assert.All(events, item => Assert.Equal("1", item["steamID"]));
                Assert.All(events, item => Assert.False(string.IsNullOrEmpty(item["gamecode"])));
                Assert.All(events, item => Assert.Matches(@"^\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d\.\d{3}$", item["eventTimestampClient"]));
                Assert.Contains("[Prism] postData complete", output);
            }
        }

        [Fact]
        public void AnErrorStatusIsLoggedAndTheRunGoesOn()
        {
            string prefix = PrismTests.LocalPrefix();
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                // A background thread cannot keep the test process alive. When the using block
                // disposes the listener, GetContext throws HttpListenerException, which is
                // swallowed, and IsListening then turns false and ends the loop.
                new Thread(() =>
                {
                    while (listener.IsListening)
                    {
                        try
                        {
                            HttpListenerContext context = listener.GetContext();
                            context.Response.StatusCode = 503;
                            context.Response.Close();
                        }
                        catch (HttpListenerException)
                        {
                        }
                    }
                })
                { IsBackground = true }.Start();

                string output = PrismTests.RunPlayer(prefix);

                // The failed post is logged without a completion line, and the single turn asked
                // for by --turns=1 is still played.
                Assert.Contains("[Prism] postData failed with error: 503", output);
                Assert.DoesNotContain("postData complete", output);
                Assert.Contains("[Runtime] The game played its 1 turns.", output);
            }
        }

        private static string LocalPrefix()
        {
            // Port 0 lets the system pick a free port, which is read back and then released for
            // the test's own listener.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return string.Format("http://127.0.0.1:{0}/", port);
        }

        /// <summary>
        /// Runs the start for one turn, with its telemetry sent to the given address, and returns
        /// its log.
        /// </summary>
        private static string RunPlayer(string telemetry)
        {
            // DOTNET_HOST_PATH is used when it is set; otherwise "dotnet" is looked up on the
            // path.
            ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            foreach (string argument in new[] { Path.Combine(AppContext.BaseDirectory, "UnityPlayer.dll"), "600", "--turns=1", "--telemetry=" + telemetry })
            {
                start.ArgumentList.Add(argument);
            }

            using (Process process = Process.Start(start))
            {
                // The output is read to the end before waiting, so the child cannot block on a
                // full output pipe while the test waits for it to exit. A run longer than 60
                // seconds fails the test.
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                return output;
            }
        }
    }
}
