using System.Windows;
using System.Windows.Media;

namespace GalviRa
{
    public static class Icons
    {
        #region Properties

        /// <summary>
        /// The document icon.
        /// </summary>
        public static Geometry Document
        {
            get
            {
                return (Geometry)Application.Current.FindResource("GalviRaDocumentIcon");
            }
        }

        /// <summary>
        /// The information icon.
        /// </summary>
        public static Geometry Information
        {
            get
            {
                return (Geometry)Application.Current.FindResource("GalviRaInformationIcon");
            }
        }

        /// <summary>
        /// The menu icon.
        /// </summary>
        public static Geometry Menu
        {
            get
            {
                return (Geometry)Application.Current.FindResource("GalviRaMenuIcon");
            }
        }

        /// <summary>
        /// The help icon.
        /// </summary>
        public static Geometry Help
        {
            get
            {
                return (Geometry)Application.Current.FindResource("GalviRaHelpIcon");
            }
        }

        /// <summary>
        /// The settings icon.
        /// </summary>
        public static Geometry Configuration
        {
            get
            {
                return (Geometry)Application.Current.FindResource("GalviRaConfigurationIcon");
            }
        }

        /// <summary>
        /// The support icon.
        /// </summary>
        public static Geometry Conversation
        {
            get
            {
                return (Geometry)Application.Current.FindResource("GalviRaConversationIcon");
            }
        }

        /// <summary>
        /// The document stack icon.
        /// </summary>
        public static Geometry DocumentStack
        {
            get
            {
                return (Geometry)Application.Current.FindResource("GalviRaDocumentStackIcon");
            }
        }

        /// <summary>
        /// Gets the graph icon.
        /// </summary>
        /// <value>
        /// The graph icon.
        /// </value>
        public static Geometry Graph
        {
            get
            {
                return (Geometry)Application.Current.FindResource("GalviRaGraphIcon");
            }
        }

        /// <summary>
        /// Gets the WarningErrorCircle icon.
        /// </summary>
        /// <value>
        /// The WarningErrorCircle icon.
        /// </value>
        public static Geometry WarningErrorCircle
        {
            get
            {
                return (Geometry)Application.Current.FindResource("GalviRaWarningErrorCircleIcon");
            }
        }

        /// <summary>
        /// Gets the search icon.
        /// </summary>
        /// <value>The search icon.</value>
        public static Geometry Search
        {
            get
            {
                return (Geometry)Application.Current.FindResource("GalviRaSearchIcon");
            }
        }

        /// <summary>
        /// Gets the folder icon.
        /// </summary>
        /// <value>The folder icon.</value>
        public static Geometry Folder
        {
            get
            {
                return (Geometry)Application.Current.FindResource("GalviRaFolderIcon");
            }
        }

        /// <summary>
        /// Gets the file icon.
        /// </summary>
        /// <value>The file icon.</value>
        public static Geometry File
        {
            get
            {
                return (Geometry)Application.Current.FindResource("GalviRaFileIcon");
            }
        }

        /// <summary>
        /// Gets the trash icon.
        /// </summary>
        /// <value>The trash icon.</value>
        public static Geometry Trash
        {
            get
            {
                return (Geometry)Application.Current.FindResource("GalviRaTrashIcon");
            }
        }
        #endregion

    }

}
