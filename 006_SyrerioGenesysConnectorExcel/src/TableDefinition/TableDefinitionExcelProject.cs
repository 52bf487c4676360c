using System;
using System.Xml.Serialization;
using Syrerio.Genesys.Client;

namespace Syrerio.Genesys.Connector.Excel.TableDefinition
{
	/// <summary>
	/// Only ID and ProjectName are stored in the XML. Project is never serialized: whoever reads the
	/// definition back sets it.
	/// </summary>
	[Serializable]
	public class TableDefinitionExcelProject
	{
		#region Constructors

		/// <summary>
		/// XmlSerializer needs this parameterless constructor to rebuild instances.
		/// </summary>
		public TableDefinitionExcelProject() { }

		public TableDefinitionExcelProject(string id, string projectName)
		{
			this.ID = id;
			this.ProjectName = projectName;
		}

		public TableDefinitionExcelProject(IProject project)
		{
			this.Project = project;
			this.ID = project.Id.ToString();
			this.ProjectName = project.Name;
		}

		#endregion Constructors

		#region Properties

		[XmlIgnore()]
		public IProject Project { get; set; }

		[XmlAttribute("ID")]
		public string ID { get; set; }

		[XmlText()]
		public string ProjectName { get; set; }

		#endregion Properties
	}
}
