/*
 * Runs a shell command through cmd.exe /C on a thread-pool thread and returns its standard output
 * and standard error as one text block. Each line is prefixed ">>>>" or "!>>>>" and ended with
 * CRLF. On failure it logs and returns an empty string.
 */
using NorviLio.a;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Utils
{
    public class CMDHelper
    {
        public static async Task<string> RunCmdAsync(string command)
        {
            var res = "";
            await Task.Run(() =>
            {
                try
                {
                    var buffer = new StringCollection();
                    using var p = new Process()//建立新的进程例项 不和系统的cmd使用的进程冲突，引入命名空间using System.Diagnostics;此时不需要属性属性Information中的属性UseShellExecute=false不需要
                    {
                        StartInfo =
                        {
                            UseShellExecute = false,//关闭Shell的使用 不启动系统的cmd
                            RedirectStandardOutput = true,//重定向标准输出 
                            RedirectStandardError = true,//重定向错误
                            CreateNoWindow = true,//不显示窗口
                            FileName = "cmd.exe",//cmd文件
                            Arguments = "/C "+command //cmd 参数
                        }
                    };
                    p.Start();//启动cmd

                    // Handlers are attached before the Begin*ReadLine calls, which is when events
                    // start. Both run on other threads and share buffer, hence the lock. At the
                    // end of each stream the event fires with null Data, so a bare ">>>>" and a
                    // bare "!>>>>" entry each appear, placed by arrival order.
                    p.OutputDataReceived += (s, e) => { lock (buffer) { buffer.Add(">>>>" + e.Data); } };
                    p.ErrorDataReceived += (s, e) => { lock (buffer) { buffer.Add("!>>>>" + e.Data); } };
                    p.BeginErrorReadLine();
                    p.BeginOutputReadLine();

                    // The parameterless WaitForExit also waits for both redirected streams to
                    // finish, so buffer is complete when it is read below.
                    p.WaitForExit();
                    if (p.HasExited)
                    {
                        foreach (var item in buffer)
                        {
                            res += item + "\r\n";
                        }
                    }

                }
                catch (System.Exception ex)
                {
                    LogHelper.WriteLog(LogLevel.Error, "RunCmdAsync Error, Command:"+command);
                    LogHelper.WriteLog(LogLevel.Error, LogAppService.serviceException(nameof(RunCmdAsync)), ex);
                }

            });
            return res;
        }
    }
}
