/*
 * Builds a WinForms tree of a solution, with a solution node, project and solution-folder nodes,
 * reference lists, and file nodes nested under folder nodes taken from each file's path relative
 * to its project directory. UpdateExplorer stores the solution and rebuilds the whole tree.
 * BuildSyntaxTree records the expanded, selected and top node paths before clearing, then restores
 * them by full-path match and sorts. BuildProjectNode sets the shared fields current, langExt and
 * baseDir, which BuildNode then reads, so a project's fields must be set before its files are
 * placed. BuildNode nests designer, resource and code-behind files under their form or XAML node,
 * and caches icons for unknown file types by extension.
 */
using System;
using System.Collections.Generic;

using Veldevik.Editor;
using Veldevik.Editor.Common;

using WinForms = System.Windows.Forms;

namespace Veldevik.Editor.Roslyn
{
	/// <summary>
	/// Implements the explorer panel with the project structure tree.
	/// </summary>
	public class SolutionExplorer
	{
		#region Image list indices
		/// <summary>
		/// Indices into the tree view's ImageList, assigned to both ImageIndex and
		/// SelectedImageIndex of the nodes built here.
		/// </summary>
		const int ProjectImage = 0;
		const int ReferenceImage = 1;
		const int PropertiesImage = 2;
		const int ClassImage = 3;
		const int FormResourceImage = 4;
		const int FormClassImage = 5;
		const int ResourcesImage = 6;
		const int FolderCloseImage = 7;
		const int FolderOpenImage = 8;
		const int ClassImageVB = 9;
		const int WpfFormClassImage = 10;
		const int SolutionImage = 11;
		const int SettingsImage = 12;
		const int ConfigImage = 13;
		const int PictureImage = 14;
		const int TextImage = 15;
		#endregion

		WinForms.TreeView explorer;
		VSSolution solution;
		/// <summary>
		/// Project whose nodes are being built; BuildNode reads its IsWpf flag for every node it
		/// adds.
		/// </summary>
		Project current;
		/// <summary>
		/// Full paths captured by BeforeRefresh and matched again by AfterRefresh after the tree is
		/// rebuilt.
		/// </summary>
		string selectedNode = string.Empty;
		string topNode = string.Empty;
		/// <summary>
		/// Default extension of the last non-folder project built (for example "cs"); it is used to
		/// recognise code, designer and code-behind files.
		/// </summary>
		string langExt = string.Empty;
		string baseDir = string.Empty;
		/// <summary>
		/// Maps a file extension to an ImageList index for icons added at runtime, so each
		/// extension's icon is extracted and added only once.
		/// </summary>
		IDictionary<string, int> standardIcons =
			new Dictionary<string, int>();

		/// <summary>
		/// Construct a new solution explorer object.
		/// </summary>
		public SolutionExplorer()
		{
		}
		/// <summary>
		/// Gets or sets the tree view that displays the solution structure.
		/// </summary>
		public WinForms.TreeView ExplorerTree
		{
			get { return explorer; }
			set { explorer = value; }
		}

		/// <summary>
		/// Updates the panel with the specified list of projects.
		/// </summary>
		public void UpdateExplorer(VSSolution solution)
		{
			// With no tree assigned, the call does nothing, and the solution is not stored either.
			if (explorer == null) return;

			this.solution = solution;

			BuildSyntaxTree(explorer);
		}

		void BeforeRefresh(
			IList<string> list,
			WinForms.TreeNodeCollection nodes)
		{
			foreach (WinForms.TreeNode node in nodes)
			{
				// Only expanded nodes are recorded or descended into, so an expanded child under a
				// collapsed parent is not restored.
				if (!node.IsExpanded) continue;

				list.Add(node.FullPath);

				BeforeRefresh(list, node.Nodes);
			}
		}

		void BeforeRefresh(IList<string> list)
		{
			topNode = explorer.TopNode != null ?
				explorer.TopNode.FullPath : string.Empty;
			// A selected node that is no longer attached to a tree view gives an empty path, so no
			// selection is restored.
			selectedNode = explorer.SelectedNode != null && explorer.SelectedNode.TreeView != null ?
				explorer.SelectedNode.FullPath : string.Empty;

			list.Clear();

			BeforeRefresh(list, explorer.Nodes);
		}

