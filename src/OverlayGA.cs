namespace OMENOverlayLib.Models
{
    public static class OverlayGA
    {
        /// <summary>
        /// The function numbers that go out as PerseusRevMsg.FuncType.
        /// </summary>
        public enum FunctionOrderType
        {
            ShowGAInfo
        }
    }
}
