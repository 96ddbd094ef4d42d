/*
 * Reads the embedded resources compiled for this test class through ResourceHelper: strings and
 * objects by base name and key, the list of manifest resource names, and a raw stream. Lookups
 * that find nothing are expected to give null unless the caller asks for an exception.
 */
using System;
using System.IO;
using System.Resources;
using Xunit;

namespace Nordator.Utilities.Tests
{
    /// <summary>Reads the strings of ResourceHelperTests.resx, embedded under this class's name.</summary>
    public class ResourceHelperTests
    {
        [Fact]
        public void U31_NamesStreamsObjectsAndStringsOfEmbeddedResources()
        {
            var type = typeof(ResourceHelperTests);
            // The base name Texts and key Greeting resolve against the type's namespace, which is
            // why the raw reader below uses the full dotted key.
            Assert.Equal("Bom dia", ResourceHelper.GetResourceString(type, "Texts", "Greeting"));
            Assert.Equal("Bom dia", ResourceHelper.GetResourceObject(type, "Texts", "Greeting"));
            Assert.Contains("Nordator.Utilities.Tests.ResourceHelperTests.resources", ResourceHelper.GetResourceNames(type));

            // The stream is found by the short file name and read with ResourceReader to confirm
            // the stored entry is a string.
            using (var stream = ResourceHelper.GetResourceFile(type, "ResourceHelperTests.resources"))
            using (var reader = new ResourceReader(stream))
            {
                string kind;
                byte[] data;
                reader.GetResourceData("Nordator.Utilities.Tests.Texts.Greeting", out kind, out data);
                Assert.Equal("ResourceTypeCode.String", kind);
            }
        }

        [Fact]
        public void U31_MissingResourcesGiveNullOrThrowWhenAsked()
        {
            var type = typeof(ResourceHelperTests);
            // A missing key, or a type whose assembly lacks the resource, gives null. The file
            // lookup throws FileNotFoundException only when its third argument is false.
            Assert.Null(ResourceHelper.GetResourceString(type, "Texts", "Missing"));
            Assert.Null(ResourceHelper.GetResourceObject(typeof(NorleRen), "Texts", "Greeting"));
            Assert.Null(ResourceHelper.GetResourceString(typeof(NorleRen), "Texts", "Greeting"));
            Assert.Null(ResourceHelper.GetResourceFile(type, "missing.txt"));
            Assert.Throws<FileNotFoundException>(() => ResourceHelper.GetResourceFile(type, "missing.txt", false));
        }
    }
}
