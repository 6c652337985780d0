/*
 * Keeps a static registry of the program's open forms and mirrors it into an optional window menu.
 * Show and ShowDialog register a form, hook its Closed and TextChanged events and rebuild the menu
 * before displaying it; a form already registered is brought to front instead. Closing goes
 * through Close or CloseAll, which unhook Closed, remove the form and rebuild. The mdi table maps
 * each generated menu item to its form so clicks and menu clearing can find them.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace TELVILIO
{
	public class WindowMoTron
	{
		protected static ArrayList forms;
        protected static MenuItem mi;
        /// <summary>
        /// Keys are the menu items this class added under mi, values their forms or null for the
        /// empty placeholder; ClearOldMenu removes only these keys, leaving other items of mi in
        /// place.
        /// </summary>
        protected static Hashtable mdi;

		static WindowMoTron()
        {
			forms=new ArrayList();
			mdi=new Hashtable();
		}
		public static bool ContainsForm(Form f)
		{
			if(f==null){return false;}
			foreach(Form t in forms)
            {
				if(f==t)
					return true;
			}
			return false;
		}
		public static void BringToFront(string title)
		{
			foreach(Form f in forms)
			{
				if(f.Text==title)
				{
					f.BringToFront();
					return;
				}
			}
		}
				public static bool ContainsFormWithTitle(string title)
				{
					foreach(Form f in forms)
					{
						if(f.Text==title){return true;}
					}
					return false;
				}
		public static void Show(Form f)
        {
	        // Forms appear in the taskbar only while no window menu has been set.
	        Show(f,mi==null);
		}
        public static void ShowDialog(Form f, Form parent)
        {
			ShowDialog(f, parent, false);
		}
        public static void Show(Form f, bool showInTaskbar)
        {
	        if(f==null){return;}
	        if(forms.Contains(f))
            {
				f.BringToFront();
		        return;
	        }
	        forms.Add(f);
	        f.Closed+=new EventHandler(FormClosed);
			f.TextChanged+=new EventHandler(FormTextChanged);
	        f.ShowInTaskbar=showInTaskbar;
	        RebuildMenu();
	        f.Show();
			f.Activate();
	        }
        public static void ShowDialog(Form f, Form parent, bool showInTaskbar)
        {
			if(f==null){return;}
			if(forms.Contains(f))
			{
				f.BringToFront();
				return;
			}
			forms.Add(f);
			f.Closed+=new EventHandler(FormClosed);
			f.TextChanged+=new EventHandler(FormTextChanged);
			f.ShowInTaskbar=showInTaskbar;
			RebuildMenu();
        	// Blocks until the dialog closes; the form is registered beforehand so it appears in
        	// the menu while open.
        	f.ShowDialog(parent);
			f.Activate();
		}
		public static void CloseAll()
		{
			// Copies the list first because forms is modified in the loop, and unhooks Closed so
			// FormClosed does not call Close again for the same form.
			Form[] f=(Form[])forms.ToArray(typeof(Form));
			foreach(Form form in f)
			{
				form.Closed-=new EventHandler(FormClosed);
				form.Close();
				forms.Remove(form);
			}
			RebuildMenu();
		}
        public static void Close(Form f)
        {
	        if(f==null){return;}
	        if(forms.Contains(f))
	        {
				f.Closed-=new EventHandler(FormClosed);
				f.Close();
				forms.Remove(f);
				RebuildMenu();
	        }
        }
        
        public static void SetMenu(MenuItem m)
        {
	        if(m==null){return;}
	        // Clears the items from the previous menu before switching, since ClearOldMenu works
	        // on whatever mi holds.
	        ClearOldMenu();
			mi=m;
	        RebuildMenu();
        }
        
        protected static void RebuildMenu()
        {
	        if(mi==null){return;}
	        ClearOldMenu();
	        if(forms.Count==0)
	        {
				MenuItem emptyMI=new MenuItem(ZalraRio.Blather.String("MenuNoViews"));
				emptyMI.Enabled=false;
				mi.MenuItems.Add(emptyMI);
				mdi.Add(emptyMI,null);
		        return;
	        }
	        MenuItem temp=null;
	        for(int i=0;i<forms.Count;i++)
	        {
		        Form f=(Form)forms[i];
		        temp=new MenuItem();
		        // The first form gets "&1 Title", making the digit the access key.
		        temp.Text="&"+(i+1)+" "+f.Text;
		        temp.Click+=new EventHandler(MenuItemClicked);
		        mdi.Add(temp,f);
		        mi.MenuItems.Add(temp);
	        }
        }
        
        protected static void ClearOldMenu()
        {
	        if(mi==null){return;}
	        MenuItem temp;
	        foreach(DictionaryEntry de in mdi)
	        {
		        temp=(MenuItem)de.Key;
		        mi.MenuItems.Remove(temp);
	        }
	        mdi.Clear();
        }
        
        protected static void MenuItemClicked(object sender, EventArgs e)
        {
	        MenuItem temp=sender as MenuItem;
	        if(temp==null){return;}
	        Form f=mdi[temp] as Form;
	        if(f==null){return;}
	        if(f.Visible)
	        {
		        f.BringToFront();
		        return;
	        }
	        f.Show();
        }
        
        protected static void FormTextChanged(object sender, EventArgs e)
        {
			if(forms.Contains(sender))
			{
				RebuildMenu();
			}
		}

        protected static void FormClosed(object sender, EventArgs e)
        {
	        Form f=sender as Form;
	        Close(f);
        }
	}
}
