using System;
using System.Windows;
using System.Windows.Input;
using GalviRa.Controls;

namespace GalviRa.Example
{
    /// <summary>
    /// The example window: a file selection page, an on/off switch and an alert icon.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region <Constructors>

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow"/> class.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, OnFilesChosen));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, OnFilesChosen));

            this.fspFiles.Filter = "Text files|*.txt|All files|*.*";
            this.fspFiles.AcceptButtonCaption = "Open";
            this.fspFiles.AcceptButtonCommand = ApplicationCommands.Open;
            this.fspFiles.CancelButtonCaption = "Cancel";
            this.fspFiles.CancelButtonCommand = ApplicationCommands.Close;
            this.fspFiles.NameColumnHeader = "Name";
            this.fspFiles.DateColumnHeader = "Modified";
            this.fspFiles.SizeColumnHeader = "Size";
            this.fspFiles.FileRemoveRequest += OnFileRemoveRequest;
            this.fspFiles.Reset();
        }

        #endregion

        #region <Private Methods>

        /// <summary>
        /// Shows the chosen files when the accept or the cancel button is clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        private void OnFilesChosen(object sender, ExecutedRoutedEventArgs e)
        {
            MessageBox.Show(this, String.Join(Environment.NewLine, this.fspFiles.AbsoluteFileNames), ((RoutedUICommand)e.Command).Text);
        }

        /// <summary>
        /// Asks whether a file is to be taken off the list.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="FileRemoveEventArgs"/> instance containing the event data.</param>
        private void OnFileRemoveRequest(object sender, FileRemoveEventArgs e)
        {
            e.IsRemoved = MessageBoxResult.Yes == MessageBox.Show(this, "Take " + e.AbsolutePath + " off the list?", "Remove", MessageBoxButton.YesNo);
        }

        #endregion
    }
}
