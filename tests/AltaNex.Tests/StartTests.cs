using System.IO;
using AltaNex.NET;
using Xunit;

namespace AltaNex.Tests
{
    public class StartTests
    {
        [Fact]
        public void ConfigIsReadFromTheFileItIsSavedTo()
        {
            KMDCreate.LocalAppDirectory = Path.Combine(Path.GetTempPath(), "kmdcfg_" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(KMDCreate.LocalAppDirectory);
            QUABEZOConfig config = new QUABEZOConfig();
            config.DocumentDirectory = "/tmp/docs";
            config.SaveConfig();
            QUABEZOConfig read = new QUABEZOConfig();
            AltaNex.NET.DataStructure.XML.Deserialize<QUABEZOConfig>(KMDCreate.LocalAppDirectory + "\\KMDConfig.xml", ref read);
            Assert.Equal("/tmp/docs", read.DocumentDirectory);
        }
    }
}
