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
            var received = new BlockingCollection<string>();
            NamedPipeHelper.ResultCallBackPoint handler = (code, msg) => received.Add(code + ":" + msg.TrimEnd());
            NamedPipeHelper.PipeResultCallBackEvent += handler;
            try
            {
                NamedPipeHelper.ReceiveAsync();
                foreach (var text in new[] { "first", "second" })
                {
                    Assert.True(await NamedPipeHelper.SendAsync(text));
                    Assert.True(received.TryTake(out var got, 10000));
                    Assert.Equal("1:" + text, got);
                }
            }
            finally
            {
                NamedPipeHelper.PipeResultCallBackEvent -= handler;
            }
        }
    }
}
