// Stand-in declaration of the Visio type library's Cell interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface Cell
    {
        short Column { get; }

        string Formula { get; set; }

        string FormulaForceU { get; set; }

        string FormulaU { get; set; }

        string LocalName { get; }

        string Name { get; }

        WriteOnlyIndexedProperty<object, double> ResultForce { get; }

        IndexedProperty<object, string> ResultStr { get; }

        short Row { get; }

        string RowName { get; set; }

        string RowNameU { get; set; }

        short Section { get; }

        double this[object UnitsNameOrCode] { get; }

        double get_Result(object UnitsNameOrCode);

        int get_ResultInt(object UnitsNameOrCode, short fRound);

        double ResultIU { get; }

        string get_ResultStr(object UnitsNameOrCode);

        void set_ResultForce(object UnitsNameOrCode, double value);

        void Trigger();
    }
}
