using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;

namespace GalviRa
{
    /// <summary>
    /// Contains assembly extension methods.
    /// </summary>
    public static class AssemblyExtensions
    {
        #region Methods

        /// <summary>
        /// Gets the version information about the file the assembly was loaded from.
        /// </summary>
        /// <param name="assembly">The assembly to get the information from.</param>
        /// <returns>
        /// A <see cref="FileVersionInfo" /> representing the version information about the file containing the specified assembly.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// If the specified <paramref name="assembly"/> is <c>null</c>.
        /// </exception>
        public static FileVersionInfo GetFileVersion(this Assembly assembly)
        {
            if (null == assembly)
            {
                throw new ArgumentNullException("assembly");
            }

            return FileVersionInfo.GetVersionInfo(assembly.Location);
        }

        /// <summary>
        /// Gets a string version “Major.Minor.Build” from the specified assembly.
        /// </summary>
        /// <param name="assembly">The assembly to get the version from.</param>
        /// <returns>
        /// A string that contains the major, minor and build information.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// If the specified <paramref name="assembly"/> is <c>null</c>.
        /// </exception>
        public static string GetVersionString(this Assembly assembly)
        {
            if (null == assembly)
            {
                throw new ArgumentNullException("assembly");
            }

            FileVersionInfo versionInfo = assembly.GetFileVersion();
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1:D2}.{2:D4}", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart);
        }

        /// <summary>
        /// Gets a string that contains the description of the specified assembly.
        /// </summary>
        /// <param name="assembly">The assembly to get the description from.</param>
        /// <returns>
        /// A string that contains the assembly description.
        /// If the assembly has no description, an empty string is returned.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// If the specified <paramref name="assembly"/> is <c>null</c>.
        /// </exception>
        public static string GetDescription(this Assembly assembly)
        {
            if (null == assembly)
            {
                throw new ArgumentNullException("assembly");
            }

            string description = string.Empty;

            object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
            if (attributes.Length > 0)
            {
                description = ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }

            return description;
        }

        /// <summary>
        /// Gets a string that contains the copyright of the specified assembly.
        /// </summary>
        /// <param name="assembly">The assembly to get the copyright from.</param>
        /// <returns>
        /// A string that contains the assembly copyright.
        /// If the assembly has no copyright, an empty string is returned.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// If the specified <paramref name="assembly"/> is <c>null</c>.
        /// </exception>
        public static string GetCopyright(this Assembly assembly)
        {
            if (null == assembly)
            {
                throw new ArgumentNullException("assembly");
            }

            string copyright = string.Empty;

            object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            if (attributes.Length > 0)
            {
                copyright = ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }

            return copyright;
        }

        /// <summary>
        /// Gets a string that contains the company name of the specified assembly.
        /// </summary>
        /// <param name="assembly">The assembly to get the company from.</param>
        /// <returns>
        /// A string that contains the assembly company name.
        /// If the assembly has no company name, an empty string is returned.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// If the specified <paramref name="assembly"/> is <c>null</c>.
        /// </exception>
        public static string GetCompany(this Assembly assembly)
        {
            if (null == assembly)
            {
                throw new ArgumentNullException("assembly");
            }

            string company = string.Empty;

            object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
            if (attributes.Length > 0)
            {
                company = ((AssemblyCompanyAttribute)attributes[0]).Company;
            }

            return company;
        }

        #endregion

    }

}
