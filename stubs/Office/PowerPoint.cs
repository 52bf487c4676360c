// Stand-in for the slide program's object model (Microsoft.Office.Interop.PowerPoint): an application with one
// open presentation. Its slides come with the diagram insertion (issue 8).
namespace Microsoft.Office.Interop.PowerPoint
{
    public class Application
    {
        public Presentation ActivePresentation { get; } = new Presentation();
    }

    public class Presentation
    {
        public string Name { get; set; } = "Presentation1";
    }
}
