/*
 * Tests the console menu end to end: each test runs in a fresh temporary folder set as the current
 * directory, feeds a scripted list of answers to Main, and checks the printed text and the files
 * left behind. Serve provides loopback endpoints that answer every request with 200, and
 * RefusingPort provides ports where nothing listens. The current directory is process-wide, so the
 * relative file names used in each test resolve inside WorkFolder.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace ProxyChecker.Tests
{
    /// <summary>
    /// Drives the console program's Main with the menu on standard input, in a temporary working
    /// folder, and reads what it prints. Proxies and the list server listen on 127.0.0.1.
    /// </summary>
    public class ConsoleProgramTests : IDisposable
    {
        /// <summary>
        /// Field initializers run for each new instance, and xUnit creates one instance per test,
        /// so every test gets its own empty folder.
        /// </summary>
        private readonly string WorkFolder = Directory.CreateTempSubdirectory("proxychecker").FullName;
        private readonly string OldFolder = Directory.GetCurrentDirectory();

        public ConsoleProgramTests()
        {
            Directory.SetCurrentDirectory(WorkFolder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(OldFolder);
            // The recursive delete also removes the files the program wrote.
            Directory.Delete(WorkFolder, true);
        }

        private static string RunMenu(params string[] Lines)
        {
            // Main is found as a non-public static method, and its result is cast to Task, so it
            // must return one.
            MethodInfo Main = Assembly.Load("ProxyCheckerConsole").GetType("Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            TextReader OldIn = Console.In;
            TextWriter OldOut = Console.Out;
            StringWriter Output = new StringWriter();
            // Each string is one answer line; the trailing "\n" completes the last answer, which
            // is always "3" so that the menu ends.
            Console.SetIn(new StringReader(string.Join("\n", Lines) + "\n"));
            Console.SetOut(Output);
            try
            {
                Task Run = (Task)Main.Invoke(null, new object[] { new string[0] });
                // The 60-second limit fails the test, instead of hanging it, if the menu keeps
                // waiting for input.
                Assert.True(Run.Wait(TimeSpan.FromSeconds(60)), "the menu did not end");
            }
            finally
            {
                // Restored even when the test fails, so later tests and the runner write to the
                // real console.
                Console.SetIn(OldIn);
                Console.SetOut(OldOut);
            }
            return Output.ToString();
        }

        /// <summary>
        /// Answers every request on 127.0.0.1 with 200 and the given body, as a proxy or a list
        /// server would.
        /// </summary>
        private static int Serve(string Body)
        {
            // Port 0 lets the system choose a free port, which is read back below.
            TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
            Listener.Start();
            // The accept loop is never awaited or stopped, and it serves one connection at a time.
            Task.Run(async () =>
            {
                while (true)
                {
                    using (TcpClient Client = await Listener.AcceptTcpClientAsync())
                    using (NetworkStream Stream = Client.GetStream())
                    {
                        StreamReader Reader = new StreamReader(Stream, Encoding.ASCII);
                        // Reads request lines up to the blank line that ends the headers, or to
                        // the end of the stream, and ignores any body.
                        while (!string.IsNullOrEmpty(await Reader.ReadLineAsync())) { }
                        // Content-Length counts UTF-8 bytes to match what is sent; an empty body
                        // gives "Content-Length: 0". The socket closes after each reply.
                        byte[] Response = Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + Encoding.UTF8.GetByteCount(Body) + "\r\nConnection: close\r\n\r\n" + Body);
                        await Stream.WriteAsync(Response);
                    }
                }
            });
            return ((IPEndPoint)Listener.LocalEndpoint).Port;
        }

        private static int RefusingPort()
        {
            TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
            Listener.Start();
            int Port = ((IPEndPoint)Listener.LocalEndpoint).Port;
            // Stopping frees the port, so connecting to it should be refused unless something else
            // takes it first.
            Listener.Stop();
            return Port;
        }

        [Fact]
        public void UnknownChoiceShowsTheMenuAgainAndThreeEnds()
        {
            // "9" is not a menu option, so the menu is shown again, and "3" then ends the program.
            string Output = RunMenu("9", "3");

            // CRLF is normalised so the check works with either line ending.
            Assert.Contains("Geçersiz seçenek. Lütfen tekrar deneyin.\nMenü:", Output.Replace("\r\n", "\n"));
            Assert.EndsWith("Program sonlandırılıyor...", Output.TrimEnd());
        }

        [Fact]
        public void CheckingAListSortsEachLineAndSavesTheWorkingProxies()
        {
            int Working = Serve("");
            int Refused = RefusingPort();
            // One line should be valid, one refused, and one rejected for its ftp scheme.
            File.WriteAllLines("list.txt", new[] { "127.0.0.1:" + Working, "http://127.0.0.1:" + Refused, "ftp://127.0.0.1:21" });
            // A leftover https_proxies.txt must be gone after the run, as checked at the end of
            // this test.
            File.WriteAllText("https_proxies.txt", "left from an earlier run");

            string Output = RunMenu("1", "list.txt", "3");

            Assert.Contains("[GEÇERLİ] 127.0.0.1:" + Working, Output);
            Assert.Contains("[GEÇERSİZ] http://127.0.0.1:" + Refused, Output);
            Assert.Contains("[HATALI FORMAT] ftp://127.0.0.1:21", Output);
            // Only the working proxy is saved, in the file for its scheme.
            Assert.Equal(new[] { "127.0.0.1:" + Working }, File.ReadAllLines("http_proxies.txt"));
            Assert.False(File.Exists("https_proxies.txt"));
        }

        [Fact]
        public void CheckingAMissingOrEmptyFilePrintsItsError()
        {
            File.WriteAllText("empty.txt", "");

            // Option 1 is chosen twice: first with a missing file, then with an empty one.
            string Output = RunMenu("1", "missing.txt", "1", "empty.txt", "3");

            Assert.Contains("Hata: Dosya bulunamadı.", Output);
            Assert.Contains("Hata: Dosya boş görünüyor.", Output);
        }

        [Fact]
        public void DownloadingSavesTheListAndReportsAnInvalidUrl()
        {
            int Server = Serve("127.0.0.1:8080\n127.0.0.1:3128\n");

            // The second download is given a string that is not a URL, to reach the error message.
            string Output = RunMenu("2", "http://127.0.0.1:" + Server + "/list", "2", "not a url", "3");

            Assert.Contains("'downloaded_proxies.txt' dosyasına kaydedildi.", Output);
            // The saved file must match the served body byte for byte, including the final
            // newline.
            Assert.Equal("127.0.0.1:8080\n127.0.0.1:3128\n", File.ReadAllText("downloaded_proxies.txt"));
            Assert.Contains("Hata: Proxy'ler indirilemedi.", Output);
        }
    }
}
