/*
 * Checks that the named pipe listener passes each message sent to PipeResultCallBackEvent
 * subscribers with code 1, and that it keeps receiving after a subscriber throws.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Utils;
using Xunit;

namespace Utils.Tests
{
    public class NamedPipeHelperTests
    {
        [Fact]
        public async Task ReceivesEachMessageSent()
        {
            // Messages arrive on the listener's thread; the blocking collection lets the test wait
            // up to ten seconds for each one.
            var received = new BlockingCollection<string>();
            NamedPipeHelper.ResultCallBackPoint handler = (code, msg) =>
            {
                received.Add(code + ":" + msg.TrimEnd());
                // 调用方处理一条消息时出错, 之后的消息仍要收到
                if (code == 1 && msg.StartsWith("second")) throw new InvalidOperationException("second");
            };
            NamedPipeHelper.PipeResultCallBackEvent += handler;
            try
            {
                NamedPipeHelper.ReceiveAsync();
                foreach (var text in new[] { "first", "second", "third" })
                {
                    Assert.True(await NamedPipeHelper.SendAsync(text));
                    Assert.True(received.TryTake(out var got, 10000));
                    Assert.Equal("1:" + text, got);
                    if (text == "second")
                    {
                        // The subscriber's exception comes back through the same event with code 0
                        // and the exception text, and "third" still arrives afterwards.
                        Assert.True(received.TryTake(out var failure, 10000));
                        Assert.StartsWith("0:System.InvalidOperationException: second", failure);
                    }
                }
            }
            finally
            {
                // The event is static, so the handler is removed to keep it out of later tests.
                NamedPipeHelper.PipeResultCallBackEvent -= handler;
            }
        }
    }
}
