/*
 * Wraps a container's tree of files and folders, copying it out to disk and bringing disk files
 * and directories into it. Export resolves a full directory path and then walks the tree
 * depth-first with one shared StringBuilder: each node adds whatever its own Export appends, and
 * the builder is trimmed back on the way out. Once a node sets either ref flag, all further work
 * stops. Import first checks whether the path is a file or a directory, may render files to PNG
 * pages, and attaches the new nodes under a cursor that defaults to the files partition root.
 * Import failures are either thrown or collected in a caller-supplied list, where a
 * non-recoverable one ends the run.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;

using ZalraRio;
using TELVILIO.Rendering;


namespace TELVILIO
{
	public class RMCFilesAPI
	{
		public delegate bool dQueryExportOverwrite(string sourcepath, string destpath);
		public delegate bool dQueryImportOverwrite(string sourcepath, string nodename);


		/// <summary>
		/// Entry point for export; a null element means the whole files partition. The two flags
		/// and invalidName are shared by every node in the walk, and if either flag is already true
		/// on entry, nothing is exported.
		/// </summary>
		public void Export(RMCElement element, string dirName, IList errorList, 
			dQueryExportOverwrite queryExportOverwrite, ref bool fullPathTooLong, ref bool dirNameTooLong, ref string invalidName)
		{
			if(fullPathTooLong || dirNameTooLong)
				return;

			if(element == null)
				element = mContainer.pPartitions.pFiles;
			else
				ErrEnum.Assert(element is RMCFileNode || element is RMCFolderNode || element is RMCMultiFileNode);

			StringBuilder strBuild = new StringBuilder(256);
			// Example: "out" with current directory C:\work becomes C:\work\out, then C:\work\out\
			// once the separator is added, so node segments can be appended directly.
			strBuild.Append(Path.GetFullPath(dirName));
			string temp = strBuild.ToString();

			// ensure that dirName gets trailed by path seperator
			if(!(temp.EndsWith(Path.DirectorySeparatorChar.ToString()))) 
				strBuild.Append(Path.DirectorySeparatorChar);

			Export(element, strBuild, errorList, queryExportOverwrite, ref fullPathTooLong, ref dirNameTooLong, ref invalidName);
		}

		/// <summary>
		/// Recursive step: children see the prefix extended by this node's own Export. Trimming
		/// back to oldCharCount afterwards gives each sibling the same parent prefix.
		/// </summary>
		private void Export(RMCElement element, StringBuilder pathBuilder, IList errorList,
			dQueryExportOverwrite queryExportOverwrite, ref bool fullPathTooLong, ref bool dirNameTooLong, ref string invalidName)
		{
			if(fullPathTooLong || dirNameTooLong)
				return;

			// remember this length to chop off extra elements (fnes) added in this pass
			int oldCharCount = pathBuilder.Length;

			// The partition root has no Export of its own; only its children are written.
			if(!(element is RMCFilesPartition))
			{
				if(element is RMCFileNode)
					((RMCFileNode)element).Export(pathBuilder, errorList, queryExportOverwrite, ref fullPathTooLong, ref dirNameTooLong, ref invalidName);
				else if(element is RMCMultiFileNode)
					((RMCMultiFileNode)element).Export(pathBuilder, errorList, queryExportOverwrite, ref fullPathTooLong, ref dirNameTooLong, ref invalidName);
				else if(element is RMCFolderNode)
					((RMCFolderNode)element).Export(pathBuilder, ref fullPathTooLong, ref dirNameTooLong, ref invalidName);
				else
					ErrEnum.Assert(false);
			}

			// Children are visited for every node kind, and each recursive call rechecks the ref
			// flags first.
			foreach(RMCElement child in element)
				Export(child, pathBuilder, errorList, queryExportOverwrite, ref fullPathTooLong, ref dirNameTooLong, ref invalidName);

			// Also runs after a flag was set partway through, so the builder returns to the length
			// it had on entry.
			pathBuilder.Remove(oldCharCount, pathBuilder.Length - oldCharCount);
		}

		public RMCFileNode GetFile(string name)
		{
			return GetFile(null, name);
		}

		/// <summary>
		/// A null cursor means the partition root. A name that resolves to a folder, or to nothing,
		/// yields null because of the as cast.
		/// </summary>
		public RMCFileNode GetFile(RMCElement cursor, string name)
		{
			cursor = QualifyCursor(cursor);

			RMCFileNode file = cursor.FindChildByName(name) as RMCFileNode;

			return file;
		}

		public RMCFolderNode GetFolder(string name)
		{
			return GetFolder(null, name);
		}

		public RMCFolderNode GetFolder(RMCElement cursor, string name)
		{
			cursor = QualifyCursor(cursor);

			RMCFolderNode folder = cursor.FindChildByName(name) as RMCFolderNode;

			return folder;
		}

		public RMCElement GetRoot()
		{
			return mContainer.pPartitions.pFiles;
		}

		/// <summary>
		/// Returns null for folders, the root, or any other element that is not an RMCFileNode.
		/// </summary>
		public Stream GetStream(RMCElement element, bool getRenderedVersion)
		{
			RMCFileNode file = element as RMCFileNode;

			if(file == null)
				return null;

			return file.GetStream(getRenderedVersion);
		}

		/// <summary>
		/// Records which import rule failed, for which path, and whether the run may continue past
		/// it.
		/// </summary>
		public class ImportException : Exception
		{
			public enum eType
			{
				UNRENDERABLE,
				OVER_SIZE_LIMIT,
				NOT_SUPPORTED,
			}

			public eType pType;
			public string pFileName;
			public bool pRecoverable;

			public ImportException(eType type, string filename, bool recoverable)
			{
				pType = type;
				pFileName = filename;
				pRecoverable = recoverable;
			}
		};

		public class UnrecoverableException : Exception
		{
		}

		/// <summary>
		/// With a list, the error is recorded, and only a non-recoverable one stops the run, as an
		/// UnrecoverableException. Without a list, the original exception is rethrown to the
		/// caller.
		/// </summary>
		private void HandleImportException(ImportException e, IList exceptionList)
		{
			if(exceptionList != null)
			{
				exceptionList.Add(e);

				if(!e.pRecoverable)
					throw new UnrecoverableException();
			}
			else
				throw e;
		}

		/// <summary>
		/// These overloads default the cursor to the partition root and/or the exception list to
		/// null; a null list makes any import error propagate to the caller.
		/// </summary>
		public RMCElement Import(string fullPath, eFileFlags flags, dQueryExportOverwrite queryImportOverwrite, IModalPrintProgress progress)
		{
			return Import(null, fullPath, flags, null, queryImportOverwrite, progress);
		}

		public RMCElement Import(string fullPath, eFileFlags flags, IList exceptionList, dQueryExportOverwrite queryImportOverwrite, IModalPrintProgress progress)
		{
			return Import(null, fullPath, flags, exceptionList, queryImportOverwrite, progress);
		}

		public RMCElement Import(RMCElement cursor, string fullPath, eFileFlags flags,
			dQueryExportOverwrite queryImportOverwrite, IModalPrintProgress progress)
		{
			return Import(cursor, fullPath, flags, null, queryImportOverwrite, progress);
		}

		/// <summary>
		/// Returns the node that was created and attached. It returns null when the path is neither
		/// a file nor a directory, when rendering was canceled, or when an error was recorded in
		/// the list. Progress is opened before the work and always closed after it.
		/// </summary>
		public RMCElement Import(RMCElement cursor, string fullPath, eFileFlags flags, IList exceptionList,
			dQueryExportOverwrite queryImportOverwrite, IModalPrintProgress progress)
		{
			try
			{
				if(File.Exists(fullPath))
				{
					try
					{
						try
						{
							if(progress != null)
								progress.Open();

							return ImportFile(cursor, fullPath, flags, queryImportOverwrite);
						}
						catch(ImportException e)
						{
							// When a recoverable error is recorded, execution falls through to the
							// final return null.
							HandleImportException(e, exceptionList);
						}
					}
					finally
					{
						if(progress != null)
							progress.Close();
					}
				}
				else if(Directory.Exists(fullPath))
				{
					try
					{
						if(progress != null)
							progress.Open();

						// ImportFolder handles errors per file, so only an UnrecoverableException
						// or an unrecorded ImportException reaches this point.
						return ImportFolder(cursor, fullPath, flags, exceptionList, queryImportOverwrite);
					}
					finally
					{
						if(progress != null)
							progress.Close();
					}
				}
			}
			catch(UnrecoverableException ex)
			{
				// When a list is present, the abort is swallowed; the recorded errors and any
				// nodes already attached remain.
				if(exceptionList == null)
					throw ex;
			}

			return null;
		}

		/// <summary>
		/// Builds a node without attaching it. Example with DEFAULT (0x3): bit 0x2 is set, so
		/// rendering is tried; if it fails, pngFiles stays empty and a plain file node is returned.
		/// With FORCE_RENDERED (0x4), the same failure throws UNRENDERABLE instead.
		/// </summary>
		private RMCElement ImportFile(string filename, eFileFlags flags, dQueryExportOverwrite queryImportOverwrite)
		{
			// Shortcut files are refused outright; this suffix check is case-sensitive.
			if(filename.EndsWith(".lnk"))
				throw new ImportException(ImportException.eType.NOT_SUPPORTED, filename, false);
				

			ErrEnum.Assert(flags != eFileFlags.NULL);

			// make sure the file is OK
			FileInfo fileInfo = new FileInfo(filename);

			// A negative result is treated as over the container's size limit. Otherwise this
			// adjusted size, not the raw length, goes into the node.
			long adjustedFileSize = mContainer.AllocFileSize(fileInfo.Length);

			if(adjustedFileSize < 0)
				throw new ImportException(ImportException.eType.OVER_SIZE_LIMIT, filename, false);

			ErrEnum.Assert(fileInfo != null);
			ErrEnum.Assert(fileInfo.Exists);

			string renderedFileName = null;

            bool tryToRender = ((flags & eFileFlags.PREFER_RENDERED) != 0) || ((flags & eFileFlags.FORCE_RENDERED) != 0);

            // DocViewer can veto rendering for a file even when the flags ask for it.
            if (DocViewer.DontRender(filename))
                tryToRender = false;

			ArrayList pngFiles = null;

			if(tryToRender)
			{
				try
				{
                    PNGRenderer r = new PNGRenderer();
                    pngFiles = r.Render(filename);
				}
				catch(RenderCanceledException)
				{
					// A canceled render abandons this file quietly: the caller gets null and
					// attaches nothing.
					return null;
				}
				catch(UnrenderableFileException)
				{
					// This catch and the ones below, except RendererException, fall back to the
					// unrendered file; pngFiles stays null because Render did not return.
					renderedFileName = null;
				}
                catch (VirtualPrinterPageTimeoutException ex)
                {
                    // The timeout message is shown to the user before falling back.
                    string caption = "Error during rendering.";
                    MessageBox.Show(ex.Message, caption);
                    renderedFileName = null;
                }
				catch(RendererException)
				{
					// Any other RendererException is rethrown and is not caught by Import's
					// ImportException handlers.
					throw;
				}
				catch
				{
					renderedFileName = null;
				}

				// FORCE_RENDERED requires at least one rendered page.
				if((pngFiles == null || pngFiles.Count == 0) && (flags & eFileFlags.FORCE_RENDERED) != 0)
					throw new ImportException(ImportException.eType.UNRENDERABLE, filename, false);
			}

			if(pngFiles == null || pngFiles.Count == 0)
				return new RMCFileNode(fileInfo.FullName, null, fileInfo.Name, adjustedFileSize);

			// The PNG page paths are stored together with the original file path.
			return new RMCMultiFileNode(fileInfo.FullName, (string[])pngFiles.ToArray(typeof(string)), fileInfo.Name, adjustedFileSize);
		}

		private RMCElement ImportFile(RMCElement cursor, string filename, eFileFlags flags,
			dQueryExportOverwrite queryImportOverwrite)
		{
			cursor = QualifyCursor(cursor);

			RMCElement node = ImportFile(filename, flags, queryImportOverwrite);

			if(node == null)
				return node;

			// The multi-file type is tested first; either kind is attached under the cursor and
			// then returned.
			RMCMultiFileNode multiNode = node as RMCMultiFileNode;
			RMCFileNode unknownNode = node as RMCFileNode;

			if(multiNode != null)
			{
				cursor.AddChild(multiNode);

				return multiNode;
			}
			else if(unknownNode != null)
			{
				cursor.AddChild(unknownNode);
				
				return unknownNode;
			}

			return null;
		}

		/// <summary>
		/// Attaches the new folder node before filling it, so an abort partway through leaves a
		/// partly filled folder in the tree. Files are imported first, then subdirectories
		/// recursively.
		/// </summary>
		private RMCFolderNode ImportFolder(RMCElement cursor, string fullPath, eFileFlags flags, IList exceptionList,
			dQueryExportOverwrite queryImportOverwrite)
		{
			DirectoryInfo dirInfo = new DirectoryInfo(fullPath);

			cursor = QualifyCursor(cursor);

			ErrEnum.Assert(dirInfo.Exists);

			RMCFolderNode folderNode = new RMCFolderNode(dirInfo.Name);

			cursor.AddChild(folderNode);

			FileInfo[] fileInfo = dirInfo.GetFiles();

			foreach(FileInfo info in fileInfo)
			{
				try
				{
					// Each file's ImportException is handled here, so a recoverable failure skips
					// only that file.
					ImportFile(folderNode, info.FullName, flags, queryImportOverwrite);
				}
				catch(ImportException e)
				{
					HandleImportException(e, exceptionList);
				}
			}

			DirectoryInfo[] newDirInfo = dirInfo.GetDirectories();

			foreach(DirectoryInfo info in newDirInfo)
			{
				// Subfolders share the same exception list; an UnrecoverableException raised in
				// one also ends this loop.
				ImportFolder(folderNode, info.FullName, flags, exceptionList, queryImportOverwrite);
			}

			return folderNode;
		}

		/// <summary>
		/// Decides where new nodes go or where lookups start: null means the files partition root,
		/// and anything else must be the partition or a folder.
		/// </summary>
		private RMCElement QualifyCursor(RMCElement cursor)
		{
			if(cursor == null)
				return mContainer.pPartitions.pFiles;

			ErrEnum.Assert(cursor is RMCFilesPartition || cursor is RMCFolderNode);

			return cursor;
		}

		/// <summary>
		/// Leaves mContainer null; only subclasses can call it.
		/// </summary>
		protected RMCFilesAPI()
		{
		}

		public RMCFilesAPI(RMContainer container)
		{
			mContainer = container;
		}

		/// <summary>
		/// Bit flags that combine with |. DEFAULT equals 0x3, and NULL (0) is rejected by
		/// ImportFile's assert.
		/// </summary>
		[Flags]
		public enum eFileFlags
		{
			NULL = 0x0000,
			ORIGINAL = 0x0001,
			PREFER_RENDERED = 0x0002,
			FORCE_RENDERED = 0x0004,
			DEFAULT = ORIGINAL | PREFER_RENDERED,
		}

		private RMContainer mContainer;
	}
}
