/*
 * Declares a COM-visible lookup of the shapes related to one cached shape on a named page, with
 * Relation choosing parent, child or on-the-line matches.
 */
namespace EvsaNor.BpmnImportExport.Container
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    using EvsaNor.BpmnImportExport.BpmnImportExport;
    using EvsaNor.Models;

    [ComVisible(true)]
    public interface IContainerService
    {
        List<VisioShapeExportWrapper> GetRelatedShapes(ShapeCached visioShape, string pageName, Relation relation);
    }

    [ComVisible(true)]
    public enum Relation
    {
        Parent = 0,

        Child = 1,

        OnTheLine = 2
    }
}
