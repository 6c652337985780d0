// Stand-in for TallComponents.PDF.Rasterizer.Document: reads the PDF through Docnet.Core (PDFium).
using System.IO;
using Docnet.Core;
using Docnet.Core.Models;
using Docnet.Core.Readers;

namespace TallComponents.PDF.Rasterizer
{
	public class Document
	{
		private PageCollection mPages = new PageCollection();

		/// <summary>
		/// Reads the whole PDF from the reader; a file that is no PDF throws.
		/// </summary>
		public Document(BinaryReader reader)
		{
			MemoryStream ms = new MemoryStream();
			reader.BaseStream.CopyTo(ms);
			byte[] bytes = ms.ToArray();
			using (IDocReader doc = DocLib.Instance.GetDocReader(bytes, new PageDimensions(1.0)))
			{
				int count = doc.GetPageCount();
				for (int i = 0; i < count; i++)
				{
					using (IPageReader page = doc.GetPageReader(i))
					{
						mPages.Add(new Page(bytes, i, page.GetPageWidth(), page.GetPageHeight()));
					}
				}
			}
		}

		public PageCollection Pages
		{
			get { return mPages; }
		}
	}
}
