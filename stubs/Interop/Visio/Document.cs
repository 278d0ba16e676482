// Stand-in declaration of the Visio type library's Document interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface Document
    {
        Application Application { get; }

        Colors Colors { get; }

        Shape DocumentSheet { get; }

        string FullName { get; }

        int ID { get; }

        Masters Masters { get; }

        string Name { get; }

        Pages Pages { get; }

        short ReadOnly { get; }

        bool Saved { get; set; }

        void Close();

        void Save();

        short SaveAs(string FileName);

        void SaveAsEx(string FileName, short SaveFlags);
    }
}
