using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// dotnet run --project example -- [--data DIR] [--screen WxH@DPI] [--config Key=Value]... SCENE [INPUT]...
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = "example-data";
        string screen = "1280x720@320";
        List<string> config = new List<string>();
        int i = 0;
        for (; i < args.Length - 1 && args[i].StartsWith("--"); i += 2)
        {
            switch (args[i])
            {
                case "--data": data = args[i + 1]; break;
                case "--screen": screen = args[i + 1]; break;
                case "--config": config.Add(args[i + 1]); break;
                default: i = args.Length; break;
            }
        }
        if (i >= args.Length)
        {
            Console.WriteLine("usage: example [--data DIR] [--screen WxH@DPI] [--config Key=Value]... SCENE [INPUT]...");
            return 1;
        }
        Host.Setup(data, screen, config);
        Host.Start(args[i]);
        Host.Play(args.Skip(i + 1).ToArray());
        return 0;
    }
}
