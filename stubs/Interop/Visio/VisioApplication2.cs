// Stand-in declaration of VisioApplication2, the application type that the event delegates of Visio2013.cs hand to their handlers (the Visio PIA is not on NuGet): it derives from Application, which holds all the members, so that handlers taking Application bind to those delegates and the host's one application object is both.
namespace Microsoft.Office.Interop.Visio
{
    public interface VisioApplication2 : Application
    {
    }
}
