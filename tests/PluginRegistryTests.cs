using System;
using Microsoft.Win32;
using Xunit;

namespace Quarevel.ExportPlugin.Tests
{
    // Each test starts from an empty store under this test assembly's own key and removes it afterwards.
    public class PluginRegistryTests : IDisposable
    {
        private const string TestKey = @"Software\ObtaZo.Tests";

        public PluginRegistryTests()
        {
            Registry.CurrentUser.DeleteSubKeyTree(TestKey, false);
            PluginRegistry.Initialize(GetType().Assembly);
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(TestKey, false);
        }

        [Fact]
        public void ValuesAreKeptForTheNextRun()
        {
            PluginRegistry.FileNamingScheme = 1;
            PluginRegistry.OutputFileFormat = 2;
            PluginRegistry.CustomSuffix = "_hdr";
            PluginRegistry.ReimportToC1 = true;
            PluginRegistry.QuarevelProPath = "/opt/QuarevelPro7";

            PluginRegistry.Initialize(GetType().Assembly);

            Assert.Equal(1, PluginRegistry.FileNamingScheme);
            Assert.Equal(2, PluginRegistry.OutputFileFormat);
            Assert.Equal("_hdr", PluginRegistry.CustomSuffix);
            Assert.True(PluginRegistry.ReimportToC1);
            Assert.Equal("/opt/QuarevelPro7", PluginRegistry.QuarevelProPath);
        }

        [Fact]
        public void EmptyStoreGivesDefaults()
        {
            Assert.Equal(0, PluginRegistry.FileNamingScheme);
            Assert.Equal(0, PluginRegistry.OutputFileFormat);
            Assert.Equal(string.Empty, PluginRegistry.CustomSuffix);
            Assert.False(PluginRegistry.ReimportToC1);
            Assert.Equal(string.Empty, PluginRegistry.QuarevelProPath);
        }
    }
}
