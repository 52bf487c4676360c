/*
 * Bindable debugger state with change notifications for attachment, the stopped state and a status
 * text. Setting IsStopped also sets Status to "Stopped" or "Running", so bound views see IsStopped
 * change first and then Status.
 */
using System.ComponentModel;

namespace Syrerio.Genesys.Script.Debug.Windows
{
    public class DebuggerStatus : INotifyPropertyChanged
    {
        private const string m_stopped = "Stopped";
        private const string m_running = "Running";
        
        private bool m_isStopped = false;
        private bool m_isAttached = false;
        private string m_status;

        public event PropertyChangedEventHandler PropertyChanged;


        public DebuggerStatus()
        {

        }

        /// <summary>
        /// Sets only the field, so Status stays null until IsStopped is assigned through its
        /// property.
        /// </summary>
        public DebuggerStatus( bool isStopped )
        {
            m_isStopped = isStopped;
        }

        /// <summary>
        /// Each setter raises its notification on every assignment, even when the value does not
        /// change.
        /// </summary>
        public bool IsAttached
        {
            get { return m_isAttached; }
            set {
                m_isAttached = value;
                OnPropertyChanged( "IsAttached" );
            }
        }

        public bool IsStopped
        {
            get { return m_isStopped; }
            set { 
                m_isStopped = value;
                OnPropertyChanged( "IsStopped" );
                Status = value ? m_stopped : m_running;
            }
        }

        public string Status
        {
            get { return m_status; }
            set {
                m_status = value;
                OnPropertyChanged( "Status" );
            }
        }

        protected void OnPropertyChanged( string property )
        {
            if( PropertyChanged != null )
                PropertyChanged( this, new PropertyChangedEventArgs( property ) );
        }
    }
}
