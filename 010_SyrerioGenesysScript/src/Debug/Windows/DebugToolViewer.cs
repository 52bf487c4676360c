/*
 * Base data-binding class for debugger tool windows that turns debugger values into tree items
 * which expand one level at a time. It reaches the command processor and the debugger engine
 * through the DebuggerWindow passed to its constructor. TransformValue sorts a value into array,
 * complex or simple inside a delegate run through the command processor, wraps the result in a
 * DataElement and adds a tree item under the given node. Array and complex items get a placeholder
 * child and an Expanding handler. On expansion, TryExpandNode breaks the value kept in the item's
 * Tag into parts and passes each part back through TransformValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Samples.Debugging.CorDebug;
using Syrerio.Genesys.Logging;
using Microsoft.Samples.Debugging.MdbgEngine;

namespace Syrerio.Genesys.Script.Debug.Windows
{
    /// <summary>
    /// Data binding class for Debug window with notifications of changes
    /// </summary>
    public class DebugToolViewer : IDebugTool, INotifyPropertyChanged
    {
        /// <summary>
        /// Supplies the command processor and the debugger engine; the constructor rejects null, so
        /// the protected accessors can use it without checks.
        /// </summary>
        private DebuggerWindow m_debugWindow;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Chosen in TransformValue; Array and Complex mark items that can be expanded further.
        /// </summary>
        public enum TypeDefinition
        {
            Simple,
            Array,
            Complex
        };

        public DebugToolViewer( DebuggerWindow window )
        {
            if( null == window )
                throw new System.ArgumentNullException( "window" );

            m_debugWindow = window;
        }

        protected CommandProcessor CmdProcessor
        {
            get { return m_debugWindow.CommandProcessor; }
        }

        protected DebuggerWindow DebugWindow
        {
            get { return m_debugWindow; }
        }

        protected MDbgEngine Debugger
        {
            get { return m_debugWindow.Debugger; }
        }

        /// <summary>
        /// An exception of any type from CollectViewData is logged under the Debug category and not
        /// rethrown.
        /// </summary>
        public void RefreshView()
        {
            try
            {
                CollectViewData();
            }
            catch( Exception ex )
            {
                Logger.LogException(ex, LogCategory.Debug);
            }
        }

        /// <summary>
        /// Does nothing in this class; a derived class overrides it to gather the data that
        /// RefreshView collects.
        /// </summary>
        protected virtual void CollectViewData()
        {
         
        }

        protected void OnPropertyChanged( string property )
        {
            if( PropertyChanged != null )
                PropertyChanged( this, new PropertyChangedEventArgs( property ) );
        }

        /// <summary>
        /// Attached only to array and complex items; the sender is expected to be a DBTreeViewItem.
        /// </summary>
        protected void OnItemExpanding( object sender,  RoutedEventArgs e )
        {
            TryExpandNode( DebugWindow, sender as DBTreeViewItem );
        }
        
        protected void TransformValue( DebuggerWindow debugWindow, MDbgValue value, DBTreeViewItem node )
        {
            string name = value.Name;
            
            try
            {
                // Assigned inside the delegate; if the delegate never runs, it stays null and no
                // item is added.
                DataElement data = null;
                debugWindow.CommandProcessor.ExecuteOnWorkerThreadIfStoppedAndBlock(
                    delegate( MDbgProcess process )
                    {
                        if( value.IsArrayType )
                        {
                            // For arrays the displayed value is the element count, so a
                            // five-element array named items gets the header "items(5)".
                            int size = value.GetArrayItems().Length;
                            data = new DataElement( TypeDefinition.Array, name, value.TypeName, size.ToString() );
                        }
                        else if( value.IsComplexType )
                        {
                            string values = FormatString( value );
                            data = new DataElement( TypeDefinition.Complex, name, value.TypeName, values );
                        }
                        else
                        {
                            string strValue = value.GetStringValue( false );
                            data = new DataElement( TypeDefinition.Simple, name, value.TypeName, strValue );
                        }
                    } );

                if( data != null )
                {
                    // The type name is shown only as a tooltip, while the header uses
                    // NameAndValue.
                    ToolTip type = new ToolTip() { Content = data.Type };
                    DBTreeViewItem item = new DBTreeViewItem() { Header = data.NameAndValue, ToolTip = type, Tag = value };
                    // Expandable items get a single placeholder child showing the value, so the
                    // tree view draws an expander; TryExpandNode replaces it with the real
                    // children on first expansion.
                    if( data.Definition == TypeDefinition.Array || data.Definition == TypeDefinition.Complex )
                    {
                        item.Expanding += OnItemExpanding;
                        DBTreeViewItem virtualItem = new DBTreeViewItem() { Header = data.Value };
                        item.Items.Add( virtualItem );
                    }
                    node.Items.Add( item );
                }
            }
            catch( System.Runtime.InteropServices.COMException ex )
            {
                Logger.LogException( ex, LogCategory.Debug );
            }
        }
        
        internal void TryExpandNode( DebuggerWindow debugWindow, DBTreeViewItem node )
        {
            // The Tag holds the value until the first expansion; once it is null, the cast yields
            // null and the method returns at once.
            var value = (MDbgValue)node.Tag;
            if( value == null )
                return;
            // Cleared before decomposing, so each node is decomposed at most once; if the
            // decomposition is empty, the placeholder stays and no retry happens.
            node.Tag = null;

            List<MDbgValue> values = DebugWindow.CommandProcessor.GetValueDecomposition( value );
            if( values == null || values.Count == 0 )
                return;

            // Removes the placeholder before the real children are added.
            node.Items.Clear();
            foreach( var v in values )
                TransformValue( debugWindow, v, node );
        }
        
        private string FormatString( MDbgValue value )
        {
            string values = string.Empty;
            // DateTime values use GetStringValue(1) and keep the text between the first '<' and
            // the next '>', so "a<b>c" splits into "a", "b", "c" and gives "b"; with no delimiter
            // the result is empty.
            if( value.TypeName == typeof(DateTime).ToString() )
            {
                string val = value.GetStringValue( 1 );
                string[] tokens = val.Split( new char[] { '<', '>' } );
                values = ( tokens.Length > 1 ) ? tokens[ 1 ] : string.Empty;
            }
            else
                values = value.GetStringValue( false );

            return values;
        }
        
        /// <summary>
        /// Fixed record of one value's category, name, type name and display text, used to build a
        /// tree item.
        /// </summary>
        public class DataElement
        {
            private TypeDefinition m_definition;
            private string m_name;
            private string m_type;
            private string m_value;

            public DataElement( TypeDefinition definition, string name, string type, string value )
            {
                m_definition = definition;
                m_name = name;
                m_type = type;
                m_value = value;
            }

            public TypeDefinition Definition
            {
                get { return m_definition; }
            }

            public string Name
            {
                get { return m_name; }
            }

            public string Type
            {
                get { return m_type; }
            }

            /// <summary>
            /// Header text in the form name(value); for example, name "x" and value "3" give
            /// "x(3)".
            /// </summary>
            public string NameAndValue
            {
                get { return m_name + "(" + m_value + ")"; }
            }

            public string Value
            {
                get { return m_value; }
            }
        }
    }
}
