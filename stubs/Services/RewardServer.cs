// Stand-in for the reward server behind VelrovoDoor (GameReward.aspx?idx=<user>&gameid=<id>): an HTTP
// listener on 127.0.0.1 that answers the stars granted to that user, then 0 once they are paid out.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;

public class RewardServer
{
    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, int> granted = new Dictionary<string, int>();
    public readonly int port;

    public RewardServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        listener.BeginGetContext(Answer, null);
    }

    public string address
    {
        get { return "127.0.0.1:" + port; }
    }

    public void Grant(string user, int stars)
    {
        lock (granted)
        {
            granted[user] = (granted.TryGetValue(user, out int had) ? had : 0) + stars;
        }
    }

    void Answer(IAsyncResult result)
    {
        HttpListenerContext context;
        try
        {
            context = listener.EndGetContext(result);
            listener.BeginGetContext(Answer, null);
        }
        catch (Exception)
        {
            return;
        }
        int stars = 0;
        string user = context.Request.QueryString["idx"] ?? "";
        if (context.Request.Url.AbsolutePath.EndsWith("/GameReward.aspx"))
        {
            lock (granted)
            {
                granted.TryGetValue(user, out stars);
                granted.Remove(user);
            }
        }
        else
        {
            context.Response.StatusCode = 404;
        }
        byte[] body = Encoding.UTF8.GetBytes(stars.ToString());
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    public void Stop()
    {
        listener.Close();
    }
}
