/*
 * Five exception types add no data or message, so handlers tell these failures apart only by type.
 */
using System;

namespace EvsaNor.Models
{
    /// <summary>
    /// Without an access modifier each class is internal, visible only inside this assembly.
    /// </summary>
    class PageDoesNotHaveBoundsException: Exception
    {
        public PageDoesNotHaveBoundsException():base() { }
    }

    class UpgradedDocsSupportsOnly : Exception
    {
        public UpgradedDocsSupportsOnly() : base() { }
    }

    class IsNotBpmnShape : Exception
    {
       public IsNotBpmnShape() : base() { }
    }

    class NoAcceleratorAvailable : Exception
    {
        public NoAcceleratorAvailable() : base() { }
    }

    class ShapeDoesNotExist : Exception
    {
        public ShapeDoesNotExist() : base() { }
    }
}
