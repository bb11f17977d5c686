// Stand-in for the servers of the more-games catalog (BrilaTor) and the papercraft catalog: a static file server on
// 127.0.0.1 for the www folder, which mirrors the paths of Settings.brilaTorUrl and Settings.papercraftUrl.
// In a served .json file "{server}" reads as this server's address, so the entries name images here.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class CatalogServer
{
    static TcpListener listener;
    static string root;
    static string address;

    public static int Main(string[] args)
    {
        int port = 8080;
        if (args.Length == 2 && args[0] == "--port")
        {
            port = int.Parse(args[1]);
        }
        Start(port);
        Console.WriteLine("Serving " + root + " at " + address + " (Ctrl+C stops)");
        Console.WriteLine("Player: dotnet run --project player -- --catalog " + address);
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }

    // Port 0 takes a free port; answers the server's address.
    public static string Start(int port)
    {
        root = Path.Combine(AppContext.BaseDirectory, "www");
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        TcpListener current = listener;
        Task.Run(() => Accept(current));
        return address;
    }

    public static void Stop()
    {
        listener.Stop();
    }

    static async Task Accept(TcpListener current)
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = await current.AcceptTcpClientAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Task.Run(() => Serve(client));
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = (reader.ReadLine() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            string path = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(request.Length > 1 ? request[1].Split('?')[0] : "").TrimStart('/')));
            string status = "200 OK";
            string type = path.EndsWith(".json") ? "application/json" : path.EndsWith(".png") ? "image/png" : "application/octet-stream";
            byte[] body;
            if (request[0] == "GET" && path.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(path))
            {
                body = File.ReadAllBytes(path);
                if (type == "application/json")
                {
                    body = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(body).Replace("{server}", address));
                }
            }
            else
            {
                status = "404 Not Found";
                type = "text/plain";
                body = Encoding.ASCII.GetBytes("Not found");
            }
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }
    }
}
