// Stand-in for the outside pipe library's client base type.
using System.Threading.Tasks;

namespace IXVEVO.Omen.Core.Common.PipeUtility
{
    public abstract class PipeClient
    {
        /// <summary>
        /// Whether a server is listening on the pipe now. Sends nothing.
        /// </summary>
        public abstract bool IsServerExist();

        /// <summary>
        /// Sends one message. The timeout is in milliseconds; -1 waits as long as it takes.
        /// </summary>
        public abstract Task SendMsgAsync(PerseusRevMsg msg, int timeout);
    }
}
