/*
 * Checks that startup shows the main window and creates the local application and default project
 * folders, with AllowSymbolStix at 0 and ServiceMode off.
 */
using System.IO;
using AltaNex.NET;
using Xunit;

namespace AltaNex.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheMainWindowWithItsFoldersAndRunsUnlicensed()
        {
            MainForm form = TestApp.Form;
            Assert.True(TestApp.Ui(() => form.Visible));
            Assert.True(Directory.Exists(KMDCreate.LocalAppDirectory));
            Assert.True(Directory.Exists(KMDCreate.DefaultPrjPath));
            Assert.Equal(0, KMDCreate.AllowSymbolStix);
            Assert.False(KMDCreate.ServiceMode);
        }
    }
}
