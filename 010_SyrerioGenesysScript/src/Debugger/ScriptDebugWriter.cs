/*
 * A string writer whose WriteLine(String) only passes the value through to the base writer.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace Syrerio.Genesys.Script.Debugger
{
    public class ScriptDebugWriter : StringWriter
    {
        public override void WriteLine(String value)
        {
            base.WriteLine(value);
        }
    }
}
