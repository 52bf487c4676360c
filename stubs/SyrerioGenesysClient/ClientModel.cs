// Stand-in for the repository client API's entry point (Syrerio.Genesys.Client.ClientModel). The repositories it
// knows are XML files read into memory: the files named by the environment variable GENESYS_REPOSITORY_FILE, else
// by the appSettings key GenesysRepositoryFile of the program's .config (several separated by ';'), else the
// sample repository SampleRepository.xml beside this assembly.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;

namespace Syrerio.Genesys.Client
{
    public class ClientModel : IDisposable
    {
        public const string RepositoryFileVariable = "GENESYS_REPOSITORY_FILE";
        public const string RepositoryFileSetting = "GenesysRepositoryFile";
        public const string SampleRepositoryFile = "SampleRepository.xml";

        /// <summary>
        /// Reads every repository file of the setting; each becomes one known repository, logged out.
        /// </summary>
        public ClientModel()
        {
            string files = Environment.GetEnvironmentVariable(RepositoryFileVariable);
            if (string.IsNullOrEmpty(files))
            {
                files = ConfigurationManager.AppSettings[RepositoryFileSetting];
            }
            if (string.IsNullOrEmpty(files))
            {
                // CodeBase rather than Location: a shadow-copied assembly still names the folder it was loaded from.
                files = Path.Combine(Path.GetDirectoryName(new Uri(typeof(ClientModel).Assembly.CodeBase).LocalPath), SampleRepositoryFile);
            }
            KnownRepositories = files.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(file => new RepositoryConfiguration(file)).ToList().AsReadOnly();
        }

        public IList<RepositoryConfiguration> KnownRepositories { get; }

        /// <summary>
        /// Logs out of every known repository.
        /// </summary>
        public void Dispose()
        {
            foreach (RepositoryConfiguration repository in KnownRepositories)
            {
                repository.Logout();
            }
        }
    }
}
