/*
 * Writes a small C# project file, its user-settings file and the empty assembly its hint path
 * names into a fresh temp folder, then loads, displays, saves and creates projects from them.
 * xUnit builds a new instance per test, so each test gets its own folder from the constructor, and
 * Dispose deletes that folder afterwards. The first test loads the project into a solution and
 * checks the solution explorer's tree. The second saves changes and reads them back into a new
 * Project. The third copies the example's template from the repository and creates a project from
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Veldevik.Editor.Common;
using Veldevik.Editor.Roslyn;
using Xunit;

namespace Enterprise.Tests.Roslyn
{
    /// <summary>
    /// Project files: loading one into the solution explorer's tree, saving it and its user settings, and creating a
    /// project from the example's template.
    /// </summary>
    public class ProjectTests : IDisposable
    {
        /// <summary>
        /// The project mixes every item kind the tests read back: a plain and a hinted assembly
        /// reference, compile items with a designer file under Forms, a resource, a None item and a
        /// project reference.
        /// </summary>
        private const string ShopProject = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Project ToolsVersion=""15.0"" xmlns=""http://schemas.microsoft.com/developer/msbuild/2003"">
  <PropertyGroup>
    <ProjectGuid>{6B1D1E55-7A10-4C55-9B1E-0F3A5C2D4E61}</ProjectGuid>
    <RootNamespace>Shop</RootNamespace>
  </PropertyGroup>
  <ItemGroup>
    <Reference Include=""System"" />
    <Reference Include=""Pricing"">
      <HintPath>lib\Pricing.dll</HintPath>
    </Reference>
  </ItemGroup>
  <ItemGroup>
    <Compile Include=""Program.cs"" />
    <Compile Include=""Forms\MainForm.cs"" />
    <Compile Include=""Forms\MainForm.Designer.cs"" />
  </ItemGroup>
  <ItemGroup>
    <EmbeddedResource Include=""Forms\MainForm.resx"" />
    <None Include=""App.config"" />
  </ItemGroup>
  <ItemGroup>
    <ProjectReference Include=""..\Core\Core.csproj"">
      <Project>{0C0E5F1A-2B3C-4D5E-8F90-A1B2C3D4E5F6}</Project>
      <Name>Core</Name>
    </ProjectReference>
  </ItemGroup>
</Project>
";

        /// <summary>
        /// The two conditioned groups hold different start programs, and only the Debug|AnyCPU
        /// group's values are expected after loading.
        /// </summary>
        private const string ShopUserSettings = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Project xmlns=""http://schemas.microsoft.com/developer/msbuild/2003"">
  <PropertyGroup Condition=""'$(Configuration)|$(Platform)' == 'Debug|AnyCPU'"">
    <StartAction>Program</StartAction>
    <StartProgram>host.exe</StartProgram>
    <StartArguments>-v shop</StartArguments>
  </PropertyGroup>
  <PropertyGroup Condition=""'$(Configuration)|$(Platform)' == 'Release|AnyCPU'"">
    <StartProgram>release.exe</StartProgram>
  </PropertyGroup>
</Project>
";

        /// <summary>
        /// A random name under the temp folder, so separate tests and runs never share files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string projectFile;

        public ProjectTests()
        {
            projectFile = Path.Combine(folder, "Shop.csproj");
            // Creating lib also creates the project folder above it. The empty Pricing.dll gives
            // the hint path an existing file to resolve to.
            Directory.CreateDirectory(Path.Combine(folder, "lib"));
            File.WriteAllText(projectFile, ShopProject);
            // The settings file is the project path with ".user" appended, which is where the
            // loaded project's UserSettings values come from.
            File.WriteAllText(projectFile + ".user", ShopUserSettings);
            File.WriteAllText(Path.Combine(folder, "lib", "Pricing.dll"), string.Empty);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void LoadedProjectFillsTheSolutionTree()
        {
            var project = new Project();
            project.Load(projectFile, "Shop");
            Assert.Equal("Shop", project.RootNamespace);
            Assert.Equal("{6B1D1E55-7A10-4C55-9B1E-0F3A5C2D4E61}", project.ProjectGuid);
            Assert.Equal(new[] { "Core" }, project.ProjectReferences.Select(reference => reference.ProjectName));
            // StartAction Program turns on StartExternalProgram, and the argument string "-v shop"
            // is split on its space into two entries.
            Assert.True(project.UserSettings.StartExternalProgram);
            Assert.Equal("host.exe", project.UserSettings.StartProgram);
            Assert.Equal(new[] { "-v", "shop" }, project.UserSettings.CommandLineArgs);
            // FullName is the hint path resolved against the project's folder.
            Assert.Equal(Path.Combine(folder, "lib", "Pricing.dll"), project.References.Single(reference => reference.Name == "Pricing").FullName);

            var solution = new VSSolution { SolutionFileName = Path.Combine(folder, "Shop.sln") };
            solution.AddProject(project);
            // RelativePath is measured from the solution file's folder, which is also the
            // project's folder here, so only the file name remains.
            Assert.Equal("Shop.csproj", project.RelativePath);
            using (var tree = new TreeView { ImageList = new ImageList() })
            {
                var explorer = new SolutionExplorer { ExplorerTree = tree };
                explorer.UpdateExplorer(solution);
                // The root shows the solution name followed by an asterisk. Folders and files are
                // in name order, and the designer file and the resx nest under MainForm.cs beside
                // a MainForm node. References lists project and assembly references together, also
                // in name order.
                Assert.Equal(new[]
                {
                    "Shop*",
                    "  Shop",
                    "    App.config",
                    "    Forms",
                    "      MainForm.cs",
                    "        MainForm",
                    "        MainForm.Designer.cs",
                    "        MainForm.resx",
                    "    Program.cs",
                    "    References",
                    "      Core",
                    "      Pricing",
                    "      System",
                }, Flatten(tree.Nodes, string.Empty));
                // The path runs from the solution to the project, then its second child Forms,
                // then MainForm.cs.
                TreeNode form = tree.Nodes[0].Nodes[0].Nodes[1].Nodes[0];
                var design = Assert.IsType<FormNodeData>(form.Tag);
                Assert.Equal(FormOpenMode.Design, design.OpenMode);
                // The form's file node opens the designer, while its MainForm child opens the
                // code.
                Assert.Equal(FormOpenMode.Code, ((FormNodeData)form.Nodes[0].Tag).OpenMode);

                // A selected node is restored by each rebuild, and one that was not found survives the next.
                tree.SelectedNode = form;
                explorer.UpdateExplorer(solution);
                Assert.Same(tree.Nodes[0].Nodes[0].Nodes[1].Nodes[0], tree.SelectedNode);
                // An empty solution has no such node, so the selection is lost; the next rebuild
                // must still succeed.
                explorer.UpdateExplorer(new VSSolution());
                explorer.UpdateExplorer(solution);
            }

            // Removing the project that is the default also clears DefaultProject.
            solution.DefaultProject = project;
            solution.RemoveProject(project);
            Assert.Null(solution.DefaultProject);
        }

        [Fact]
        public void SavedProjectReadsBack()
        {
            var project = new Project();
            project.Load(projectFile, "Shop");
            string added = Path.Combine(folder, "Forms", "About.cs");
            project.Files.Add(added);
            // A .xaml file is added to check that Save writes it as a Page item rather than a
            // Compile item.
            project.Files.Add(Path.Combine(folder, "Forms", "Help.xaml"));
            project.Files.Remove(project.Files.Single(file => file.EndsWith("Program.cs")));
            project.References.Add(new Project.AssemblyReference { Name = "System.Xml", FullName = "System.Xml" });
            // IsModified is set before Save, and Save clears it.
            project.IsModified = true;
            project.Save();
            Assert.False(project.IsModified);
            // The unescaped dot before Help matches either path separator in the saved Include.
            Assert.Matches(@"<Page Include=""Forms.Help\.xaml"" />", File.ReadAllText(projectFile));

            var saved = new Project();
            saved.Load(projectFile, "Shop");
            // Ordinal order puts "MainForm.Designer.cs" before "MainForm.cs" because 'D' sorts
            // before 'c'. Program.cs is gone, and the Page item reads back as one of the files.
            Assert.Equal(new[] { "About.cs", "Help.xaml", "MainForm.Designer.cs", "MainForm.cs" }, saved.Files.Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal));
            // Assembly references without a hint path keep their saved order, so the added
            // System.Xml comes after System.
            Assert.Equal(new[] { "System", "System.Xml" }, saved.References.Where(reference => reference.HintPath == string.Empty).Select(reference => reference.Name));
            // The hint path is saved relative to the project, exactly as it was read.
            Assert.Equal(@"lib\Pricing.dll", saved.References.Single(reference => reference.HintPath != string.Empty).HintPath);
            Assert.Equal("Pricing", saved.References.Single(reference => reference.HintPath != string.Empty).Name);
            Assert.Equal(new[] { "App.config", "MainForm.resx" }, saved.OtherFiles.Concat(saved.Resources).Select(Path.GetFileName));

            saved.UserSettings.StartExternalProgram = false;
            saved.UserSettings.StartProgram = "other.exe";
            saved.UserSettings.CommandLineArgs = new[] { "a", "b" };
            // UserSettings.Save writes back to the .user file, so a fresh ProjectUserSettings
            // loaded from that file sees the changed values.
            saved.UserSettings.Save();
            var settings = new Project.ProjectUserSettings();
            settings.Load(projectFile + ".user");
            Assert.False(settings.StartExternalProgram);
            Assert.Equal("other.exe", settings.StartProgram);
            Assert.Equal(new[] { "a", "b" }, settings.CommandLineArgs);
        }

        [Fact]
        public void NewProjectIsCreatedFromTheTemplate()
        {
            string templates = Path.Combine(folder, "Templates");
            string template = Path.Combine(templates, "C#", "ConsoleApp1");
            Directory.CreateDirectory(template);
            // The example's ConsoleApp1 template is copied under Templates\C# in the temp folder,
            // which is the folder Create is given.
            foreach (string file in Directory.GetFiles(Path.Combine(RepositoryFolder(), "examples", "EditorExample", "Templates", "C#", "ConsoleApp1")))
                File.Copy(file, Path.Combine(template, Path.GetFileName(file)));
            // These bytes are compared again after creation, to check that a binary file in the
            // template is copied unchanged.
            byte[] icon = { 0, 0, 1, 0, 0x89, 0xFF };
            File.WriteAllBytes(Path.Combine(template, "App.ico"), icon);
            var data = new ProjectCreationData("C#", "ConsoleApp", "Inventory", folder, null, ProjectTypes.ProjectItems[1].TemplatePath);

            string created = new Project().Create(data, templates);

            // The project is created in a subfolder named after it, holding a project file of the
            // same name.
            Assert.Equal(Path.Combine(folder, "Inventory", "Inventory.csproj"), created);
            var project = new Project();
            project.Load(created, "Inventory");
            Assert.Equal("Inventory", project.RootNamespace);
            // The template has a single compile item, and its namespace is rewritten to the new
            // project's name.
            string program = Assert.Single(project.Files);
            Assert.Contains("namespace Inventory", File.ReadAllText(program));
            Assert.Equal(icon, File.ReadAllBytes(Path.Combine(folder, "Inventory", "App.ico")));
            data.Language = "TypeScript";
            // For a language with no folder under the templates, Create returns an empty string
            // instead of a path.
            Assert.Equal(string.Empty, new Project().Create(data, templates));
        }

        private static string RepositoryFolder()
        {
            // Climbs from the test binaries' folder until one holds Enterprise.sln. If none does,
            // GetDirectoryName returns null at the root and Path.Combine throws.
            string path = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(path, "Enterprise.sln")))
                path = Path.GetDirectoryName(path);
            return path;
        }

        private static List<string> Flatten(TreeNodeCollection nodes, string indent)
        {
            // Depth-first preorder: each node's text comes first, then its children's texts,
            // indented two spaces deeper.
            return nodes.Cast<TreeNode>().SelectMany(node => new[] { indent + node.Text }.Concat(Flatten(node.Nodes, indent + "  "))).ToList();
        }
    }
}
