/*
 * Walks a caller through the Utils helpers in order. It turns on file logging and loads, then
 * writes, an INI setting. It builds a login API request and prints it with the credentials masked,
 * then sends that request over a named pipe to its own listener and waits for it to come back.
 * Finally it runs a shell command, lists the ARP entries, looks up one MAC and prints the log
 * text.
 */
#:project ../src/Utils.csproj
// 一个调用方的最小示例: stubs/env dotnet run example/Example.cs [command]
using System;
using System.IO;
using System.Threading.Tasks;
using NorviLio.a;
using Utils;

// Moves the working directory to the program's folder, so relative paths resolve there rather than
// where the program was launched.
Directory.SetCurrentDirectory(AppContext.BaseDirectory);
LogHelper.ResetLogger();
LogHelper.IsSupportLog4netLogger = true;
LogHelper.WriteLog(LogLevel.Info, "example started");

IniConfigManager.Instance.Load();
IniConfigManager.Instance.SetValue("client", "language", "zh-CN");
Console.WriteLine("ini " + IniConfigManager.Instance.LoadedFilePath + ": language=" + IniConfigManager.Instance.GetValue("client", "language"));

var request = JsonHelper.MakeCallAPIParam("POST", "auth", "/login", "{\"username\":\"bob\",\"password\":\"secret\"}");
Console.WriteLine("request (masked): " + JsonHelper.MarkSensitiveRequest(request));

// The pipe callback fires on another thread, so its first message is handed to the awaiting code
// through this task; TrySetResult keeps any later message from throwing.
var received = new TaskCompletionSource<string>();
NamedPipeHelper.PipeResultCallBackEvent += (code, msg) => received.TrySetResult(code + " " + msg.TrimEnd());
NamedPipeHelper.ReceiveAsync();
Console.WriteLine("pipe sent: " + await NamedPipeHelper.SendAsync(request) + ", received: " + await received.Task);

// Any command-line arguments, joined with spaces, replace the default echo command.
Console.Write("cmd:\n" + await CMDHelper.RunCmdAsync(args.Length > 0 ? string.Join(" ", args) : "echo hello from cmd"));

var entries = ARPHelper.GetIPInfo();
foreach (var entry in entries)
{
    Console.WriteLine("arp: MAC " + entry[0] + " IP " + entry[1]);
}
// Each entry is a MAC and IP pair; the guard keeps the lookup from indexing an empty list.
if (entries.Count > 0)
{
    Console.WriteLine("MAC of " + entries[0][1] + ": " + new ARPHelper().GetMACAddressByIP(entries[0][1]));
}

Console.WriteLine("log: " + LogHelper.ReadLogSync());