		/// <summary>
		/// Restores expansion, selection and scroll position by matching full paths; the first
		/// match wins.
		/// </summary>
		void AfterRefresh(
			IList<string> list,
			WinForms.TreeNodeCollection nodes,
			ref WinForms.TreeNode selNode,
			ref WinForms.TreeNode topNode)
		{
			foreach (WinForms.TreeNode node in nodes)
			{
				string path = node.FullPath;
				if (selNode == null && path == selectedNode)
					selNode = node;

				if (topNode == null && path == this.topNode)
					topNode = node;

				// Only nodes that have children are expanded. The IndexOf lookup is linear in the
				// number of saved paths.
				if (node.Nodes.Count > 0 && list.IndexOf(path) >= 0)
					node.Expand();

				// Recursion covers every child, expanded or not, so the selected and top nodes can
				// be found at any depth.
				AfterRefresh(list, node.Nodes, ref selNode, ref topNode);
			}
		}

		void AfterRefresh(IList<string> list)
		{
			WinForms.TreeNode topNode = null;
			WinForms.TreeNode selNode = null;

			AfterRefresh(list, explorer.Nodes, ref selNode, ref topNode);

			if (selNode != null)
				explorer.SelectedNode = selNode;
			// Scrolls the tree so the previous top node is shown again, which approximates the old
			// scroll position.
			if (topNode != null)
				topNode.EnsureVisible();
		}

		bool IsImageFile(string fileName)
		{
			// The suffix match is case-sensitive, so "photo.PNG" is not treated as an image.
			return fileName.EndsWith(".png") ||
				fileName.EndsWith(".jpg") ||
				fileName.EndsWith(".jpeg") ||
				fileName.EndsWith(".gif") ||
				fileName.EndsWith(".bmp") ||
				fileName.EndsWith(".tiff") ||
				fileName.EndsWith(".jpe");
		}

		/// <summary>
		/// Returns -1 for unrecognised names, and BuildNode then resolves these through the icon
		/// cache. With langExt "cs", "Form1.Designer.cs" gives FormResourceImage and "Program.cs"
		/// gives ClassImage. With "vb", "Module1.vb" gives ClassImageVB.
		/// </summary>
		int GetImageIndex(string fileName)
		{
			int imageIndex = -1;

			if (IsImageFile(fileName))
				return PictureImage;
			else if (fileName.EndsWith(".txt"))
				return TextImage;
			else if (fileName.EndsWith(".settings"))
				return SettingsImage;
			else if (fileName.EndsWith(".config"))
				return ConfigImage;
			else if (fileName.EndsWith(string.Format("Designer.{0}", langExt)))
				imageIndex = FormResourceImage;
			else if (fileName.EndsWith(string.Format(".{0}", langExt)))
			{
				if (langExt.Equals("cs"))
					imageIndex = ClassImage;
				else
					imageIndex = ClassImageVB;
			}

			return imageIndex;
		}

		bool IsResourceNode(string nodeName, ref string newName)
		{
			if (nodeName.EndsWith(".resx"))
			{
				// "Form1.resx" gives "Form1". "Form1.de.resx" gives "Form1.de" and then "Form1",
				// but only one inner extension is stripped.
				newName = System.IO.Path.GetFileNameWithoutExtension(nodeName);
				if (newName.Contains(".")) // e.g Form1.resx and Form1.designer.resx
					newName = System.IO.Path.GetFileNameWithoutExtension(newName);
				return true;
			}
			return false;
		}

		bool IsDesignerNode(string nodeName, ref string newName)
		{
			string designerExt = string.Format(".Designer.{0}", langExt);
			if (nodeName.EndsWith(designerExt))
			{
				// "Form1.Designer.cs" gives "Form1". Replace removes every occurrence of the text,
				// not only the suffix.
				newName = nodeName.Replace(designerExt, "");
				return true;
			}
			return false;
		}

