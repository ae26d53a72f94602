// Stand-in for the outside pipe library's message type: a function number and its parameter.
namespace IXVEVO.Omen.Core.Common.PipeUtility
{
    public class PerseusRevMsg
    {
        public int FuncType { get; set; }
        public object? SendParameter { get; set; }
    }
}
