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
        /// The library's own assembly gives the version, description, copyright and company of its project file.
        /// </summary>
        [Fact]
        public void LibraryAssemblyGivesItsProjectInformation()
        {
            Assembly assembly = typeof(AssemblyExtensions).Assembly;

            Assert.Equal("1.02.0003", assembly.GetVersionString());
            Assert.Equal("Extension methods, attached properties, converters, theme resources and controls for WPF.", assembly.GetDescription());
            Assert.Equal("Copyright © GalviRa", assembly.GetCopyright());
            Assert.Equal("GalviRa", assembly.GetCompany());
        }

        /// <summary>
        /// An assembly without the attributes gives empty strings.
        /// </summary>
        [Fact]
        public void AssemblyWithoutAttributesGivesEmptyStrings()
        {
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
