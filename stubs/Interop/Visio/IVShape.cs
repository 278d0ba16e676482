// Stand-in declaration of the Visio type library's IVShape interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    using System;

    public interface IVShape
    {
        Application Application { get; }

        IndexedProperty<string, short, short> CellExists { get; }

        IndexedProperty<string, short, short> CellExistsU { get; }

        IndexedProperty<short, short, short, Cell> CellsSRC { get; }

        IndexedProperty<string, Cell> CellsU { get; }

        Connects Connects { get; }

        Page ContainingPage { get; }

        Cell this[string localeSpecificCellName] { get; }

        Document Document { get; }

        Connects FromConnects { get; }

        Hyperlinks Hyperlinks { get; }

        int ID { get; }

        Master Master { get; }

        string Name { get; set; }

        string NameID { get; }

        string NameU { get; set; }

        int OneD { get; }

        object Parent { get; }

        Shapes Shapes { get; }

        string Text { get; set; }

        short AddNamedRow(short Section, string RowName, short RowTag);

        short AddRow(short Section, short Row, short RowTag);

        short AddSection(short Section);

        void Delete();

        void DeleteRow(short Section, short Row);

        Shape Drop(object ObjectToDrop, double xPos, double yPos);

        short get_CellExists(string localeSpecificCellName, short fExistsLocally);

        short get_CellExistsU(string localeIndependentCellName, short fExistsLocally);

        Cell get_Cells(string localeSpecificCellName);

        Cell get_CellsSRC(short Section, short Row, short Column);

        short get_CellsSRCExists(short Section, short Row, short Column, short fExistsLocally);

        Cell get_CellsU(string localeIndependentCellName);

        short get_RowCount(short Section);

        Section get_Section(short Index);

        short get_SectionExists(short Section, short fExistsLocally);

        void GetFormulasU(ref Array SRCStream, out Array formulaArray);

        void GetResults(ref Array SRCStream, short Flags, ref Array UnitsNamesOrCodes, out Array resultArray);

        void Ungroup();
    }
}
