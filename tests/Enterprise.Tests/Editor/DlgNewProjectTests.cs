/*
 * Checks what DlgNewProject offers for a Visual Basic class library. Without a name it suggests
 * the first ClassLibrary number whose folder is free at the location, and it keeps a name that is
 * given.
 */
using System.IO;
using Veldevik.Editor.Common;
using Xunit;

namespace Enterprise.Tests.Editor
{
    public class DlgNewProjectTests
    {
        [Fact]
        public void SuggestsTheFirstFreeNameAndReturnsTheProject()
        {
            // A fresh random folder under the temp path, so the only existing projects there are
            // the two created next.
            string location = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(location, "ClassLibrary1"));
            Directory.CreateDirectory(Path.Combine(location, "ClassLibrary2"));
            try
            {
                // A null project name leaves the choice to the dialog. With ClassLibrary1 and
                // ClassLibrary2 taken, the expected suggestion is ClassLibrary3.
                var data = new ProjectCreationData("Visual Basic", "ClassLibrary", null, location, null, null);
                using (var dialog = new DlgNewProject(data, ProjectTypes.SupportedLanguages, ProjectTypes.SupportedProjectTypes))
                {
                    dialog.Show();
                    ProjectCreationData project = dialog.ProjectData;
                    Assert.Equal("Visual Basic", project.Language);
                    Assert.Equal("ClassLibrary", project.ProjectType);
                    Assert.Equal("ClassLibrary3", project.ProjectName);
                    Assert.Equal(location, project.ProjectLocation);
                    // The template path keeps its {0} placeholder instead of the location; the
                    // test pins that text as it is.
                    Assert.Equal("{0}\\ClassLibrary1", project.TemplatePath);
                }

                // The same data with a name set must come back unchanged, with no numbering
                // applied.
                data.ProjectName = "Inventory";
                using (var dialog = new DlgNewProject(data, ProjectTypes.SupportedLanguages, ProjectTypes.SupportedProjectTypes))
                {
                    dialog.Show();
                    Assert.Equal("Inventory", dialog.ProjectData.ProjectName);
                }
            }
            finally
            {
                // The recursive delete removes both project folders with the location, even when
                // an assertion has failed.
                Directory.Delete(location, true);
            }
        }
    }
}
