/*
 * Converts shape bounds in the imported JSON page from parent-relative to absolute coordinates by
 * walking the shape tree recursively.
 */
namespace EvsaNor.BpmnImportExport.Import
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;


        internal partial class BpmnJsonImportPage
        {
            
            private void TotalXy(dynamic shape, dynamic parentShape)
            {
                // Called with two nulls, this starts the walk at JsonPage, whose own bounds stay
                // unchanged because it has no parent.
                if (shape == null && parentShape == null)
                {
                    TotalXy(JsonPage, null);
                }
                if (shape != null)
                {
                    // The parent was already shifted before its children are visited, so offsets
                    // add up down the tree: parent offsets of 10 and 5 move a grandchild by 15.
                    if (parentShape != null && parentShape.bounds.upperLeft.x != null && parentShape.bounds.upperLeft.y != null)
                    {
                        shape.bounds.lowerRight.x += parentShape.bounds.upperLeft.x;
                        shape.bounds.lowerRight.y += parentShape.bounds.upperLeft.y;
                        shape.bounds.upperLeft.x += parentShape.bounds.upperLeft.x;
                        shape.bounds.upperLeft.y += parentShape.bounds.upperLeft.y;
                    }
                    if (shape.childShapes != null)
                    {
                        foreach (dynamic childShape in shape.childShapes)
                        {
                            TotalXy(childShape, shape);
                        }
                    }
                }
            }

        }
    }
