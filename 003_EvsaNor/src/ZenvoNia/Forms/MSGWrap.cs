namespace ZenvoNia.Forms
{
    /// <summary>
    /// The parts of a window message (tagMSG) that a window's keystroke sink looks at.
    /// </summary>
    public class MSGWrap
    {
        public uint message;
        public uint wParam;
    }
}
