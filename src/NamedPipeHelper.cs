/*
 * Sends a line of text to a local named pipe and runs a server on the same pipe name that passes
 * each client's whole message to PipeResultCallBackEvent. SendAsync connects as a client, writes
 * once and closes. The server started by ReceiveAsync accepts one client at a time, and after each
 * message CallBackReceiveData disconnects and waits for the next client. Subscribers get code 1
 * with the received text, or code 0 with an exception string; the server stream is one static
 * field shared by these methods.
 */
using NorviLio.a;
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;

namespace Utils
{
    public class NamedPipeHelper
    {
        /// <summary>
        /// The single server instance; after a receive failure it is disposed and replaced through
        /// ReceiveAsync.
        /// </summary>
        private static NamedPipeServerStream LetsNamedPipeServerStream;

        public delegate void ResultCallBackPoint(int code, string msg);
        public static event ResultCallBackPoint PipeResultCallBackEvent;

        /// <summary>
        /// Returns false if the 10-second connect or the write throws; disposing the client
        /// afterwards ends the stream, which lets the server's ReadToEnd return.
        /// </summary>
        public static async Task<bool> SendAsync(string sendData)
        {
            bool isSuccess = true;
            await Task.Run(() =>
            {
                try
                {
                    using (var LetsNamedPipeClientStream = new NamedPipeClientStream(".", //本机PC
                        ConstantData.CONSTANT_VALUE_PIPE_NAME, //管道名称
                        PipeDirection.InOut, PipeOptions.None))
                    {
                        LetsNamedPipeClientStream.Connect(10000);//10000 ms超时
                        using (var sw = new StreamWriter(LetsNamedPipeClientStream))
                        {
                            sw.WriteLine(sendData);
                            sw.Flush();
                            isSuccess = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(LogLevel.Info, LogAppService.serviceException("NamedPipeHelper SendAsync Failed"), ex);
                    isSuccess = false;
                }
                return;
            });

            return isSuccess;
        }

        /// <summary>
        /// async void, so callers cannot await it; failures are logged and reported as code 0.
        /// Because the server allows one instance, creating a second while the first is alive
        /// throws and is reported the same way.
        /// </summary>
        public static async void ReceiveAsync()
        {
            await Task.Run(() =>
            {
                try
                {
                    LetsNamedPipeServerStream = new NamedPipeServerStream(ConstantData.CONSTANT_VALUE_PIPE_NAME, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);

                    //启用异步操作，为服务器启用异步连接操作 同一时刻只能处理一个NamedPipeClient客户端
                    LetsNamedPipeServerStream.BeginWaitForConnection(CallBackReceiveData, LetsNamedPipeServerStream);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(LogLevel.Info, LogAppService.serviceException("NamedPipeHelper ReceiveAsync Failed"), ex);
                    CallBackMsg(0, ex.ToString());
                }
                return;
            });
        }

        private static void CallBackReceiveData(IAsyncResult result)
        {
            try
            {
                //等待连接
                NamedPipeServerStream iNamedPipeServerStream = (NamedPipeServerStream)result.AsyncState;
                iNamedPipeServerStream.EndWaitForConnection(result);
                StreamReader sr = new StreamReader(iNamedPipeServerStream);
                // ReadToEnd waits until the client closes its end, so the message is everything
                // the client wrote, such as SendAsync's line plus its newline.
                CallBackMsg(1, sr.ReadToEnd());

                // The reader is not disposed, since disposing it would close the pipe stream that
                // is reused here for the next connection.
                LetsNamedPipeServerStream.Disconnect();
                LetsNamedPipeServerStream.BeginWaitForConnection(CallBackReceiveData, LetsNamedPipeServerStream);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(LogLevel.Info, LogAppService.serviceException("NamedPipeHelper CallBackReceiveData Failed"), ex);
                // Disposing and restarting through ReceiveAsync gives a fresh server before
                // subscribers are told of the failure.
                LetsNamedPipeServerStream.Dispose();
                ReceiveAsync();
                CallBackMsg(0, ex.ToString());
            }
        }

        private static void CallBackMsg(int code, string msg)
        {
            // Does nothing when there are no subscribers; handlers run on whichever thread invokes
            // this, such as the pipe callback thread.
            PipeResultCallBackEvent?.Invoke(code, msg);
        }
    }
}