		string GetFilePath(string file)
		{
			// Returns the directory with a trailing "/", or empty when the name has no directory,
			// so that Uri treats it as a folder.
			string directory = System.IO.Path.GetDirectoryName(file);
			if (directory != string.Empty)
				directory += "/";
			return directory;
		}

		string GetReferenceName(string reference)
		{
			if (!System.IO.Path.IsPathRooted(reference))
			{
				System.Reflection.AssemblyName assemblyName =
					new System.Reflection.AssemblyName(System.IO.Path.GetFileName(reference));

				if (assemblyName.Version != null)
					return assemblyName.Name;
			}

			if (reference.EndsWith(".dll"))
				return System.IO.Path.GetFileNameWithoutExtension(reference);
			return System.IO.Path.GetFileName(reference);
		}

		void BuildProjectNode(WinForms.TreeNodeCollection nodes,
			Project project, bool isDefault)
		{
			if (project == null) return;
			// Set before any BuildNode call so that WPF handling follows this project.
			current = project;

			if (project.IsFolder)
			{
				string folderName = project.ProjectName;

				// add folder node:
				WinForms.TreeNode folderNode = BuildNode(
					nodes, string.Empty, folderName, ProjectImage);

				if (isDefault)
					folderNode.NodeFont = new System.Drawing.Font(
						explorer.Font.Name, explorer.Font.Size, System.Drawing.FontStyle.Bold);

				folderNode.Tag = project;

				// Child projects of a solution folder are built recursively and are never drawn as
				// the default project.
				foreach (Project node in project.SolutionSettings.Nodes)
					BuildProjectNode(folderNode.Nodes, node, false);
			}
			else
			{
				// The trailing "/" makes the Uri a directory. With baseDir "C:\proj/", a file
				// directory "C:\proj\Forms/" becomes "Forms/", and "C:\proj/" itself becomes "",
				// which places the file at project level.
				baseDir = System.IO.Path.GetDirectoryName(project.ProjectFileName) + "/";
				langExt = project != null ? project.DefaultExtension : string.Empty;

				// The asterisk marks a project with unsaved changes.
				string projectName = project.IsModified ?
					project.ProjectName + "*" : project.ProjectName;

				// add project node:
				WinForms.TreeNode projectNode = BuildNode(
					nodes, string.Empty, projectName, ProjectImage);

				if (isDefault)
					projectNode.NodeFont = new System.Drawing.Font(
						explorer.Font.Name, explorer.Font.Size, System.Drawing.FontStyle.Bold);

				projectNode.Tag = project;

				if (project.References.Count > 0 || project.ProjectReferences.Count > 0)
				{
					// add reference node:
					WinForms.TreeNode referenceNode = BuildNode(
						projectNode.Nodes, string.Empty, "References", ReferenceImage);

					foreach (Project.AssemblyReference reference in project.References)
					{
						string referenceName = GetReferenceName(reference.FullName);
						WinForms.TreeNode refNode = BuildNode(
							referenceNode.Nodes, string.Empty, referenceName, ReferenceImage);

						// Keeps a tag that BuildNode may already have set, and only otherwise
						// stores the reference object.
						if (refNode.Tag == null)
							refNode.Tag = reference;
					}

					foreach (Project.ProjectReference reference in project.ProjectReferences)
					{
						string referenceName = reference.ProjectName;
						WinForms.TreeNode refNode = BuildNode(
							referenceNode.Nodes, string.Empty, referenceName, ReferenceImage);

						if (refNode.Tag == null)
							refNode.Tag = reference;
					}
				}

				foreach (string file in project.Files)
				{
					string fileName = System.IO.Path.GetFileName(file);

					string directory = GetFilePath(file);

					// Calculate relative directory:
					Uri baseUri = new Uri(baseDir);
					Uri directoryUri = new Uri(directory);
					directory = Uri.UnescapeDataString(baseUri.MakeRelativeUri(directoryUri).ToString());
					// A relative path that climbs out of the project directory is dropped, so such
					// files appear directly under the project node.
					if (directory.Contains("../"))
					{
						// .cs, .vb files that are not in project dir or it's sub-dirs.
						directory = string.Empty;
					}

					WinForms.TreeNode child = BuildNode(
						projectNode.Nodes, directory, fileName, GetImageIndex(fileName), file);

					// A plain file path is stored only when BuildNode set no FormNodeData.
					// FindParentFormNode later reads this string to build the form's FormNodeData.
					if (child.Tag == null)
						child.Tag = file;
				}

				foreach (string file in project.OtherFiles)
				{
					string fileName = System.IO.Path.GetFileName(file);

					string directory = GetFilePath(file);

					// Calculate relative directory:
					Uri baseUri = new Uri(baseDir);
					Uri directoryUri = new Uri(directory);
					directory = Uri.UnescapeDataString(baseUri.MakeRelativeUri(directoryUri).ToString());
					if (directory.Contains("../"))
					{
						// .cs, .vb files that are not in project dir or it's sub-dirs.
						directory = string.Empty;
					}

					WinForms.TreeNode child = BuildNode(
						projectNode.Nodes, directory, fileName, GetImageIndex(fileName), file);

					if (child.Tag == null)
						child.Tag = file;
				}

				foreach (string resource in project.Resources)
				{
					string resourceName = System.IO.Path.GetFileName(resource);

					string directory = GetFilePath(resource);

					// Calculate relative directory:
					Uri baseUri = new Uri(baseDir);
					Uri directoryUri = new Uri(directory);
					directory = Uri.UnescapeDataString(baseUri.MakeRelativeUri(directoryUri).ToString());
					if (directory.Contains("../"))
					{
						// .cs, etc,. files that are not in project dir or it's sub-dirs.
						directory = string.Empty;
					}

					// Resource nodes get no tag from this loop.
					BuildNode(projectNode.Nodes, directory, resourceName, FormResourceImage);
				}
			}
		}

