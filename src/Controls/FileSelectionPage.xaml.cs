using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalviRa.Controls
{
	/// <summary>
	/// Page for selecting files and folders
	/// </summary>
	public sealed partial class FileSelectionPage : BasePage
	{
		#region private constants

		/// <summary>
		/// Name of the tree view item style
		/// </summary>
		private const string TREE_VIEW_ITEM_STYLE_NAME = "GalviRaTreeViewItem";

		/// <summary>
		/// Name of the list box item style
		/// </summary>
		private const string LIST_BOX_ITEM_STYLE_NAME = "GalviRaListBoxItem";

		/// <summary>
		/// String representing the directory up file item
		/// </summary>
		private const string DIRECTORY_UP_FILE_NAME = "..";

		#endregion

		#region private members

		/// <summary>
		/// Compares two file items with each other
		/// </summary>
		private static MulticolumnComparer s_sorter = new MulticolumnComparer(new Dictionary<string, IComparer>()
		{
			// NOTE: column names MUST be the same as the properties containing the values 
			{ "FileName", new FileNameComparer() },
			{ "LastModifiedTime", new LastModifiedTimeComparer() },
			{ "FileSize", new FileSizeComparer() }
		});

		/// <summary>
		/// Visibles the columns
		/// </summary>
		private FileSelectionColumns m_visibleColumns = FileSelectionColumns.All;

		/// <summary>
		/// Last folder set from outside
		/// </summary>
		private string m_setCurrentDirectory;

		/// <summary>
		/// Checks if given folder exists
		/// </summary>
		private bool m_checkDirectoryExists;

		/// <summary>
		/// Checks if given file exists
		/// </summary>
		private bool m_checkFileExists;

		/// <summary>
		/// If a file extension should be added
		/// </summary>
		private bool m_addExtension;

		/// <summary>
		/// If selection of folders is possible
		/// </summary>
		private bool m_allowFolderSelection = true;

		/// <summary>
		/// If file extensions are hidden in the view.
		/// </summary>
		private bool m_hideExtensions;

		/// <summary>
		/// Contains the hard coded special folders, the user wishes to have in his folder view. Paths will be added as roots in the TreeControl.
		/// </summary>
		private ICollection<Environment.SpecialFolder> m_specialFolders;

		/// <summary>
		/// Filter list.
		/// </summary>
		private ObservableCollection<FileFilter> m_filters = new ObservableCollection<FileFilter>();

		/// <summary>
		/// Folder list.
		/// </summary>
		private ObservableCollection<TreeViewItem> m_folders = new ObservableCollection<TreeViewItem>();

		/// <summary>
		/// Mapper: Path <=> Folder-item.
		/// </summary>
		private Dictionary<string, FolderItem> m_folderMap = new Dictionary<string, FolderItem>();

		/// <summary>
		/// List of files for the current folder.
		/// </summary>
		private ObservableCollection<FileItem> m_files = new ObservableCollection<FileItem>();

		/// <summary>
		/// Save for reactivate feature, removes the unused columns
		/// </summary>
		private List<GridViewColumn> m_removedColumns = new List<GridViewColumn>();


		/// <summary>The suggested file name.</summary>
		private string m_suggestedFileName;
		private string m_nameColumnHeader;
		private string m_dateColumnHeader;
		private string m_sizeColumnHeader;

		#endregion

		#region public

		/// <summary>
		/// Initializes a new instance of the <see cref="FileSelectionPage"/> class.
		/// </summary>
		public FileSelectionPage()
		{
			// Drives are found on a worker thread and each one is added through the dispatcher.
			// Those inserts cannot run while the UI thread is still in this constructor, so
			// m_folders is bound below before any drive arrives.
			CreateInitialFolderList();
			InitializeComponent();
			slvFiles.Sorter = FileSelectionPage.s_sorter;
			this.cmbFilters.ItemsSource = this.m_filters;
			this.tvFolders.ItemsSource = this.m_folders;
			this.slvFiles.ItemsSource = this.m_files;
			// FileRemoveRequest cannot have a subscriber yet, so the delete column is removed
			// here. It comes back only when UpdateFileColumns runs again, through VisibleColumns
			// or Reset.
			UpdateFileColumns();
		}

		/// <summary>
		/// Is fired when the user clicks on the remove file button of some file in the list.If no handler is subscribed to this event the button and the
		/// column the button belongs to are hidden.
		/// </summary>
		public event EventHandler<FileRemoveEventArgs> FileRemoveRequest;

		/// <summary>
		/// Gets or sets the accept button title
		/// </summary>
		public string AcceptButtonCaption
		{
			get { return (string)btnAccept.Content; }
			set { btnAccept.Content = value; }
		}

		/// <summary>
		/// Gets or sets the accept button command
		/// </summary>
		public ICommand AcceptButtonCommand
		{
			get { return this.btnAccept.Command; }
			set { this.btnAccept.Command = value; }
		}

		/// <summary>
		/// Returns or sets the cancel button caption
		/// </summary>
		public string CancelButtonCaption
		{
			get { return (string)this.btnCancel.Content; }
			set { this.btnCancel.Content = value; }
		}

		/// <summary>
		/// Gets or sets the cancel button command
		/// </summary>
		public ICommand CancelButtonCommand
		{
			get { return this.btnCancel.Command; }
			set { this.btnCancel.Command = value; }
		}

		/// <summary>
		/// Gets or sets user wished special folders. Paths will be added as roots in the TreeControl.
		/// </summary>
		public ICollection<Environment.SpecialFolder> SpecialFolders
		{
			get
			{
				return m_specialFolders;
			}

			set
			{
				// UpdateSpecialFolders needs the previous collection to work out what to add and
				// remove, so it runs before the field is overwritten. The tree change completes
				// asynchronously, after this setter has returned.
				UpdateSpecialFolders(m_specialFolders, value);
				m_specialFolders = value;
			}
		}

		/// <summary>Gets or sets the suggested file name.</summary>
		public string SuggestedFileName
		{
			get { return m_suggestedFileName; }
			set 
			{
				this.m_suggestedFileName = value;

				// With folder selection the text box holds the path including its directory.
				// Without it, the box holds only the file name, because AbsoluteFileNames then
				// joins the name with CurrentDirectory. Example: with extensions hidden,
				// "C:\Data\report.txt" shows as "C:\Data\report" or as "report". GetDirectoryName
				// and GetFileNameWithoutExtension return null for a null value, hence the
				// empty-string fallbacks.
				if (AllowFolderSelection)
				{
					if (HideExtensions)
					{
						tbFileNames.Text = Path.Combine(Path.GetDirectoryName(value) ?? String.Empty, Path.GetFileNameWithoutExtension(value) ?? String.Empty);
					}
					else
					{
						tbFileNames.Text = value;
					}
				}
				else
				{
					if (HideExtensions)
					{
						tbFileNames.Text = Path.GetFileNameWithoutExtension(value);
					}
					else
					{
						tbFileNames.Text = Path.GetFileName(value);
					}
				}

				// A blank suggestion leaves the tree as it is; otherwise its directory takes
				// precedence over CurrentDirectory.
				if (!String.IsNullOrWhiteSpace(this.m_suggestedFileName))
				{
					SelectDirectory(Path.GetDirectoryName(this.m_suggestedFileName));
				}
			}
		}

		/// <summary>
		/// Gets or sets the filter
		/// </summary>
		public string Filter
		{
			get
			{
				// Rebuilds the "name|patterns" form, with each filter's patterns joined by ';',
				// e.g. "Text|*.txt;*.log|All|*.*".
				return String.Join("|", this.m_filters.Select(f => string.Format(CultureInfo.InvariantCulture, "{0}|{1}", f.FilterName, string.Join(";", f.Filters))));
			}

			set
			{
				this.m_filters.Clear();

				if (!String.IsNullOrWhiteSpace(value))
				{
					// Empty segments are dropped before pairing, so the remaining parts must come
					// as name/patterns pairs. An odd count throws after the list has already been
					// cleared.
					var infos = value.Split(new [] {"|"}, StringSplitOptions.RemoveEmptyEntries);
					if (0 == infos.Length % 2)
					{
						for (var i = 0; i < infos.Length; i += 2)
						{
							this.m_filters.Add(new FileFilter(infos[i], infos[i + 1].Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries)));
						}
					}
					else
					{
						throw new ArgumentException("Invalid number of elements in filter string");
					}
				}

				// Whenever any filter exists, the first one is preselected so a filter is active.
				if (0 < this.m_filters.Count)
				{
					this.cmbFilters.SelectedIndex = 0;
				}

				// With one filter or none there is nothing to choose, so the combo box is
				// collapsed.
				this.cmbFilters.Visibility = (1 < this.m_filters.Count) ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Gets or sets the index to the selected filter
		/// </summary>
		public int FilterIndex
		{
			get { return this.cmbFilters.SelectedIndex; }
			set { this.cmbFilters.SelectedIndex = value; }
		}

		/// <summary>Gets or sets the currently selected dir.</summary>
		public string CurrentDirectory
		{		
			get 
			{
				string retval = String.Empty;

				// The folder selected in the tree wins. The value set from outside is returned
				// only while nothing is selected there, and it may be null.
				if (this.tvFolders.SelectedItem != null)
				{
					retval = ((FolderItem)this.tvFolders.SelectedItem).AbsolutePath;
				}
				else
				{
					retval = m_setCurrentDirectory;
				}

				return retval; 
			}

			set 
			{ 
				m_setCurrentDirectory = value;

				// While a suggested file name is set, its directory wins and this value is only
				// remembered. The getter falls back to it as long as no tree item is selected.
				if (String.IsNullOrWhiteSpace(SuggestedFileName))
				{
					SelectDirectory(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets if more then one file can be selected
		/// </summary>
		public bool Multiselect
		{
			get 
			{ 
				// Only Single counts as non-multiselect; Multiple is treated like Extended.
				return SelectionMode.Single != slvFiles.SelectionMode; 
			}

			set 
			{ 
				if (value) 
				{
					slvFiles.SelectionMode = SelectionMode.Extended;
				} 
				else
				{
					slvFiles.SelectionMode = SelectionMode.Single;
				}
			}
		}

		/// <summary>Gets or sets if <see cref="AbsoluteFileNames" /> should check if the files exist.</summary>
		public bool CheckFileExists
		{
			get { return m_checkFileExists; }
			set { m_checkFileExists = value; }
		}

		/// <summary>Gets or sets if <see cref="AbsoluteFileNames" /> should check if the directory exist.</summary>
		public bool CheckDirectoryExists
		{
			get { return m_checkDirectoryExists; }
			set { m_checkDirectoryExists = value; }
		}

		/// <summary>Gets or sets if <see cref="AbsoluteFileNames" /> should add a file extension if it does not already exist.</summary>
		public bool AddExtension
		{
			get { return m_addExtension; }
			set { m_addExtension = value; }
		}

		/// <summary>
		/// Gets if user input is ok
		/// </summary>
		public bool IsInputOk
		{
			get
			{
				// Mirrors the accept button, which only CheckFileNames enables; that method also
				// raises the change notification for this property.
				return this.btnAccept.IsEnabled;
			}
		}

		/// <summary>Gets absolute file names as string[]</summary>
		public string[] AbsoluteFileNames
		{
			get
			{
				// With AddExtension, the first pattern of the selected filter supplies the
				// extension to append. Path.GetExtension("*.txt") gives ".txt". "*.*" gives ".*",
				// which contains an invalid file name character and is dropped.
				string selectedExtension = null;
				var selectedFilter = this.cmbFilters.SelectedItem as FileFilter;
				if (null != selectedFilter)
				{
					// Files can have different extensions, but just using the first (if valid) gives best chances
					selectedExtension = Path.GetExtension(selectedFilter.Filters.FirstOrDefault());
					if (!IsValidFileExtension(selectedExtension))
					{
						selectedExtension = null;
					}
				}

				// Extensions of every filter, not only the selected one, are collected; a name
				// already ending in any of them keeps its own. Example: with filters "*.txt" and
				// "*.log" and "*.txt" selected, "notes" becomes "notes.txt" while "notes.log"
				// stays as it is. IsValidFileExtension accepts an empty extension. Every name ends
				// with the empty string, so a pattern without an extension, such as "*", stops any
				// extension from being added.
				var allExtensions = this.cmbFilters.Items.Cast<FileFilter>()
										 .SelectMany(ff => ff.Filters)
										 .Select(filter => Path.GetExtension(filter))
										 .Where(filter => IsValidFileExtension(filter))
										 .ToList();

				// The text box holds one or more names separated by Path.PathSeparator (';' on
				// Windows), the same separator OnFileSelectionChanged joins with. Names that
				// cannot be resolved are dropped, so the result can be shorter than the number of
				// entries, or empty.
				return
					tbFileNames.Text
							   .Split(new[] { Path.PathSeparator }, StringSplitOptions.RemoveEmptyEntries)
							   .Select(fn =>
								{
									var absoluteFileName = fn.Trim();

									try
									{
										if (AllowFolderSelection)
										{
											// Rooted names are kept as typed. Relative names
											// resolve against the shown directory, or against the
											// process working directory when there is none.
											if (!Path.IsPathRooted(absoluteFileName))
											{
												if (!String.IsNullOrEmpty(this.CurrentDirectory))
												{
													absoluteFileName = Path.Combine(this.CurrentDirectory, absoluteFileName);
												}
												else
												{
													absoluteFileName = Path.Combine(Environment.CurrentDirectory, absoluteFileName);
												}
											}
										}
										else
										{
											// Without folder selection only a bare file name is
											// accepted. A directory separator is an invalid file
											// name character, so "sub\x.txt" is rejected, and so
											// is a name that is only an extension, like ".txt". A
											// null CurrentDirectory makes Path.Combine throw
											// ArgumentNullException, which the ArgumentException
											// handler below also catches.
											var invalidFileChars = Path.GetInvalidFileNameChars();
											if (absoluteFileName.Any(ch => invalidFileChars.Contains(ch)) || String.IsNullOrWhiteSpace(Path.GetFileNameWithoutExtension(absoluteFileName)))
											{
												absoluteFileName = null;
											}
											else
											{
												// we only need the file name in case we don't allow selecting directories
												absoluteFileName = Path.Combine(this.CurrentDirectory, Path.GetFileName(absoluteFileName));
											}
										}
									}
									catch (PathTooLongException)
									{
										absoluteFileName = null;
									}
									catch (ArgumentException)
									{
										absoluteFileName = null;
									}

									// selectedExtension is null when no filter is selected or when
									// its first pattern has no usable extension; names then stay
									// unchanged.
									if ((null != absoluteFileName) && AddExtension && !String.IsNullOrWhiteSpace(selectedExtension))
									{
										if (0 == allExtensions.Where(e => absoluteFileName.EndsWith(e, StringComparison.OrdinalIgnoreCase)).Count())
										{
											absoluteFileName += selectedExtension;
										}
									}

									return absoluteFileName;
								})
							   .Where(af => null != af)
							   .ToArray();
			}
		}

		///<summary>Gets or sets if buttons should be visible</summary>
		public bool ShowButtons
		{
			get { return this.gdButtons.Visibility == Visibility.Visible; }
			set
			{
				if (value)
				{
					this.gdButtons.Visibility = Visibility.Visible;
				}
				else
				{
					this.gdButtons.Visibility = Visibility.Collapsed;
				}
			}
		}

		///<summary>Gets or sets if folders can be selected</summary>
		public bool AllowFolderSelection
		{
			get { return this.m_allowFolderSelection; }
			set
			{
				this.m_allowFolderSelection = value;

				if (this.m_allowFolderSelection)
				{
					this.cdFolders.MinWidth = 10.0;
					this.cdFolders.Width = new GridLength(1.0, GridUnitType.Star);
					this.cdSplitter.Width = new GridLength(1.0, GridUnitType.Auto);
					this.sbFiles.Margin = new Thickness(5.0, 0.0, 0.0, 0.0);
				}
				else
				{
					// MinWidth drops to zero together with the width, otherwise the folder column
					// would keep its 10 pixels. The file list margin is removed because the
					// splitter column collapses as well.
					this.cdFolders.MinWidth = 0.0;
					this.cdFolders.Width = new GridLength(0.0, GridUnitType.Pixel);
					this.cdSplitter.Width = new GridLength(0.0, GridUnitType.Pixel);
					this.sbFiles.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
				}
			}
		}

		/// <summary>
		/// Gets or sets if file extensions should be hidden in the view.
		/// </summary>
		public bool HideExtensions
		{
			get { return this.m_hideExtensions; }
			set { this.m_hideExtensions = value; }
		}

		/// <summary>
		/// Gets or sets the name of the name column
		/// </summary>
		public string NameColumnHeader
		{
			get
			{
				return this.m_nameColumnHeader;
			}
			set
			{
				if (this.m_nameColumnHeader != value)
				{
					this.m_nameColumnHeader = value;
					RaisePropertyChanged("NameColumnHeader");
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the date column
		/// </summary>
		public string DateColumnHeader
		{
			get
			{
				return this.m_dateColumnHeader;
			}

			set
			{
				if (this.m_dateColumnHeader != value)
				{
					this.m_dateColumnHeader = value;
					RaisePropertyChanged("DateColumnHeader");
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the file size column
		/// </summary>
		public string SizeColumnHeader
		{
			get
			{
				return this.m_sizeColumnHeader;
			}
			set
			{
				if (this.m_sizeColumnHeader != value)
				{
					this.m_sizeColumnHeader = value;
					RaisePropertyChanged("SizeColumnHeader");
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the hint text displayed in the file name textbox
		/// </summary>
		public string FileNameHintText
		{
			get { return this.tbFileNames.GetHintText(); }
			set { this.tbFileNames.SetHintText(value); }
		}

		/// <summary>
		/// Gets or sets which columns should be visible in the file selection page
		/// </summary>
		public FileSelectionColumns VisibleColumns
		{
			get
			{
				return this.m_visibleColumns;
			}
			set
			{
				if (this.m_visibleColumns != value)
				{
					this.m_visibleColumns = value;
					UpdateFileColumns();
				}
			}
		}

		/// <summary>
		/// Resets this instance.
		/// </summary>
		public void Reset()
		{
			// s_sorter is static and shared by every page, so clearing its sort descriptions
			// resets the sort order for all of them. After this the list is sorted by name,
			// ascending.
			FileSelectionPage.s_sorter.SortDescriptions.Clear();
			FileSelectionPage.s_sorter.SortDescriptions.Add(new SortDescription("FileName", ListSortDirection.Ascending));
			slvFiles.UnselectAll();

			// Re-assigning the stored value refills the text box and reselects its directory under
			// the current AllowFolderSelection and HideExtensions settings. CheckFileNames then
			// recomputes the accept button from that text.
			this.SuggestedFileName = m_suggestedFileName;
			CheckFileNames();
			UpdateFileColumns();
		}

		#endregion

		#region private

		/// <summary>
		/// Inserts folder item.
		/// </summary>
		/// <param name="items"></param>
		/// <param name="itemToInsert"></param>
		private static void InsertFolderItem(IList items, TreeViewItem itemToInsert)
		{
			// Keeps the list ordered: special-folder items (and items below them) come first,
			// sorted by header. The spacer goes after them, then the other folders sorted by path.
			// Both comparisons ignore case. A new item goes in before the first current item that
			// compares greater (positive delta); if none does, it is appended.
			var folderItemToInsert = itemToInsert as FolderItem;

			lock (items)
			{
				var handled = false;
				for (var i = 0; i < items.Count; i++)
				{
					var currentItem = items[i] as FolderItem;
					var delta = 0;

					// Against the spacer, or when inserting it: a special folder passes over the
					// spacer, while the spacer passes over special folders and stops before the
					// first ordinary folder.
					if ((null == currentItem) && (null != folderItemToInsert))
					{
						if (folderItemToInsert.IsSpecialFolder)
						{
							delta = -1;
						}
					}
					else if ((null != currentItem) && (null == folderItemToInsert))
					{
						if (currentItem.IsSpecialFolder)
						{
							delta = -1;
						}
						else
						{
							delta = 1;
						}
					}
					else if ((null != currentItem) && (null != folderItemToInsert))
					{
						if (currentItem.IsSpecialFolder && !folderItemToInsert.IsSpecialFolder)
						{
							delta = -1;
						}
						else if (!currentItem.IsSpecialFolder && folderItemToInsert.IsSpecialFolder)
						{
							delta = 1;
						}
					}

					if ((0 == delta) && (null != currentItem) && (null != folderItemToInsert))
					{
						if (currentItem.IsSpecialFolder)
						{
							delta = String.Compare((string)currentItem.Header, (string)folderItemToInsert.Header, StringComparison.OrdinalIgnoreCase);
						}
						else
						{
							delta = String.Compare(currentItem.AbsolutePath, folderItemToInsert.AbsolutePath, StringComparison.OrdinalIgnoreCase);
						}
					}

					// A FolderItem that compares equal by header or path counts as already present
					// and is not inserted again. This keeps a folder created by SelectDirectory
					// and the same folder found later by a background scan from being listed
					// twice.
					if ((0 == delta) && (null != currentItem) && (null != folderItemToInsert))
					{
						handled = true;
						break;
					}

					if (0 < delta)
					{
						items.Insert(i, itemToInsert);
						handled = true;
						break;
					}
				}

				if (!handled)
				{
					items.Add(itemToInsert);
				}
			}
		}

		/// <summary>
		/// Is the given path an UNC path?
		/// </summary>
		/// <param name="absolutePath">Path to check</param>
		/// <returns>true if UNC path</returns>
		private static bool IsUncPath(string absolutePath)
		{
			// Two leading separators, as in "\\server\share".
			return absolutePath.StartsWith(new string(Path.DirectorySeparatorChar, 2), StringComparison.Ordinal);
		}

		/// <summary>
		/// Changes the UI according to the new special folders.
		/// This may be long-running, so it is executed asynchronously
		/// </summary>
		/// <param name="oldFolders">Old special folders</param>
		/// <param name="newFolders">New special folders</param>
		private void UpdateSpecialFolders(ICollection<Environment.SpecialFolder> oldFolders, ICollection<Environment.SpecialFolder> newFolders)
		{
			// The difference between the old and new sets is worked out on a worker thread. Every
			// change to m_folders is sent to the UI thread through Dispatcher.Invoke, since the
			// tree is bound to it. Null on either side counts as an empty set.
			_ = Task.Factory.StartNew(() => 
			{
				List<Environment.SpecialFolder> foldersToRemove = null;
				if (null != oldFolders)
				{
					if (null != newFolders)
					{
						foldersToRemove = oldFolders.Except(newFolders).ToList();
					}
					else
					{
						foldersToRemove = oldFolders.ToList();
					}
				}

				List<Environment.SpecialFolder> foldersToAdd = null;
				if (null != newFolders)
				{
					if (null != oldFolders)
					{
						foldersToAdd = newFolders.Except(oldFolders).ToList();
					}
					else
					{
						foldersToAdd = newFolders.ToList();
					}
				}

				if (null != foldersToRemove && 0 < foldersToRemove.Count)
				{
					Dispatcher.Invoke(() => // remove from UI thread, where the folder list is changed
					{
						// The index advances only when nothing was removed, so consecutive matches
						// are all caught. The scan stops at the first item that is not a
						// FolderItem, the spacer, so only the special-folder block at the top is
						// examined.
						for (var i = 0; i < m_folders.Count; )
						{
							var folderItem = m_folders[i] as FolderItem;

							if (null == folderItem)
							{
								break;
							}

							if (foldersToRemove.Contains(folderItem.SpecialFolder))
							{
								m_folders.RemoveAt(i);
							}
							else
							{
								i++;
							}
						}

						if ((null == newFolders) || (0 == newFolders.Count))
						{
							// Once the new set is empty, every special-folder item above the
							// spacer has just been removed, which leaves the spacer at index 0.
							m_folders.RemoveAt(0); // remove spacer item
						}
					});

				}

				if ((null != foldersToAdd) && (0 < foldersToAdd.Count))
				{
					foreach (var folder in foldersToAdd)
					{
						Dispatcher.Invoke(() =>  // add to UI thread
							{
								var folderItem = new FolderItem(this, null, folder);

								// Environment.GetFolderPath returns an empty string for a special
								// folder that does not exist on this system; such folders get no
								// item.
								if (!String.IsNullOrWhiteSpace(folderItem.AbsolutePath))
								{
									InsertFolderItem(this.m_folders, folderItem);
								}
							});
					}

					// The spacer is added only when going from no special folders to some. A later
					// change that keeps at least one folder reuses the existing spacer.
					if ((null == oldFolders) || (0 == oldFolders.Count))
					{
						Dispatcher.Invoke(() => InsertFolderItem(this.m_folders, new TreeSpacerItem())); // add to UI thread // spacer to separate special folders
					}
				}
			});
		}

		/// <summary>
		/// Create a list of all drives at construction time, which is an asynchronous operation
		/// </summary>
		private void CreateInitialFolderList()
		{
			// Initialize directory list
			_ = Task.Factory.StartNew(() =>
			{
				// Only drives reporting ready are listed. Map keys are upper-cased invariantly so
				// lookups ignore case, and a drive already mapped, for instance by
				// SelectDirectory, is not added twice.
				foreach (var drive in DriveInfo.GetDrives().Where(di => di.IsReady))
				{
					Dispatcher.Invoke(() =>
					{
						var rootFolderItem = new DriveItem(this, drive);
						lock (this.m_folderMap)
						{
							if (!m_folderMap.ContainsKey(rootFolderItem.AbsolutePath.ToUpperInvariant()))
							{
								this.m_folderMap[rootFolderItem.AbsolutePath.ToUpperInvariant()] = rootFolderItem;
								InsertFolderItem(this.m_folders, rootFolderItem);
							}
						}
					});
				}
			});
		}

		/// <summary>
		/// Loads the files.
		/// </summary>
		/// <param name="path">The path.</param>
		private void LoadFiles(string path)
		{
			this.m_files.Clear();

			// Any listing error ends the load quietly; entries added before it stay in the list.
			try
			{
				if (AllowFolderSelection)
				{
					// Path.GetDirectoryName returns null for a root such as "C:\", so roots get no
					// ".." entry. The entry's path, e.g. "C:\Data\..", is normalized by FileInfo
					// to "C:\", which a double-click then opens.
					if ((null != Path.GetDirectoryName(path)))
					{
						this.m_files.Add(new FileItem(this, true, Path.Combine(path, DIRECTORY_UP_FILE_NAME)));
					}

					foreach (var directory in Directory.GetDirectories(path).OrderBy(s => s))
					{
						this.m_files.Add(new FileItem(this, true, directory));
					}
				}

				// Each pattern of the selected filter is listed in turn; with no filter selected,
				// every file is shown.
				var filter = this.cmbFilters.SelectedItem as FileFilter;
				if (null != filter)
				{
					foreach (var f in filter.Filters)
					{
						foreach (var file in Directory.GetFiles(path, f, SearchOption.TopDirectoryOnly).OrderBy(s => s))
						{
							this.m_files.Add(new FileItem(this, false, file));
						}
					}
				}
				else
				{
					foreach (var file in Directory.GetFiles(path, "*.*", SearchOption.TopDirectoryOnly).OrderBy(s => s))
					{
						this.m_files.Add(new FileItem(this, false, file));
					}
				}
			}
			catch (DirectoryNotFoundException)
			{
				// ignore not existing directories to keep the GUI running...
			}
			catch (IOException)
			{
				// ignore all other IO errors to keep the GUI running...
			}
			catch (UnauthorizedAccessException)
			{
				// ignore all other IO errors to keep the GUI running...
			}
		}

		/// <summary>
		/// Selects the directory.
		/// </summary>
		/// <param name="directoryToSelect">The directory to select.</param>
		private void SelectDirectory(string directoryToSelect)
		{
			try
			{
				// Relative input resolves against the directory currently shown; Path.Combine
				// returns the second argument unchanged when it is rooted. Trailing separators are
				// then stripped so the string matches the map keys. Example: "C:\Data\" becomes
				// "C:\Data".
				directoryToSelect = Path.GetFullPath(Path.Combine(CurrentDirectory ?? String.Empty, directoryToSelect));
				while (directoryToSelect.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase))
				{
					directoryToSelect = directoryToSelect.Remove(directoryToSelect.Length - 1);
				}

				// Stripping above turns a drive root into "C:", so it gets its separator back to
				// match the key its DriveItem was stored under. A UNC path like "\\server\share"
				// still contains separators and is left alone.
				if (!IsUncPath(directoryToSelect) && !directoryToSelect.Contains(Path.DirectorySeparatorChar))
				{
					directoryToSelect += Path.DirectorySeparatorChar;
				}

				// A path that names an existing file is not navigated to.
				if (Path.IsPathRooted(directoryToSelect) && !File.Exists(directoryToSelect))
				{
					FolderItem subFolder = null;

					// build new subtree of folder item leaves
					var currentDirectory = directoryToSelect;
					var parentDirectory = Path.GetDirectoryName(currentDirectory);

					// Walks from the target up toward its root. Each level not yet in m_folderMap
					// gets a new FolderItem, and the level created before it is hung under it. The
					// walk stops at the first level already known. If none is known, it ends with
					// currentDirectory at the root, whose parent is null. Example: with only "C:\"
					// known, selecting "C:\A\B" creates B, then A holding B, and leaves
					// currentDirectory at "C:\".
					while (null != parentDirectory)
					{
						// Dispatcher.Invoke runs the delegate synchronously, so the values it sets
						// in subFolder, currentDirectory and continueLoop are already visible on
						// the lines after the call.
						bool continueLoop = true;

						// Put UI code into dispatcher
						Dispatcher.Invoke(() =>
						{
							lock (this.m_folderMap)
							{
								if (!this.m_folderMap.ContainsKey(currentDirectory.ToUpperInvariant()))
								{
									var currentFolder = new FolderItem(this, null, currentDirectory);
									if (null != subFolder)
									{
										subFolder.ParentFolder = currentFolder;
										InsertFolderItem(currentFolder.Items, subFolder);
										currentFolder.IsExpanded = true;
									}

									this.m_folderMap.Add(currentDirectory.ToUpperInvariant(), currentFolder);

									subFolder = currentFolder;
								}
								else
								{
									FolderItem currentItem = null;
									if (null != subFolder)
									{
										InsertFolderItem(this.m_folderMap[currentDirectory.ToUpperInvariant()].Items, subFolder);
										subFolder.ParentFolder = this.m_folderMap[currentDirectory.ToUpperInvariant()];
										currentItem = this.m_folderMap[currentDirectory.ToUpperInvariant()];
									}
									else
									{
										// With no new child to attach, the known item is the
										// target itself, so only its ancestors need expanding.
										currentItem = this.m_folderMap[currentDirectory.ToUpperInvariant()].ParentFolder;
									}

									while (null != currentItem) 
									{
										currentItem.IsExpanded = true;
										currentItem = currentItem.ParentFolder;
									}

									// Clearing currentDirectory tells the code below that the new
									// chain is joined to a known item, so no root item has to be
									// looked up or created.
									currentDirectory = null;
									continueLoop = false;
								}
							}
						});

						if (!continueLoop)
						{
							break;
						}

						currentDirectory = parentDirectory;
						parentDirectory = Path.GetDirectoryName(currentDirectory);
					}

					// existing folder item
					if (null != currentDirectory)
					{
						// Reached only when the walk ran up to a root, e.g. "C:\" or a UNC share
						// such as "\\server\share". The new subtree still has to be hung under an
						// item for that root.
						FolderItem rootFolderItem = null;

						// Distinguish UNC path
						if (IsUncPath(currentDirectory))
						{
							// Strips the last segment: "\\server\share" gives the server item
							// "\\server", which becomes a top-level item holding the share.
							var serverName = currentDirectory.Remove(currentDirectory.LastIndexOf(Path.DirectorySeparatorChar));
							FolderItem serverItem = null;

							Dispatcher.Invoke(() =>
							{
								lock (this.m_folderMap)
								{
									if (!this.m_folderMap.ContainsKey(serverName.ToUpperInvariant()))
									{
										serverItem = new FolderItem(this, null, serverName);
										this.m_folderMap.Add(serverName.ToUpperInvariant(), serverItem);

										InsertFolderItem(this.m_folders, serverItem);
									}
									else
									{
										serverItem = this.m_folderMap[serverName.ToUpperInvariant()];
									}

									serverItem.IsExpanded = true;

									if (!this.m_folderMap.ContainsKey(currentDirectory.ToUpperInvariant()))
									{
										rootFolderItem = new FolderItem(this, serverItem, currentDirectory);
										InsertFolderItem(serverItem.Items, rootFolderItem);
									}
									else
									{
										rootFolderItem = this.m_folderMap[currentDirectory.ToUpperInvariant()];
									}
								}
							});
						}
						else
						{
							Dispatcher.Invoke(() =>
							{
								lock (this.m_folderMap)
								{
									if (!this.m_folderMap.ContainsKey(currentDirectory.ToUpperInvariant()))
									{
										var driveInfo = new DriveInfo(currentDirectory);
										rootFolderItem = new DriveItem(this, driveInfo);
										InsertFolderItem(this.m_folders, rootFolderItem);
									}
									else
									{
										rootFolderItem = this.m_folderMap[currentDirectory.ToUpperInvariant()];
									}
								}
							});
						}

						// Add root
						if (null != subFolder)
						{
							Dispatcher.Invoke(() =>
							{
								lock (this.m_folderMap)
								{
									rootFolderItem.IsExpanded = true;
									subFolder.ParentFolder = rootFolderItem;
									InsertFolderItem(rootFolderItem.Items, subFolder);
									if (!this.m_folderMap.ContainsKey(currentDirectory.ToUpperInvariant()))
									{
										this.m_folderMap.Add(currentDirectory.ToUpperInvariant(), rootFolderItem);
									}
								}
							});
						}
					}

					// current folder item exists
					lock (this.m_folderMap)
					{
						// The item is selected only when the target's path is a key in the map.
						// Keys are upper-cased invariantly, so the lookup ignores case. Setting
						// IsSelected makes the item the tree's selected item, which
						// CurrentDirectory then returns.
						if (this.m_folderMap.ContainsKey(directoryToSelect.ToUpperInvariant()))
						{
							this.m_folderMap[directoryToSelect.ToUpperInvariant()].IsSelected = true;
						}
					}
				}
			}
			catch (ArgumentException)
			{
				// ignore invalid path names... 
			}
			catch (UnauthorizedAccessException)
			{
				// ignore invalid path names... 
			}
		}

		/// <summary>Checks <see cref="AbsoluteFileNames" /> and enables buttons depending on <see cref="CheckFileExists" />, <see cref="CheckDirectoryExists" /> and <see cref="Multiselect" />.</summary>
		private void CheckFileNames()
		{
			// Starts disabled, so any path that does not reach an explicit enable, including an
			// exception, leaves the accept button off.
			this.btnAccept.IsEnabled = false;

			if (!String.IsNullOrWhiteSpace(this.tbFileNames.Text))
			{
				var tmpAbsoluteFileNames = this.AbsoluteFileNames;

				// Check if files of filenames or containing directory exist.
				// Disable OK button if not.
				if (this.Multiselect)
				{
					// In multiselect mode every name must pass, and an empty result keeps the
					// button disabled. Without CheckFileExists or CheckDirectoryExists, a name is
					// refused only when it names an existing directory.
					if (0 < tmpAbsoluteFileNames.Length)
					{
						var enableOk = true;
						foreach (var file in tmpAbsoluteFileNames)
						{
							try
							{
								if (this.CheckFileExists)
								{
									enableOk = File.Exists(file);
								}
								else if (this.CheckDirectoryExists)
								{
									enableOk = Directory.Exists(Path.GetDirectoryName(file));
								}
								else
								{
									if (Directory.Exists(file))
									{
										enableOk = false;
									}
								}
							}
							catch (PathTooLongException)
							{
								enableOk = false;
							}
							catch (ArgumentException)
							{
								enableOk = false;
							}

							if (!enableOk)
							{
								break;
							}
						}

						this.btnAccept.IsEnabled = enableOk;
					}
				}
				else if (1 == tmpAbsoluteFileNames.Length)
				{
					// In single mode exactly one resolved name is required; several names or none
					// keep the button disabled.
					try
					{
						if (this.CheckFileExists)
						{
							this.btnAccept.IsEnabled = File.Exists(tmpAbsoluteFileNames[0]);
						}
						else if (this.CheckDirectoryExists)
						{
							this.btnAccept.IsEnabled = Directory.Exists(Path.GetDirectoryName(tmpAbsoluteFileNames[0]));
						}
						else
						{
							this.btnAccept.IsEnabled = !Directory.Exists(tmpAbsoluteFileNames[0]);
						}
					}
					catch (PathTooLongException)
					{
					}
					catch (ArgumentException)
					{
					}
				}
			}

			// Raised on every check, even when the state did not change.
			RaisePropertyChanged("IsInputOk");
		}

		/// <summary>
		/// Check if the file extension has only valid characters
		/// </summary>
		/// <param name="extension">The file extension to check</param>
		/// <returns>true if valid characters are conatined</returns>
		private static bool IsValidFileExtension(string extension)
		{
			// Null, empty or blank extensions count as valid; callers that need a real extension
			// check for that themselves.
			var valid = true;

			if (!String.IsNullOrWhiteSpace(extension))
			{
				var invalidChars = Path.GetInvalidFileNameChars();
				valid = extension.All(ch => !invalidChars.Contains(ch));
			}

			return valid;
		}

		/// <summary>
		/// Update the visibility of the file columns
		/// </summary>
		private void UpdateFileColumns()
		{
			var gridView = this.slvFiles.View as GridView;

			// The order of the calls below is the column order. currentPosition counts the visible
			// columns handled so far, so a returning column goes right after the visible ones
			// before it. Example: with Delete hidden, re-showing Date puts it at index 1, after
			// Name. The delete column needs both its flag and a subscriber to FileRemoveRequest.
			var currentPosition = 0;

			// add/remove file selection column
			UpdateFileColumn(gridView, this.gvcDelete, this.VisibleColumns.HasFlag(FileSelectionColumns.Delete) && (null != this.FileRemoveRequest), ref currentPosition);
			UpdateFileColumn(gridView, this.gvcName, this.VisibleColumns.HasFlag(FileSelectionColumns.Name), ref currentPosition);
			UpdateFileColumn(gridView, this.gvcLastModifiedTime, this.VisibleColumns.HasFlag(FileSelectionColumns.Date), ref currentPosition);
			UpdateFileColumn(gridView, this.gvcFileSize, this.VisibleColumns.HasFlag(FileSelectionColumns.Size), ref currentPosition);
		}

		/// <summary>
		/// Insert or remove a column from the file columns
		/// </summary>
		/// <param name="gridView">The gridview to add the column to</param>
		/// <param name="column">The column to handle</param>
		/// <param name="visible">if set to <c>true</c> [visible].</param>
		/// <param name="currentPosition">The requested position</param>
		private void UpdateFileColumn(GridView gridView, GridViewColumn column, bool visible, ref int currentPosition)
		{
			if (visible)
			{
				// Only a column this method removed earlier is inserted back. A column still in
				// the grid is not added twice, but it still advances the position.
				if (m_removedColumns.Remove(column))
				{
					gridView.Columns.Insert(currentPosition, column);
				}
				currentPosition++;
			}
			else
			{
				// The removed column object is kept in m_removedColumns, so it can be restored
				// with its settings.
				if (gridView.Columns.Contains(column))
				{
					m_removedColumns.Add(column);
					gridView.Columns.Remove(column);
				}
			}
		}

		/// <summary>
		/// Called when [file selection changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The instance containing the event data.</param>
		private void OnFileSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// workaround for .Net issue http://connect.microsoft.com/VisualStudio/feedback/details/701155/wpf-listview-does-not-deselect-clicked-item-if-it-doesnt-match-selectionmode
			// - clicked directory is not filtered out by SelectionMode-setting!?
			// look at text tbFileNames that does not match the selected folder
			foreach (FileItem fileItem in e.AddedItems)
			{
				// Directories are taken out of the selection again; they are opened by
				// double-click, not chosen as results.
				if (fileItem.IsDirectory)
				{
					if (this.Multiselect)
					{
						this.slvFiles.SelectedItems.Remove(fileItem);
					}
					else
					{
						this.slvFiles.SelectedItem = null;
					}
				}
			}

			// One item gives its full path with folder selection, else its display name. Several
			// give display names joined by Path.PathSeparator, which AbsoluteFileNames splits
			// again and resolves against CurrentDirectory. No selection leaves the text empty.
			if (1 == this.slvFiles.SelectedItems.Count)
			{
				if (this.AllowFolderSelection)
				{
					this.tbFileNames.Text = ((FileItem)this.slvFiles.SelectedItems[0]).AbsolutePath;
				}
				else
				{
					this.tbFileNames.Text = ((FileItem)this.slvFiles.SelectedItems[0]).FileName;
				}
			}
			else
			{
				this.tbFileNames.Text = String.Join(Path.PathSeparator.ToString(), this.slvFiles.SelectedItems.Cast<FileItem>().Select(fi => fi.FileName).ToArray());
			}
		}

		/// <summary>
		/// Called when [filter selection changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The instance containing the event data.</param>
		private void OnFilterSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Reloads the shown folder with the newly selected patterns; with no folder selected
			// there is nothing to list.
			var folderItem = this.tvFolders.SelectedItem as FolderItem;
			if (null != folderItem)
			{
				LoadFiles(folderItem.AbsolutePath);
			}
		}

		/// <summary>
		/// Called when [folders selection changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The instance containing the event data.</param>
		private void OnFoldersSelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			var folderItem = e.NewValue as FolderItem;
			if (null != folderItem)
			{
				folderItem.BringIntoView();
				LoadFiles(folderItem.AbsolutePath);
			}
		}

		/// <summary>
		/// Called when [file names key down].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The instance containing the event data.</param>
		private void OnFileNamesKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				// On Return, the input is accepted if it validates. Otherwise, if it names an
				// existing directory relative to CurrentDirectory, that directory is opened; the
				// text is cleared either way.
				CheckFileNames();

				if (this.btnAccept.IsEnabled)
				{
					if ((null != this.btnAccept.Command) && this.btnAccept.Command.CanExecute(null))
					{
						this.btnAccept.Command.Execute(null);
					}
				}
				else
				{
					try
					{
						// A rooted entry replaces CurrentDirectory in Path.Combine. A null
						// CurrentDirectory throws ArgumentNullException, which is caught as an
						// ArgumentException.
						var directoryName = Path.Combine(this.CurrentDirectory, this.tbFileNames.Text);
						if (this.AllowFolderSelection && Directory.Exists(directoryName))
						{
							SelectDirectory(directoryName);
						}
					}
					catch (PathTooLongException)
					{
					}
					catch (ArgumentException)
					{
					}

					this.tbFileNames.Text = String.Empty;
				}
			}
			else
			{
				// Other keys go on to the page's own key handling.
				this.OnKeyDown(e);
			}
		}

		/// <summary>
		/// Called when [file names text changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The instance containing the event data.</param>
		private void OnFileNamesTextChanged(object sender, TextChangedEventArgs e)
		{
			CheckFileNames();
		}

		/// <summary>
		/// Called when [file mouse double click].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The instance containing the event data.</param>
		private void OnFileMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			var listViewItem = sender as ListViewItem;
			// Only left double-clicks count. A directory, including "..", is opened; a file
			// triggers the accept command.
			if ((null != listViewItem) && MouseButton.Left == e.ChangedButton)
			{
				var item = (FileItem)listViewItem.DataContext;
				if (item.IsDirectory)
				{
					// select new directory
					SelectDirectory(item.AbsolutePath);
				}
				else if ((null != this.btnAccept.Command) && this.btnAccept.Command.CanExecute(null))
				{
					this.btnAccept.Command.Execute(null);
				}
			}
		}

		/// <summary>
		/// Called when the user clicks on the remove file button.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event args</param>
		private void OnRemoveFileClicked(object sender, RoutedEventArgs e)
		{
			if (this.FileRemoveRequest != null)
			{
				// The button's Tag holds its FileItem. Directories are never passed on for
				// removal, and the item leaves the list only when a handler sets IsRemoved.
				var removedItem = (FileItem)((Button)sender).Tag;
				if (!removedItem.IsDirectory)
				{
					var args = new FileRemoveEventArgs(removedItem.AbsolutePath);

					FileRemoveRequest(this, args);

					if (args.IsRemoved)
					{
						this.m_files.Remove(removedItem);
					}
				}
			}
		}

		#endregion

		#region private class

		/// <summary>
		/// Directories sort before files; within each group, names compare in the current culture.
		/// </summary>
		private class FileNameComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				var fileItemX = (FileItem)x;
				var fileItemY = (FileItem)y;

				var retval = 0;

				if (fileItemX.IsDirectory)
				{
					if (fileItemY.IsDirectory)
					{
						retval = String.Compare(fileItemX.FileName, fileItemY.FileName, StringComparison.CurrentCulture);
					}
					else
					{
						retval = -1;
					}
				}
				else
				{
					if (fileItemY.IsDirectory)
					{
						retval = 1;
					}
					else
					{
						retval = String.Compare(fileItemX.FileName, fileItemY.FileName, StringComparison.CurrentCulture);
					}
				}

				return retval;
			}
		}

		private class LastModifiedTimeComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				var fileItemX = (FileItem)x;
				var fileItemY = (FileItem)y;

				return fileItemX.LastModifiedTime.CompareTo(fileItemY.LastModifiedTime);
			}
		}

		/// <summary>
		/// Directories report size 0, see FileItem.FileSize.
		/// </summary>
		private class FileSizeComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				var fileItemX = (FileItem)x;
				var fileItemY = (FileItem)y;

				return fileItemX.FileSize.CompareTo(fileItemY.FileSize);
			}
		}

		/// <summary>
		/// Wrapper class for file filters.
		/// </summary>
		private class FileFilter
		{
			/// <summary>
			/// Filter name.
			/// </summary>
			private string m_filterName;

			/// <summary>
			/// Filter list.
			/// </summary>
			private ICollection<string> m_filters;

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="filterName"></param>
			/// <param name="filters"></param>
			public FileFilter(string filterName, ICollection<string> filters)
			{
				this.m_filterName = filterName;
				this.m_filters = filters;
			}

			/// <summary>
			/// Get filter name.
			/// </summary>
			public string FilterName
			{
				get
				{
					return this.m_filterName;
				}
			}

			/// <summary>
			/// Get the filter list.
			/// </summary>
			public ICollection<string> Filters
			{
				get
				{
					return this.m_filters;
				}
			}

			/// <summary>
			/// Read only property to stuff combobox.
			/// </summary>
			public string DisplayText
			{
				get
				{
					string displayText = null;
					// For right-to-left cultures the patterns come first, in reverse order: "Text
					// (*.txt;*.log)" becomes "(*.log;*.txt) Text".
					if (CultureInfo.CurrentCulture.TextInfo.IsRightToLeft)
					{
						displayText = "(" + String.Join(";", Filters.Reverse().ToArray()) + ") " + this.FilterName;
					}
					else
					{
						displayText = this.FilterName + " (" + String.Join(";", Filters.ToArray()) + ")";
					}

					return displayText;
				}
			}
		}

		/// <summary>
		/// TreeViewItem that is empty and not clickable
		/// </summary>
		private class TreeSpacerItem : TreeViewItem
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="FileSelectionPage.TreeSpacerItem"/> class.
			/// </summary>
			public TreeSpacerItem()
			{
				// It is not hit-testable, so it cannot be clicked or selected. It is not a
				// FolderItem either, which is how InsertFolderItem and UpdateSpecialFolders
				// recognize the end of the special-folder block.
				this.Header = null;
				this.IsHitTestVisible = false;
			}
		}

		/// <summary>
		/// TreeViewItem that represents a folder
		/// </summary>
		private class FolderItem : TreeViewItem
		{
			/// <summary>
			/// The file selection page
			/// </summary>
			private FileSelectionPage m_page;

			/// <summary>
			/// Parent folder
			/// </summary>
			private FolderItem m_parent;

			/// <summary>
			/// Indicates whether the item is a special folder or part of its subtree
			/// </summary>
			private bool m_isSpecialFolder;
			
			/// <summary>
			/// Folder path
			/// </summary>
			private string m_path;

			/// <summary>
			/// Special folder
			/// </summary>
			private Environment.SpecialFolder m_specialFolder;

			/// <summary>
			/// Initializes a new instance of the <see cref="FileSelectionPage.FolderItem"/> class.
			/// </summary>
			/// <param name="page">The page.</param>
			/// <param name="parent">The parent folder</param>
			/// <param name="path">The path.</param>
			public FolderItem(FileSelectionPage page, FolderItem parent, string path)
			{
				// m_path must be set before ParentFolder, whose setter builds the header from it.
				// ParentFolder in turn must come before CreateSubItems, which checks the parent.
				m_page = page;
				m_isSpecialFolder = false;
				m_path = path;

				this.ParentFolder = parent;
				this.Style = (Style)FindResource(TREE_VIEW_ITEM_STYLE_NAME);
				CreateSubItems();
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="FileSelectionPage.FolderItem"/> class.
			/// </summary>
			/// <param name="page">The page.</param>
			/// <param name="parent">The parent folder</param>
			/// <param name="specialFolder">The special folder</param>
			public FolderItem(FileSelectionPage page, FolderItem parent, Environment.SpecialFolder specialFolder)
			{
				// m_specialFolder must likewise be set before ParentFolder, which looks up the
				// shell display name for a top-level special folder.
				m_page = page;
				m_isSpecialFolder = true;
				m_path = Environment.GetFolderPath(specialFolder);
				m_specialFolder = specialFolder;

				this.ParentFolder = parent;
				this.Style = (Style)FindResource(TREE_VIEW_ITEM_STYLE_NAME);
				CreateSubItems();
			}

			/// <summary>
			/// Gets the parent folder.
			/// </summary>
			/// <value>
			/// The parent folder.
			/// </value>
			public FolderItem ParentFolder
			{
				get 
				{ 
					return m_parent; 
				}

				set
				{
					m_parent = value;

					// The header is normally the last path segment ("C:\Data\Reports" shows
					// "Reports"). A root has no segment, so it shows its whole path, as does a
					// top-level UNC item. A top-level special folder shows the shell display name,
					// keeping the last segment if SHGetFileInfo returns zero.
					string folder = Path.GetFileName(m_path);
					if (String.IsNullOrWhiteSpace(folder) || ((null == m_parent) && IsUncPath(m_path)))
					{
						folder = AbsolutePath;
					}
					else if ((null == m_parent) && IsSpecialFolder)
					{
						NativeMethods.SHFILEINFO shinfo = new NativeMethods.SHFILEINFO();

						// The struct goes in with its marshalled size and only the DisplayName
						// flag is requested; a nonzero return means szDisplayName was filled.
						if (IntPtr.Zero != NativeMethods.SHGetFileInfo(Environment.GetFolderPath(m_specialFolder), NativeMethods.FILE_ATTRIBUTE_NORMAL, ref shinfo, (uint)Marshal.SizeOf(shinfo), NativeMethods.SHGFI.DisplayName))
						{
							folder = shinfo.szDisplayName;
						}
					}

					this.Header = folder;
				}
			}

            /// <summary>
            /// Returns true if inhertits from specialFolder. 
            /// </summary>
			public bool IsSpecialFolder
			{
				get
				{
					// Taken from the top of the parent chain, so folders below a special folder
					// sort within the special-folder block in InsertFolderItem.
					var retval = m_isSpecialFolder;
					if (null != this.ParentFolder)
					{
						retval = this.ParentFolder.IsSpecialFolder;
					}

					return retval;
				}
			}

			/// <summary>
			/// Gets the special folder
			/// </summary>
			public Environment.SpecialFolder SpecialFolder
			{
				get 
				{ 
					return m_specialFolder; 
				}
			}

			/// <summary>
			/// Gets the absolute path.
			/// </summary>
			/// <value>
			/// The absolute path.
			/// </value>
			public string AbsolutePath
			{
				get
				{
					return m_path;
				}
			}

			/// <summary>
			/// Creates the sub items.
			/// </summary>
			private void CreateSubItems()
			{
				// Subfolders are read lazily, only for a top-level item or a child of an expanded
				// item. Expanding an item scans its children's subfolders, one level ahead of what
				// is visible.
				if ((null == this.m_parent) ||  this.m_parent.IsExpanded)
				{
					_ = Task.Factory.StartNew(() =>
					{
						try
						{
							// A failure ends the scan quietly; subfolders already added stay.
							var subFolders = Directory.GetDirectories(this.AbsolutePath);
							for (int c = 0; c < subFolders.Length; c++)
							{
								var subFolder = subFolders[c];
								{
									FolderItem folderItem = null;
									// Tree items must be created on the UI thread. The map is
									// updated from the worker under its lock, and the first item
									// registered for a path keeps the entry.
									Dispatcher.Invoke(() => { folderItem = new FolderItem(m_page, this, subFolder); } );

									lock (this.m_page.m_folderMap)
									{
										if (!this.m_page.m_folderMap.ContainsKey(subFolder.ToUpperInvariant()))
										{
											this.m_page.m_folderMap.Add(subFolder.ToUpperInvariant(), folderItem);
										}
									}

									Dispatcher.Invoke(() =>
										{
											InsertFolderItem(this.Items, folderItem);
										});
								}
							}
						}
						catch (ArgumentException)
						{
							// Directory got removed
						}
						catch (IOException)
						{
							// Directory or drive got removed
						}
						catch (UnauthorizedAccessException)
						{
							// No permission to read directory content
						}
					});
				}
			}

			/// <summary>
			/// When overridden in a derived class, is invoked whenever the <see cref="E:System.Windows.Controls.TreeViewItem.Expanded" /> routed event reaches this class in its route. Implement this method to add class handling for this event.
			/// </summary>
			/// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> that contains the event data.</param>
			protected override void OnExpanded(RoutedEventArgs e)
			{
				base.OnExpanded(e);

				// A FolderItem's Items only ever receive FolderItems, so the cast holds. Expanding
				// again rescans, and InsertFolderItem skips paths already present.
				foreach (var subItem in this.Items)
				{
					((FolderItem)subItem).CreateSubItems();
				}
			}
		}

		/// <summary>
		/// Folder item representing a drive, labelled with its volume label
		/// </summary>
		private class DriveItem : FolderItem
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="FileSelectionPage.DriveItem"/> class.
			/// </summary>
			/// <param name="page">The page.</param>
			/// <param name="driveInfo">The drive info.</param>
			public DriveItem(FileSelectionPage page, DriveInfo driveInfo)
				: base(page, null, driveInfo.RootDirectory.FullName)
			{
				// The base constructor already set the header to the path; a trimmed volume label
				// is appended, as in "C:\ [Label]". Reading the label can throw for a drive that
				// is not ready or not accessible, and then the path alone is shown.
				try
				{
					if (String.IsNullOrWhiteSpace(driveInfo.VolumeLabel))
					{
						Header = AbsolutePath;
					}
					else
					{
						Header = String.Format(CultureInfo.CurrentCulture, "{0} [{1}]", AbsolutePath, driveInfo.VolumeLabel.Trim());
					}
				}
				catch (IOException)
				{
					Header = AbsolutePath;
				}
				catch (SecurityException)
				{
					Header = AbsolutePath;
				}
				catch (UnauthorizedAccessException)
				{
					Header = AbsolutePath;
				}
			}
		}

		/// <summary>
		/// Represents one file for the list box.
		/// </summary>
		private class FileItem
		{
			/// <summary>
			/// File name.
			/// </summary>
			private string m_fileName;

			/// <summary>
			/// Directory?
			/// </summary>
			private bool m_isDirectory;

			/// <summary>
			/// FileInfo object for full file name.
			/// </summary>
			private FileInfo m_fileInfo;

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="page">The page.</param>
			/// <param name="directory">true if directory.</param>
			/// <param name="path">file path</param>
			public FileItem(FileSelectionPage page, bool directory, string path)
			{
				this.m_isDirectory = directory;
				this.m_fileInfo = new FileInfo(path);

				// Extensions are hidden only for files, never for directory names.
				if (page.HideExtensions && !directory)
				{
					m_fileName = Path.GetFileNameWithoutExtension(path);
				}
				else
				{
					m_fileName = Path.GetFileName(path);
				}
			}

			/// <summary>
			/// Gets the name of the file.
			/// </summary>
			/// <value>
			/// The name of the file.
			/// </value>
			public string FileName
			{
				get
				{
					return this.m_fileName;
				}
			}

			/// <summary>
			/// Gets the absolute path.
			/// </summary>
			/// <value>
			/// The absolute path.
			/// </value>
			public string AbsolutePath
			{
				get
				{
					return this.m_fileInfo.FullName;
				}
			}

			/// <summary>
			/// Gets a value indicating whether this instance is directory.
			/// </summary>
			/// <value>
			/// <c>true</c> if this instance is directory; otherwise, <c>false</c>.
			/// </value>
			public bool IsDirectory
			{
				get
				{
					return this.m_isDirectory;
				}
			}

			/// <summary>
			/// Gets the last modified time.
			/// </summary>
			/// <value>
			/// The last modified time.
			/// </value>
			public DateTime LastModifiedTime
			{
				get
				{
					return this.m_fileInfo.LastWriteTime;
				}
			}

			/// <summary>
			/// Gets the size of the file.
			/// </summary>
			/// <value>
			/// The size of the file.
			/// </value>
			public long FileSize
			{
				get
				{
					long size = 0;

					// FileInfo.Length throws for a directory, so directories report 0.
					if (!IsDirectory)
					{
						size = this.m_fileInfo.Length;
					}

					return size;
				}
			}
		}

		/// <summary>
		/// Native methods for loading drive and file icons
		/// </summary>
		private static class NativeMethods
		{
			/// <summary>
			/// Path length
			/// </summary>
			private const int MAX_PATH = 260;

			/// <summary>
			/// Type length
			/// </summary>
			private const int MAX_TYPE = 80;

			/// <summary>
			/// File attributes
			/// </summary>
			public const uint FILE_ATTRIBUTE_NORMAL = 0x80;

			/// <summary>
			/// Gets file info and icon
			/// </summary>
			/// 
			/// <param name="pszPath">File path
			/// </param>
			/// 
			/// <param name="dwFileAttributes">File attributes if needed - use FILE_ATTRIBUTE_NORMAL
			/// </param>
			/// 
			/// <param name="psfi">Result object
			/// </param>
			/// 
			/// <param name="cbFileInfo">Size of result object
			/// </param>
			/// 
			/// <param name="uFlags">Flags for result object
			/// </param>
			/// 
			/// <returns>Image list handle</returns>
			[DllImport("shell32.dll", EntryPoint = "SHGetFileInfo", CharSet = CharSet.Auto, BestFitMapping = false, ThrowOnUnmappableChar = true)]
			public extern static IntPtr SHGetFileInfo(
				string pszPath,
				uint dwFileAttributes,
				ref SHFILEINFO psfi,
				uint cbFileInfo,
				SHGFI uFlags);

			/// <summary>
			/// Flags for folder info
			/// </summary>
			[Flags()]
			public enum SHGFI
			{
				/// <summary>
				/// Large icon
				/// </summary>
				LargeIcon = 0x00000000,
				/// <summary>
				/// Small icon
				/// </summary>
				SmallIcon = 0x00000001,
				/// <summary>
				/// Open icon
				/// </summary>
				OpenIcon = 0x00000002,
				/// <summary>
				/// Icon size
				/// </summary>
				ShellIconSize = 0x00000004,
				/// <summary>
				/// Pid
				/// </summary>
				PIDL = 0x00000008,
				/// <summary>
				/// Use file attributes
				/// </summary>
				UseFileAttributes = 0x00000010,
				/// <summary>
				/// Add overlays
				/// </summary>
				AddOverlays = 0x00000020,
				/// <summary>
				/// Overlay index
				/// </summary>
				OverlayIndex = 0x00000040,
				/// <summary>
				/// Icon
				/// </summary>
				Icon = 0x00000100,
				/// <summary>
				/// Display name
				/// </summary>
				DisplayName = 0x00000200,
				/// <summary>
				/// Type name
				/// </summary>
				TypeName = 0x00000400,
				/// <summary>
				/// Attributes
				/// </summary>
				Attributes = 0x00000800,
				/// <summary>
				/// Icon location
				/// </summary>
				IconLocation = 0x00001000,
				/// <summary>
				/// Exe type
				/// </summary>
				ExeType = 0x00002000,
				/// <summary>
				/// System icon index
				/// </summary>
				SysIconIndex = 0x00004000,
				/// <summary>
				/// Link overlay
				/// </summary>
				LinkOverlay = 0x00008000,
				/// <summary>
				/// Selected
				/// </summary>
				Selected = 0x00010000,
				/// <summary>
				/// Attribute specified
				/// </summary>
				AttrSpecified = 0x00020000,
			}

			/// <summary>
			/// Result object containing various infos about requested file
			/// </summary>
			[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
			public struct SHFILEINFO
			{
				/// <summary>
				/// Handle to corresponding image list
				/// </summary>
				public IntPtr hIcon;
				/// <summary>
				/// Index into image list
				/// </summary>
				public int iIcon;
				/// <summary>
				/// File attributes
				/// </summary>
				public uint dwAttributes;
				/// <summary>
				/// Display name - Explorer friendly name
				/// </summary>
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
				public string szDisplayName;
				/// <summary>
				/// Type name
				/// </summary>
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_TYPE)]
				public string szTypeName;
			}
		}

		#endregion
	}
}
