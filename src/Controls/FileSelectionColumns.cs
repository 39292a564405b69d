using System;

namespace GalviRa.Controls
{
    /// <summary>
    /// The columns of the file list of the <see cref="FileSelectionPage"/>.
    /// </summary>
    [Flags]
    public enum FileSelectionColumns
    {
        /// <summary>
        /// The column with the remove file button.
        /// </summary>
        Delete = 1,

        /// <summary>
        /// The file name column.
        /// </summary>
        Name = 2,

        /// <summary>
        /// The last modified time column.
        /// </summary>
        Date = 4,

        /// <summary>
        /// The file size column.
        /// </summary>
        Size = 8,

        /// <summary>
        /// All columns.
        /// </summary>
        All = Delete | Name | Date | Size
    }
}
