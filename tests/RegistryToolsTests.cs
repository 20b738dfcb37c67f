/*
 * Tests that write and read real values under the current user's registry through RegistryTools.
 * They check that settings round-trip as text, that absent names read as null, and that the Run
 * entry can be added and deleted.
 */
using System;
using Xunit;
using YoutubeProject;

namespace YoutubeProject.Tests
{
    /// <summary>
    /// Settings and the Run at StartUp entry, read back the way MainWindow and SettingsWindow read
    /// them.
    /// </summary>
    public class RegistryToolsTests
    {
        private readonly RegistryTools regTools = new RegistryTools();

        [Fact]
        public void WrittenSettingsReadBackAsTheCallersReadThem()
        {
            regTools.Write("SaveTo", @"C:\Videos\");
            Assert.Equal(@"C:\Videos\", regTools.Read("SaveTo").ToString());

            // SettingsWindow writes CheckBox.IsChecked, a bool?.
            bool? isChecked = false;
            regTools.Write("Clipboard", isChecked);
            // A false value is stored as the text "False", which Convert.ToBoolean parses back to
            // false.
            Assert.False(Convert.ToBoolean(regTools.Read("Clipboard").ToString()));
            regTools.Write("Clipboard", (bool?)true);
            // The stored object goes straight to Convert.ToBoolean; it is a string, so it parses
            // the same way.
            Assert.True(Convert.ToBoolean(regTools.Read("Clipboard")));
        }

        [Fact]
        public void AbsentNameReadsAsNull()
        {
            // Read returns null whether the name or the whole settings key is missing.
            Assert.Null(regTools.Read("NeverWritten"));
        }

        [Fact]
        public void RunAtStartUpIsAddedAndDeleted()
        {
            regTools.AddRunAtStartUp();
            Assert.True(regTools.RunAtStartUpStatus());
            // DeleteValue is called with false, so deleting does not throw when no entry exists.
            regTools.DeleteRunAtStartUp();
            Assert.False(regTools.RunAtStartUpStatus());
        }
    }
}