		// C#: Roslyn based.
		void BuildSyntaxTree(WinForms.TreeView treeView)
		{
			IList<string> expandedNodes = new List<string>();
			treeView.BeginUpdate();
			// Must run before Nodes.Clear, because it reads the current nodes. BeginUpdate
			// suppresses repainting until EndUpdate.
			BeforeRefresh(expandedNodes);

			try
			{
				treeView.Nodes.Clear();
				if (solution != null && !solution.IsEmpty)
				{
					string solName = solution.IsModified ?
						solution.SolutionName + "*" : solution.SolutionName;
					WinForms.TreeNode solNode = BuildSolutionNode(
						treeView.Nodes, string.Empty, solName, SolutionImage);
					foreach (Project project in solution.Projects)
					{
						// Only top-level projects are built here; nested projects come through the
						// folder recursion in BuildProjectNode.
						if (project.Parent == null)
							BuildProjectNode(solNode.Nodes, project,
								project == solution.DefaultProject);
					}
				}
			}
			finally
			{
				// Runs in finally so that state is restored and updating resumes even if building
				// throws. Restoration happens before the sort.
				AfterRefresh(expandedNodes);

				treeView.Sort();
				treeView.EndUpdate();
			}
		}

		int FolderIcon(string folderName)
		{
			if (folderName.Equals("Properties"))
				return PropertiesImage;

			return FolderCloseImage;
		}

		WinForms.TreeNodeCollection GetFolder(
			WinForms.TreeNodeCollection nodes, string folderName)
		{
			// does the folder already exist:
			int index = nodes.IndexOfKey(folderName);
			if (index >= 0)
			{
				// get folder node:
				WinForms.TreeNode folderNode = nodes[index];
				return folderNode.Nodes;
			}

			// The node's Name is the folder name, so IndexOfKey finds the same folder node for
			// later files in that directory.
			WinForms.TreeNode node = nodes.Add(folderName);
			node.Name = folderName;
			node.ImageIndex = FolderIcon(folderName);
			node.SelectedImageIndex = node.ImageIndex;
			node.Tag = "FoderNode";

			// return folder node child nodes collection:
			return node.Nodes;
		}

		WinForms.TreeNode FindNode(WinForms.TreeNodeCollection nodes, string nodeName)
		{
			int index = nodes.IndexOfKey(nodeName);
			if (index >= 0)
				return nodes[index];
			return null;
		}

