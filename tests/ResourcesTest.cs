/*
 * Loads the built WPF program from the test output folder, gathers every key in its compiled
 * resource stream, and checks that the main window's view and six button images are among them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using Xunit;

namespace Resolution_Editor.Tests
{
    public class ResourcesTest
    {
        /// <summary>
        /// The window opens only when the built program holds its view and every image that it asks for.
        /// </summary>
        [Fact]
        public void BuiltProgramHoldsTheWindowAndItsImages()
        {
            Assembly Program = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "Resolution Editor.exe"));
            HashSet<string> Names = new HashSet<string>();
            using (Stream Resources = Program.GetManifestResourceStream("Resolution Editor.g.resources"))
            {
                // GetManifestResourceStream returns null when no resource has that name, so the
                // test stops here instead of failing inside the reader.
                Assert.NotNull(Resources);
                using (ResourceReader Reader = new ResourceReader(Resources))
                {
                    IDictionaryEnumerator Entries = Reader.GetEnumerator();
                    while (Entries.MoveNext())
                    {
                        // Only the keys are kept; the checks below test membership alone.
                        Names.Add((string)Entries.Key);
                    }
                }
            }
            Assert.Contains("mainwindow.baml", Names);
            foreach (string Name in new[] { "Save", "HSave", "Exit", "HExit", "Minimize", "HMinimize" })
            {
                // The keys are stored in lowercase, so each name is lowered before matching; for
                // example, "HSave" becomes "resources/hsave.png".
                Assert.Contains(string.Format("resources/{0}.png", Name.ToLowerInvariant()), Names);
            }
        }
    }
}
