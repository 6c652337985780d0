// Stand-in for the Word interop assembly (Microsoft.Office.Interop.Word.dll): one in-memory Word
// instance with its open documents.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
	public class ApplicationClass : Application
	{
		private List<Document> mDocuments = new List<Document>();
		private object mCustomizationContext;
		private Documents mDocumentsCollection;

		public ApplicationClass()
		{
			mDocumentsCollection = new Documents(this);
		}

		public Documents Documents
		{
			get { return mDocumentsCollection; }
		}

		/// <summary>
		/// Prints nothing and ignores every argument in this stub, unlike Word.
		/// </summary>
		public void PrintOut(ref object Background, ref object Append, ref object Range, ref object OutputFileName,
			ref object From, ref object To, ref object Item, ref object Copies, ref object Pages, ref object PageType,
			ref object PrintToFile, ref object Collate, ref object FileName, ref object ActivePrinterMacGX,
			ref object ManualDuplexPrint, ref object PrintZoomColumn, ref object PrintZoomRow,
			ref object PrintZoomPaperWidth, ref object PrintZoomPaperHeight)
		{
		}

		/// <summary>
		/// Only forgets the documents, ignoring SaveChanges; real Word saves according to
		/// SaveChanges, then exits.
		/// </summary>
		public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
		{
			mDocuments.Clear();
		}

		public Document ActiveDocument
		{
			get
			{
				if (mDocuments.Count == 0)
				{
					throw new InvalidOperationException("This command is not available because no document is open.");
				}
				return mDocuments[mDocuments.Count - 1];
			}
		}

		public object CustomizationContext
		{
			get { return mCustomizationContext; }
			set { mCustomizationContext = value; }
		}

		/// <summary>
		/// Opens a new blank document, which becomes the active one.
		/// </summary>
		internal Document AddDocument()
		{
			Document document = new Document(this);
			mDocuments.Add(document);
			return document;
		}
	}
}
