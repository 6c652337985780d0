/*
 * Carries a page number and its page object as event data, both fixed at construction and
 * read-only afterwards.
 */
namespace TELVILIO.Taceo.Components.Viewer.Components
{
  public class PageSelectionChangedEventArgs : System.EventArgs
  {
    /// <summary>
    /// Both values are stored as given, with no check that the number matches the page.
    /// </summary>
    public PageSelectionChangedEventArgs(int pagenumber, DocViewer.Page page)
    {
      m_nPageNumber = pagenumber;
      m_objPage = page;
    }

    private DocViewer.Page m_objPage;
    private int m_nPageNumber;

    public int PageNumber
    {
      get
      {
        return m_nPageNumber;
      }
    }

    public DocViewer.Page Page
    {
      get
      {
        return m_objPage;
      }
    }
  }
}
