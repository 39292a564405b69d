using System;

namespace GalviRa.Controls
{
    /// <summary>
    /// <para>Represents data for the file remove event</para>
    /// <note type="caution">Non Ixdalin use or compability with other libraries is not supported</note>
    /// </summary>
    public sealed class FileRemoveEventArgs : EventArgs
    {
        #region <Fields>
        
        /// <see cref="AbsolutePath"/>
        private String m_absolutePath;

        /// <see cref="IsRemoved"/>
        private Boolean m_isRemoved;
        
        #endregion

        #region <Constructors>
        
        /// <summary>
        /// Only code in this assembly creates these arguments, so the path is fixed for the event's
        /// lifetime and the removal flag always starts cleared.
        /// </summary>
        internal FileRemoveEventArgs(String absolutePath)
        {
            this.m_absolutePath = absolutePath;
            this.m_isRemoved = false;
        }
        
        #endregion

        #region <Properties>

        /// <summary>
        /// Gets the absolute path to the file to be removed
        /// </summary>
        public String AbsolutePath
        {
            get
            {
                return this.m_absolutePath;
            }
        }

        /// <summary>
        /// Gets or sets whether the file has been removed by the user outside of the control
        /// </summary>
        public Boolean IsRemoved
        {
            get
            {
                return this.m_isRemoved;
            }
            // A handler sets this to true once it has deleted the file itself; if left unset it
            // still reads false.
            set
            {
                this.m_isRemoved = value;
            }
        }

        #endregion
    }
}
