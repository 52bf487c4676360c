using System.Collections.Generic;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Microsoft.Samples.Debugging.MdbgEngine;
using System.ComponentModel;

namespace Syrerio.Genesys.Script.Debug.Windows
{
	/// <summary>
	/// WatchViewer
	/// </summary>
	public class WatchViewer : DebugToolViewer
	{
		/// <summary>
		/// Store the control object
		/// </summary>
		private ListView m_listView;
		/// <summary>
		/// Watches
		/// </summary>
		private ObservableCollection<Watch> m_watches = new ObservableCollection<Watch>();

		/// <summary>
		/// WatchViewer
		/// </summary>
		/// <param name="window"></param>
		/// <param name="watchView"></param>
		public WatchViewer(DebuggerWindow window, ListView watchView)
			: base(window)
		{
			m_listView = watchView;
			// The list view binds straight to this collection, so adding or removing a watch
			// updates the view.
			m_listView.ItemsSource = m_watches;
		}

		/// <summary>
		/// Collect view
		/// </summary>
		protected override void CollectViewData()
		{
			foreach (var watch in m_watches)
			{
				// Old trees are cleared before evaluating again, so each watch shows only results
				// from the current pause.
				watch.Watches.Clear();
				EvaluateWatch(watch);
			}
		}

		/// <summary>
		/// Add a new watch
		/// </summary>
		public void AddWatch()
		{
			var watch = new Watch("New Watch");
			// The handler is attached here so that editing a watch evaluates it again; RemoveWatch
			// detaches it.
			watch.PropertyChanged += OnWatchPropertyChanged;
			m_watches.Add(watch);
		}

		/// <summary>
		/// Remove this watch
		/// </summary>
		public void RemoveWatch()
		{
			var selected = m_listView.SelectedItem as Watch;
			// Nothing happens when no row is selected or the selection is not a Watch.
			if (selected != null)
			{
				selected.PropertyChanged -= OnWatchPropertyChanged;
				m_watches.Remove(selected);
			}
		}

		/// <summary>
		/// handles the event raised when the expression of a watch is modified
		/// </summary>
		private void OnWatchPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Watch watch = sender as Watch;
			if (watch != null)
			{
				// Any property change on a watch rebuilds its tree from the current expression.
				watch.Watches.Clear();
				EvaluateWatch(watch);
			}
		}

		/// <summary>
		/// Resolve watch expression
		/// </summary>
		/// <param name="watch"></param>
		private void EvaluateWatch(Watch watch)
		{
			try
			{
				// A null result leaves the watch with no tree; any exception is swallowed, so a
				// bad expression also shows nothing.
				MDbgValue field = CmdProcessor.Resolve(watch.Expression);
                if (field != null)
				{
					DBTreeViewItem item = new DBTreeViewItem();
					TransformValue(DebugWindow, field, item);
					watch.AddRoot(item);
					// The root is expanded after it is added, so its first level shows at once.
					item.IsExpanded = true;
				}
			}
			catch { }
		}
	}
}
