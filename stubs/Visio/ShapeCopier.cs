// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// Makes a shape from a master's shape (its cells inherited, as an instance of the master) or from
// another shape (a copy, keeping which cells are its own), with the sub-shapes of a group.
namespace VisioStandIn
{
    internal static class ShapeCopier
    {
        /// <summary>
        /// A new shape of <paramref name="document"/> on <paramref name="page"/> (or, with no page,
        /// in <paramref name="ownerMaster"/>) under <paramref name="parent"/>; it is not yet added
        /// to the parent's shapes.
        /// </summary>
        public static VisioShape Copy(VisioShape template, VisioDocument document, VisioPage page, VisioMaster ownerMaster, object parent, VisioMaster master, bool keepLocal)
        {
            int id = page != null ? page.TakeShapeId(0) : ownerMaster.TakeShapeId(0);
            VisioShape shape = new VisioShape(document, page, ownerMaster, parent, id, template.Kind, master);
            shape.Sheet.CopyFrom(template.Sheet, keepLocal);
            shape.LoadText(template.Text);
            foreach (VisioShape member in template.SubShapes.Items)
            {
                VisioShape copy = Copy(member, document, page, ownerMaster, shape, null, keepLocal);
                string name = member.OwnName;
                string nameU = member.OwnNameU;
                if (page != null)
                {
                    name = name == null ? null : page.UniqueName(name, copy.ID);
                    nameU = nameU == null ? null : page.UniqueName(nameU, copy.ID);
                }
                copy.SetNames(name, nameU);
                shape.SubShapes.Add(copy);
            }
            return shape;
        }
    }
}
