// Stand-in for the outside pipe library's client: one message a connection, as one line of JSON.
using System;
using System.IO;
using System.IO.Pipes;
using System.Text.Json;
using System.Threading.Tasks;

namespace IXVEVO.Omen.Core.Common.PipeUtility
{
    public class PipeClientV3 : PipeClient
    {
        private readonly string _pipeName;

        public PipeClientV3(string pipeName)
        {
            _pipeName = pipeName;
        }

        public override bool IsServerExist()
        {
            using var pipe = new NamedPipeClientStream(".", _pipeName, PipeDirection.Out);
            try
            {
                pipe.Connect(0);
                return true;
            }
            catch (Exception e) when (e is TimeoutException || e is IOException)
            {
                return false;
            }
        }

        public override async Task SendMsgAsync(PerseusRevMsg msg, int timeout)
        {
            using var pipe = new NamedPipeClientStream(".", _pipeName, PipeDirection.Out, PipeOptions.Asynchronous);
            await pipe.ConnectAsync(timeout).ConfigureAwait(false);
            using var writer = new StreamWriter(pipe);
            await writer.WriteLineAsync(JsonSerializer.Serialize(msg)).ConfigureAwait(false);
        }
    }
}