		WinForms.TreeNode FindParentFormNode(WinForms.TreeNodeCollection nodes,
			string nodeName)
		{
			// Finds the sibling whose text without extension equals nodeName (for example
			// "Form1.cs" for "Form1") and turns it into a form node. While its Tag is still a file
			// path, it gets a "Code" child once and its Tag becomes design-mode FormNodeData.
			// Later matches leave the Tag unchanged. If no sibling exists yet, null is returned
			// and the file stays at the same level.
			for (int i = 0; i < nodes.Count; i++)
			{
				WinForms.TreeNode prn = nodes[i];
				string prnName = System.IO.Path.GetFileNameWithoutExtension(prn.Text);
				if (prnName.Equals(nodeName))
				{
					prn.ImageIndex = FormClassImage;
					prn.SelectedImageIndex = FormClassImage;
					string fileName = prn.Tag as string;
					if (fileName != null)
					{
						if (prn.Nodes.Count == 0)
						{
							WinForms.TreeNode node = prn.Nodes.Add(nodeName);
							node.Tag = new FormNodeData(fileName, fileName, FormOpenMode.Code);
							node.ImageIndex = ClassImage;
							node.SelectedImageIndex = ClassImage;
						}

						prn.Tag = new FormNodeData(fileName,
							fileName, FormOpenMode.Design);
					}
					return prn;
				}
			}
			return null;
		}

		bool ProcessResourcesNode(WinForms.TreeNodeCollection nodes, string nodeName,
			ref WinForms.TreeNode node)
		{
			const bool processed = false;
			if (nodeName.Equals("Resources.resx"))
			{
				// "Resources.resx" is nested only when "Resources.Designer.<ext>" was already
				// added. The designer node is then moved under a new resx node, and the caller
				// returns that resx node.
				var designerNode = FindNode(nodes, string.Format("Resources.Designer.{0}", langExt));
				if (designerNode != null)
				{
					designerNode.Remove();
					node = nodes.Add(nodeName);
					node.Name = nodeName;
					node.ImageIndex = ResourcesImage;
					node.SelectedImageIndex = ResourcesImage;
					node.Nodes.Add(designerNode);
					designerNode.ImageIndex = FormResourceImage;
					designerNode.SelectedImageIndex = FormResourceImage;

					return true;
				}
			}
			return processed;
		}

		void ProcessDesignNode(WinForms.TreeNodeCollection nodes, WinForms.TreeNode node)
		{
			// Covers a code file added after its designer: an existing "X.Designer.<ext>" sibling
			// is moved under the new "X.<ext>" node.
			if (node.Name.EndsWith(langExt) &&
				!node.Name.Contains("Designer"))
			{
				string nodeName = System.IO.Path.GetFileNameWithoutExtension(node.Name);
				var designerNode = FindNode(nodes, string.Format("{0}.Designer.{1}", nodeName, langExt));
				if (designerNode != null)
				{
					designerNode.Remove();
					node.Nodes.Add(designerNode);
				}
			}
		}

		void ProcessWpfDesignNode(WinForms.TreeNodeCollection nodes, WinForms.TreeNode xamlNode)
		{
			if (xamlNode.Name.EndsWith(".xaml"))
			{
				// For "Window1.xaml", an already added "Window1.xaml.cs" sibling is moved under
				// it.
				var codeBehindNode = FindNode(nodes, string.Format("{0}.{1}", xamlNode.Name, langExt));
				if (codeBehindNode != null)
				{
					codeBehindNode.Remove();
					xamlNode.Nodes.Add(codeBehindNode);
				}
			}
		}

		WinForms.TreeNode FindXamlNode(WinForms.TreeNodeCollection nodes, string nodeName)
		{
			// For "Window1.xaml.cs", returns the "Window1.xaml" sibling as the new parent. Only
			// its ImageIndex is changed, not its SelectedImageIndex.
			if (nodeName.EndsWith(langExt) && nodeName.Contains(".xaml"))
			{
				var xamlName = System.IO.Path.GetFileNameWithoutExtension(nodeName);
				var prn = FindNode(nodes, xamlName);
				if (prn != null)
				{
					prn.ImageIndex = WpfFormClassImage;
					return prn;
				}
			}
			return null;
		}

