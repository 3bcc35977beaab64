using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.IO;

class Program
{
  static async Task Main(string[] args)
  {
    Console.WriteLine("      █████████████████████████████████████████");
    Console.WriteLine("      █             JOKER                   █");
    Console.WriteLine("      █          PROXY CHECKER              █");
    Console.WriteLine("      █            CODE BY                 █");
    Console.WriteLine("      █           JANE DOE                  █");
    Console.WriteLine("      █████████████████████████████████████████");
    Console.WriteLine("");
    Console.WriteLine("Telegram: @example_handle");
    Console.WriteLine("YouTube: https://www.youtube.com/@example_channel");
    Console.WriteLine("");

    while (true)
    {
      Console.WriteLine("Menü:");
      Console.WriteLine("1. Proxyleri Kontrol Et");
      Console.WriteLine("2. API'den Proxy Çek");
      Console.WriteLine("3. Çıkış");
      Console.Write("Seçiminiz: ");

      // The input is matched exactly against "1", "2" and "3", so input with spaces, such as " 1",
      // falls to the default branch and the menu is shown again.
      string secenek = Console.ReadLine();

      switch (secenek)
      {
        case "1":
          await CheckProxies();
          break;
        case "2":
          await FetchProxies();
          break;
        case "3":
          Console.WriteLine("Program sonlandırılıyor...");
          return;
        default:
          Console.WriteLine("Geçersiz seçenek. Lütfen tekrar deneyin.");
          break;
      }
    }
  }

  static async Task CheckProxies()
  {
    Console.Write("Proxy listesi dosya yolunu girin: ");
    string filePath = Console.ReadLine();

    if (!File.Exists(filePath))
    {
      Console.WriteLine("Hata: Dosya bulunamadı.");
      return;
    }

    var fileInfo = new FileInfo(filePath);
    // The limit is 30 × 1024 × 1024 = 31,457,280 bytes, checked before the whole file is read into
    // memory.
    if (fileInfo.Length > 30 * 1024 * 1024)
    {
      Console.WriteLine("Hata: Dosya boyutu 30 MB'ı aşıyor.");
      return;
    }

    var proxies = new List<string>(File.ReadAllLines(filePath));
    if (proxies.Count == 0)
    {
      Console.WriteLine("Hata: Dosya boş görünüyor.");
      return;
    }

    Console.WriteLine($"{proxies.Count} adet proxy kontrol ediliyor...");

    var httpProxies = new List<string>();
    var httpsProxies = new List<string>();
    var socks4Proxies = new List<string>();
    var socks5Proxies = new List<string>();

    foreach (var proxy in proxies)
    {
      string cleanedProxy = proxy.Trim();
      if (!cleanedProxy.Contains("://"))
      {
        cleanedProxy = "http://" + cleanedProxy;
      }

      string proxyType = GetProxyType(cleanedProxy);
      if (proxyType == null)
      {
        Console.WriteLine($"[HATALI FORMAT] {proxy}");
        continue;
      }

      // Proxies are awaited one at a time, so a list of n unreachable entries can take about n × 5
      // seconds.
      if (await CheckProxy(cleanedProxy))
      {
        Console.WriteLine($"[GEÇERLİ] {proxy}");
        switch (proxyType)
        {
          case "HTTP":
            httpProxies.Add(cleanedProxy.Split(new[] { "://" }, StringSplitOptions.None)[1]);
            break;
          case "HTTPS":
            httpsProxies.Add(cleanedProxy.Split(new[] { "://" }, StringSplitOptions.None)[1]);
            break;
          case "SOCKS4":
            socks4Proxies.Add(cleanedProxy.Split(new[] { "://" }, StringSplitOptions.None)[1]);
            break;
          case "SOCKS5":
            socks5Proxies.Add(cleanedProxy.Split(new[] { "://" }, StringSplitOptions.None)[1]);
            break;
        }
      }
      else
      {
        Console.WriteLine($"[GEÇERSİZ] {proxy}");
      }
    }

    // Each run rewrites all four output files, so results from an earlier run are replaced or
    // removed.
    SaveProxies("http_proxies.txt", httpProxies);
    SaveProxies("https_proxies.txt", httpsProxies);
    SaveProxies("socks4_proxies.txt", socks4Proxies);
    SaveProxies("socks5_proxies.txt", socks5Proxies);

    Console.WriteLine($"\nHTTP Proxy'ler: {httpProxies.Count} kaydedildi.");
    Console.WriteLine($"HTTPS Proxy'ler: {httpsProxies.Count} kaydedildi.");
    Console.WriteLine($"SOCKS4 Proxy'ler: {socks4Proxies.Count} kaydedildi.");
    Console.WriteLine($"SOCKS5 Proxy'ler: {socks5Proxies.Count} kaydedildi.");
  }

  static async Task FetchProxies()
  {
    Console.Write("API URL'sini girin: ");
    string apiUrl = Console.ReadLine();

    try
    {
      using (HttpClient client = new HttpClient())
      {
        // The response body is saved as-is, replacing any earlier download, and any request or
        // write failure is caught below and shown as a message.
        string proxies = await client.GetStringAsync(apiUrl);
        string filePath = "downloaded_proxies.txt";
        File.WriteAllText(filePath, proxies);
        Console.WriteLine("Proxy'ler başarıyla indirildi ve '" + filePath + "' dosyasına kaydedildi.");
      }
    }
    catch (Exception ex)
    {
      Console.WriteLine("Hata: Proxy'ler indirilemedi. " + ex.Message);
    }
  }

  /// <summary>
  /// Counts a proxy as working only if a GET to a fixed site through it returns a 2xx status; any
  /// exception, including a malformed address or a timeout, gives false.
  /// </summary>
  static async Task<bool> CheckProxy(string proxy)
  {
    try
    {
      WebProxy proxyObj = new WebProxy(proxy);
      HttpClientHandler handler = new HttpClientHandler
      {
        Proxy = proxyObj,
        UseProxy = true
      };

      using (HttpClient httpClient = new HttpClient(handler))
      {
        // The client's timeout covers the whole request, so a stalled proxy is abandoned after
        // five seconds.
        httpClient.Timeout = TimeSpan.FromSeconds(5);
        HttpResponseMessage response = await httpClient.GetAsync("http://google.com.tr");
        return response.IsSuccessStatusCode;
      }
    }
    catch
    {
      return false;
    }
  }

  /// <summary>
  /// Returns null for unknown schemes, and the caller treats null as a format error.
  /// </summary>
  static string GetProxyType(string proxy)
  {
    if (proxy.StartsWith("http://")) return "HTTP";
    if (proxy.StartsWith("https://")) return "HTTPS";
    if (proxy.StartsWith("socks4://")) return "SOCKS4";
    if (proxy.StartsWith("socks5://")) return "SOCKS5";
    return null;
  }

  static void SaveProxies(string fileName, List<string> proxies)
  {
    if (proxies.Count > 0)
    {
      File.WriteAllLines(fileName, proxies);
    }
    else
    {
      // Dosya oluşturulmasını önler, ancak mevcut dosyayı silebilir.
      if (File.Exists(fileName)) File.Delete(fileName);
    }
  }
}
