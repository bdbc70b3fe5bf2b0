// Stands in for the phone head's start: platform, App, start, then prints pages shown (alerts: FormsHost).
using System;
using System.Threading;
using FormsHost;

Host.Init();
Host.PageShown += page => Console.WriteLine($"PAGE: {page.GetType().Name} \"{page.Title}\"");
if (Environment.GetEnvironmentVariable("EXAMPLE_OFFLINE") == "1") Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.None;
Host.Start(() => new simaknext.App());

// Runs until Enter/EOF (interactive), Ctrl+C, or EXAMPLE_SECONDS if set.
using var done = new ManualResetEventSlim();
Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
if (!Console.IsInputRedirected)
    new Thread(() => { Console.ReadLine(); done.Set(); }) { IsBackground = true }.Start();
int.TryParse(Environment.GetEnvironmentVariable("EXAMPLE_SECONDS"), out var seconds);
done.Wait(seconds > 0 ? seconds * 1000 : Timeout.Infinite);
Host.Sleep();
