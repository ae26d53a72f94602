// Stand-in for the background service that receives the overlay's screen-time reports: it prints
// each message that arrives on the session's pipe until it is stopped.
using IXVEVO.Omen.Core.Common.PipeUtility;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Text.Json;

string pipeName = $"IXVEVO.Omen.Overlay.BG.GA{Process.GetCurrentProcess().SessionId}";
Console.WriteLine($"Listening on {pipeName}");
while (true)
{
    using var pipe = new NamedPipeServerStream(pipeName, PipeDirection.In);
    pipe.WaitForConnection();
    string? line = new StreamReader(pipe).ReadLine();
    if (string.IsNullOrEmpty(line))
    {
        continue;
    }
    PerseusRevMsg msg = JsonSerializer.Deserialize<PerseusRevMsg>(line)!;
    JsonElement report = (JsonElement)msg.SendParameter!;
    Console.WriteLine($"FuncType {msg.FuncType}: {report.GetProperty("Action")} {report.GetProperty("Label")}");
}
