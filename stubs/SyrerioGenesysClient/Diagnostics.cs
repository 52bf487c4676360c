// Stand-in for the diagnostics utility of the repository client API (Syrerio.Genesys.Client.Utilities): runs the
// checker that a project has set for a kind of entity. A checker here is the list of rules that the repository file
// gives it (an attribute that must have a value, a relation that must lead somewhere); the real repository runs a
// script instead.
using System;
using System.Linq;

namespace Syrerio.Genesys.Client.Utilities
{
    public enum DiagnosticsCheckerType
    {
        Requirements
    }

    public enum DiagnosticsCheckerStatus
    {
        NotSet,
        IsSet
    }

    public enum DiagnosticsCheckerRunResult
    {
        ObjectHasNoErrors,
        ObjectHasErrors,
        /// <summary>The checker could not be run on the entity: a rule names what the entity's schema lacks.</summary>
        ExecutionFailed
    }

    /// <summary>A checker script of the project.</summary>
    public interface IScript
    {
    }

    public class DiagnosticsResult
    {
        internal DiagnosticsResult(DiagnosticsCheckerRunResult checkerRunResult)
        {
            CheckerRunResult = checkerRunResult;
        }

        public DiagnosticsCheckerRunResult CheckerRunResult { get; }
    }

    public class Diagnostics
    {
        private readonly Project m_project;

        public Diagnostics(IProject project)
        {
            m_project = (Project)project;
        }

        public DiagnosticsCheckerStatus GetCheckerStatus(DiagnosticsCheckerType checkerType)
        {
            return GetChecker(checkerType) == null ? DiagnosticsCheckerStatus.NotSet : DiagnosticsCheckerStatus.IsSet;
        }

        /// <summary>The checker set for that type; null when none is set.</summary>
        public IScript GetCheckerScript(DiagnosticsCheckerType checkerType)
        {
            return GetChecker(checkerType);
        }

        /// <summary>
        /// Checks the entity against each rule of the checker: it has errors when an attribute rule finds no value or a
        /// relation rule finds no related entity.
        /// </summary>
        public DiagnosticsResult Execute(IEntity entity, IScript script)
        {
            Entity checkedEntity = (Entity)entity;
            bool hasErrors = false;
            foreach (CheckerRule rule in ((Checker)script).Rules)
            {
                if (rule.Attribute != null)
                {
                    if (checkedEntity.Attributes[rule.Attribute] == null)
                    {
                        return new DiagnosticsResult(DiagnosticsCheckerRunResult.ExecutionFailed);
                    }
                    hasErrors |= checkedEntity.GetAttributeValueString(rule.Attribute).Length == 0;
                }
                else
                {
                    if (!m_project.Relations.Any(r => r.Name == rule.Relation || r.InverseName == rule.Relation))
                    {
                        return new DiagnosticsResult(DiagnosticsCheckerRunResult.ExecutionFailed);
                    }
                    hasErrors |= !checkedEntity.GetRelationshipTargets(rule.Relation).Any();
                }
            }
            return new DiagnosticsResult(hasErrors ? DiagnosticsCheckerRunResult.ObjectHasErrors : DiagnosticsCheckerRunResult.ObjectHasNoErrors);
        }

        private Checker GetChecker(DiagnosticsCheckerType checkerType)
        {
            return m_project.Checkers.FirstOrDefault(c => c.Type == checkerType);
        }
    }
}
