// Stand-in for TallComponents.PDF.Rasterizer.PageCollection: the pages of a Document.
using System.Collections.Generic;

namespace TallComponents.PDF.Rasterizer
{
	public class PageCollection
	{
		private List<Page> mPages = new List<Page>();

		internal void Add(Page page)
		{
			mPages.Add(page);
		}

		public int Count
		{
			get { return mPages.Count; }
		}

		public Page this[int index]
		{
			get { return mPages[index]; }
		}
	}
}
