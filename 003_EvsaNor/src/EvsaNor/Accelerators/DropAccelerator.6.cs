namespace EvsaNor.Accelerators
{
    internal partial class DropAccelerator
    {
    }
}
