using System;
using System.Reflection;
using System.Reflection.Emit;
using Xunit;

namespace GalviRa.Tests
{
    /// <summary>
    /// Tests of <see cref="AssemblyExtensions"/>.
    /// </summary>
    public class AssemblyExtensionsTests
    {
        /// <summary>
        /// The library's own assembly gives the version set in its project file; an assembly gives the description, copyright
        /// and company set in its project file (read off this test assembly: under Mono the library's attributes can't be read,
        /// as its ThemeInfo attribute needs PresentationFramework).
        /// </summary>
        [Fact]
        public void AssemblyGivesTheInformationOfItsProjectFile()
        {
            // The expected string must be kept in step with the version in the library's project
            // file.
            Assert.Equal("1.02.0003", typeof(AssemblyExtensions).Assembly.GetVersionString());

            Assembly assembly = typeof(AssemblyExtensionsTests).Assembly;
            // These three strings come from the test project's own file, so they change with it,
            // not with the library.
            Assert.Equal("Tests of the GalviRa library.", assembly.GetDescription());
            Assert.Equal("Copyright © GalviRa tests", assembly.GetCopyright());
            Assert.Equal("GalviRa tests", assembly.GetCompany());
        }

        /// <summary>
        /// An assembly without the attributes gives empty strings.
        /// </summary>
        [Fact]
        public void AssemblyWithoutAttributesGivesEmptyStrings()
        {
            // A dynamic assembly built at run time carries no custom attributes, so every getter
            // must fall back to an empty string rather than null.
            Assembly assembly = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("Bare"), AssemblyBuilderAccess.Run);

            Assert.Equal(string.Empty, assembly.GetDescription());
            Assert.Equal(string.Empty, assembly.GetCopyright());
            Assert.Equal(string.Empty, assembly.GetCompany());
        }

        /// <summary>
        /// A null assembly throws.
        /// </summary>
        [Fact]
        public void NullAssemblyThrows()
        {
            Assert.Throws<ArgumentNullException>(() => AssemblyExtensions.GetVersionString(null));
            Assert.Throws<ArgumentNullException>(() => AssemblyExtensions.GetFileVersion(null));
            Assert.Throws<ArgumentNullException>(() => AssemblyExtensions.GetDescription(null));
            Assert.Throws<ArgumentNullException>(() => AssemblyExtensions.GetCopyright(null));
            Assert.Throws<ArgumentNullException>(() => AssemblyExtensions.GetCompany(null));
        }
    }
}
