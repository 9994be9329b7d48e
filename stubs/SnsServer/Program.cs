// Stand-in for the Weibo and Tencent Weibo open platforms: runs SnsServer from the command line until killed.
using System;
using System.Threading;

internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length != 6)
        {
            Console.Error.WriteLine("usage: SnsServer PORT WEIBO_APPKEY WEIBO_APPSECRET TX_APPKEY TX_APPSECRET USERNAME");
            return 1;
        }
        var server = new SnsServer(int.Parse(args[0]), args[1], args[2], args[3], args[4], args[5]);
        server.Start();
        Console.WriteLine("Sns server listening: Weibo " + server.WeiboRoot + " Tencent " + server.TXRoot);
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