		WinForms.TreeNode BuildSolutionNode(WinForms.TreeNodeCollection nodes,
			string path, string nodeName, int index)
		{
			WinForms.TreeNode node = nodes.Add(nodeName);
			node.Name = nodeName;
			node.ImageIndex = index;
			node.SelectedImageIndex = index;

			return node;
		}

		WinForms.TreeNode BuildNode(WinForms.TreeNodeCollection nodes,
			string path, string nodeName, int index)
		{
			return BuildNode(nodes, path, nodeName, index, string.Empty);
		}

		WinForms.TreeNode BuildNode(WinForms.TreeNodeCollection nodes,
			string path, string nodeName, int index, string file)
		{
			WinForms.TreeNode node = null;
			if (path != string.Empty)
			{
				// get folder hierarchy nodes:
				var parts = path.Split(new [] {'\\', '/'});
				// A path such as "Forms/Sub/" splits into "Forms", "Sub" and "", and the loop
				// stops at the empty part, after descending two folder levels.
				for (int i = 0; i < parts.Length; i++)
				{
					// no directory node:
					if (parts[i] == string.Empty)
						break;

					// folder node:
					nodes = GetFolder(nodes, parts[i]);
				}
			}

			// Resource nesting applies only to non-WPF projects. When it succeeds, the returned
			// node is the new resx node.
			if (!current.IsWpf && ProcessResourcesNode(nodes, nodeName, ref node))
				return node;

			if (current.IsWpf)
			{
				var newParent = FindXamlNode(nodes, nodeName);
				if (newParent != null)
					nodes = newParent.Nodes;

				node = nodes.Add(nodeName);
				node.Name = nodeName;
				node.ImageIndex = index;
				node.SelectedImageIndex = index;

				if (newParent != null)
				{
					var newName = newParent.Tag as string;
					// The code-behind's FormNodeData pairs the XAML file's path (the parent's Tag)
					// with the code file's path in the same directory.
					node.Tag = new FormNodeData(newName,
						System.IO.Path.Combine(System.IO.Path.GetDirectoryName(newName), nodeName),
						FormOpenMode.Code);
					node.ImageIndex = FormResourceImage;
					node.SelectedImageIndex = FormResourceImage;
				}

				ProcessWpfDesignNode(nodes, node);
			}
			else
			{
				WinForms.TreeNode newParent = null;
				string newName = nodeName;
				if (IsResourceNode(nodeName, ref newName) ||
					IsDesignerNode(nodeName, ref newName))
				{
					newParent = FindParentFormNode(nodes, newName);
					if (newParent != null)
						nodes = newParent.Nodes;
				}

				node = nodes.Add(nodeName);

				if (newParent != null)
				{
					// The parent's Tag is expected to hold FormNodeData here, as set by
					// FindParentFormNode.
					var oldData = (FormNodeData)newParent.Tag;
					node.Tag = new FormNodeData(oldData.FormId,
						System.IO.Path.Combine(System.IO.Path.GetDirectoryName(oldData.FileName), nodeName),
						FormOpenMode.Code);
				}

				// The Name key is set so that FindNode and IndexOfKey can locate this node for
				// later nesting.
				node.Name = nodeName;
				node.ImageIndex = index;
				node.SelectedImageIndex = index;

				ProcessDesignNode(nodes, node);
			}

			// Unresolved icons are looked up in the cache by extension. Otherwise the file's
			// associated icon is appended to the ImageList and its new index is cached, and a
			// missing file leaves the index at -1.
			if (node.ImageIndex < 0)
			{
				var ext = System.IO.Path.GetExtension(file);

				var istandard = standardIcons.TryGetValue(ext, out index);

				if (!istandard)
				{
					if (System.IO.File.Exists(file))
					{
						var ico = System.Drawing.Icon.ExtractAssociatedIcon(file);

						node.TreeView.ImageList.Images.Add(ico);
						index = node.TreeView.ImageList.Images.Count - 1;
						standardIcons.Add(ext, index);
					}
					else
						index = -1;
				}
				node.ImageIndex = index;
				node.SelectedImageIndex = index;
			}

			return node;
		}
	}
}
