// Stand-in for the game's remote settings server: a small console server on 127.0.0.1 that answers every GET
// with the JSON file it is given. The game's settings URL reaches it through http_proxy=http://127.0.0.1:PORT.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class SettingsServer
{
    public static void Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: SettingsServer SETTINGS.json [PORT]");
            Environment.Exit(2);
        }
        int port = args.Length > 1 ? int.Parse(args[1]) : 8089;
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("Serving " + args[0] + " on 127.0.0.1:" + port);
        while (true)
        {
            using TcpClient client = listener.AcceptTcpClient();
            using NetworkStream stream = client.GetStream();
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string request = reader.ReadLine() ?? "";
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            bool get = request.StartsWith("GET ");
            byte[] body = get ? File.ReadAllBytes(args[0]) : Encoding.ASCII.GetBytes("only GET is served");
            string head = (get ? "HTTP/1.1 200 OK" : "HTTP/1.1 405 Method Not Allowed") + "\r\nContent-Type: application/json\r\nContent-Length: "
                + body.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(body);
            Console.WriteLine(request);
        }
    }
}
