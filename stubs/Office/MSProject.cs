// Stand-in for the scheduling program's object model (Microsoft.Office.Interop.MSProject): an application with one
// project, a list of tasks in outline order. A task has a name, an outline level (its outline children are the
// tasks right below it one level deeper), a start, a duration in minutes (480 to a day) and a finish, predecessors
// and a GUID; task lists are 1-based. Dates are plain calendar arithmetic (no working calendar), a summary task
// spans its children, and nothing is rescheduled when links change: the scheduling engine is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Tools;

namespace Microsoft.Office.Interop.MSProject
{
    public enum PjUnit { pjMinute, pjHour, pjDay, pjWeek, pjMonth }

    public class Application
    {
        public Project ActiveProject { get; } = new Project();
    }

    public class Project
    {
        internal readonly List<Task> List = new List<Task>();

        public Project()
        {
            Tasks = new Tasks(this, null, () => List);
        }

        public Tasks Tasks { get; }
        public DateTime ProjectStart { get; set; } = DateTime.Today;
        public bool StartOnCurrentDate { get; set; }
        public bool NewTasksCreatedAsManual { get; set; }
        public PjUnit DefaultDurationUnits { get; set; } = PjUnit.pjDay;

        /// <summary>
        /// Adds a task under the given parent (after its last descendant, one level deeper), before the task with
        /// the given ID (on that task's level), or at the end (on the level of the last task).
        /// </summary>
        internal Task Add(string name, object before, Task parent)
        {
            int index = parent != null ? parent.ID + parent.Descendants().Count() : before != null ? Convert.ToInt32(before) - 1 : List.Count;
            int level = parent != null ? parent.OutlineLevel + 1 : index < List.Count ? List[index].OutlineLevel : List.LastOrDefault()?.OutlineLevel ?? 1;
            var task = new Task(this) { Name = name, OutlineLevel = level, Start = ProjectStart, Duration = 480 };
            List.Insert(index, task);
            AddInHost.OnChanged();
            return task;
        }
    }

    public class Tasks : IEnumerable<Task>
    {
        private readonly Project project;
        private readonly Task parent;
        private readonly Func<IEnumerable<Task>> items;

        internal Tasks(Project project, Task parent, Func<IEnumerable<Task>> items)
        {
            this.project = project;
            this.parent = parent;
            this.items = items;
        }

        public int Count => items().Count();

        /// <summary>A task by its 1-based position in this list, or by its name.</summary>
        public Task this[object index] => index is string name ? items().First(t => t.Name == name) : items().ElementAt(Convert.ToInt32(index) - 1);

        /// <summary>Adds a task: a project's list as Project.Add says, an outline children list under its parent.</summary>
        public Task Add(string Name = null, object Before = null) => project.Add(Name, Before, parent);

        public IEnumerator<Task> GetEnumerator() => items().ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Task
    {
        private readonly Project project;
        private readonly List<Task> predecessors = new List<Task>();
        private string name, text1, text2;
        private int outlineLevel, duration;
        private DateTime start;

        internal Task(Project project)
        {
            this.project = project;
        }

        /// <summary>The 1-based position in the project.</summary>
        public int ID => project.List.IndexOf(this) + 1;
        public string Guid { get; } = System.Guid.NewGuid().ToString("B").ToUpperInvariant();
        public string Name { get { return name; } set { Set(ref name, value); } }
        public string Text1 { get { return text1; } set { Set(ref text1, value); } }
        public string Text2 { get { return text2; } set { Set(ref text2, value); } }
        public int OutlineLevel { get { return outlineLevel; } set { Set(ref outlineLevel, value); } }

        public Tasks OutlineChildren => new Tasks(project, this, () => Descendants().Where(t => t.OutlineLevel == OutlineLevel + 1));
        public bool Summary => Descendants().Any();

        public DateTime Start
        {
            get { return Summary ? OutlineChildren.Min(t => t.Start) : start; }
            set { Set(ref start, value); }
        }

        /// <summary>In minutes, 480 to a day.</summary>
        public int Duration
        {
            get { return Summary ? (int)(Finish - Start).TotalMinutes / 3 : duration; }
            set { Set(ref duration, value); }
        }

        public DateTime Finish
        {
            get { return Summary ? OutlineChildren.Max(t => t.Finish) : start.AddDays(duration / 480.0); }
            set { Duration = Math.Max(0, (int)((value - start).TotalDays * 480)); }
        }

        public Tasks PredecessorTasks => new Tasks(project, null, () => predecessors.Where(project.List.Contains));
        public Tasks SuccessorTasks => new Tasks(project, null, () => project.List.Where(t => t.predecessors.Contains(this)));

        /// <summary>The IDs of the predecessors, separated by commas ("2,5").</summary>
        public string Predecessors
        {
            get { return string.Join(",", PredecessorTasks.Select(t => t.ID)); }
            set
            {
                predecessors.Clear();
                foreach (var id in (value ?? "").Split(',', ';').Select(p => new string(p.Trim().TakeWhile(char.IsDigit).ToArray())).Where(p => p.Length > 0))
                {
                    predecessors.Add(project.List[int.Parse(id) - 1]);
                }
                AddInHost.OnChanged();
            }
        }

        /// <summary>The tasks right below this one on deeper levels.</summary>
        internal IEnumerable<Task> Descendants() => project.List.Skip(ID).TakeWhile(t => t.OutlineLevel > OutlineLevel);

        private void Set<T>(ref T field, T value)
        {
            field = value;
            AddInHost.OnChanged();
        }
    }
}
