// Stand-in for the Krypton ribbon (ComponentFactory.Krypton.Ribbon): the ribbon control, its tabs, application
// menu with recent documents, and quick access toolbar, shown with plain Windows Forms controls (a tool strip
// and a tab control whose pages hold the groups).
using ComponentFactory.Krypton.Toolkit;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Ribbon
{
	public enum QATLocation
	{
		Above,
		Below
	}

	/// <summary>
	/// A strip on top with the application button and (when Above) the quick access buttons, the tabs below it,
	/// and a second strip under the tabs for the quick access buttons when Below. Double-clicking a tab header
	/// switches the minimized mode, in which only the tab headers show.
	/// </summary>
	public class KryptonRibbon : Control
	{
		internal const int GroupHeight = 96;
		private const int TabHeaderHeight = 24;

		private readonly ToolStrip _topStrip = new ToolStrip();
		private readonly ToolStrip _belowStrip = new ToolStrip();
		private readonly ToolStripDropDownButton _appButton = new ToolStripDropDownButton();
		private readonly TabControl _tabs = new TabControl();
		private bool _minimizedMode;
		private QATLocation _qatLocation = QATLocation.Above;
		private KryptonRibbonTab _selectedTab;

		public KryptonRibbon()
		{
			RibbonTabs = new KryptonCollection<KryptonRibbonTab>(t => { t.Ribbon = this; SyncTabs(); }, t => { t.Ribbon = null; SyncTabs(); });
			QATButtons = new KryptonCollection<KryptonRibbonQATButton>(b => SyncQAT(), b => b.View.Owner?.Items.Remove(b.View));
			RibbonAppButton = new RibbonAppButton(this);

			_topStrip.GripStyle = ToolStripGripStyle.Hidden;
			_topStrip.Dock = DockStyle.Top;
			_belowStrip.GripStyle = ToolStripGripStyle.Hidden;
			_belowStrip.Dock = DockStyle.Bottom;
			_belowStrip.Visible = false;
			_appButton.ShowDropDownArrow = false;
			_appButton.AutoToolTip = false;
			_appButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			_appButton.DropDownOpening += (s, e) => RibbonAppButton.BuildMenu(_appButton.DropDownItems);
			// A placeholder, as a drop-down without items may not open; the menu is built each time it opens.
			_appButton.DropDownItems.Add(new ToolStripSeparator());
			_topStrip.Items.Add(_appButton);
			_tabs.Dock = DockStyle.Fill;
			_tabs.SelectedIndexChanged += (s, e) => _selectedTab = SelectedTab ?? _selectedTab;
			_tabs.MouseDoubleClick += (s, e) => MinimizedMode = !MinimizedMode;

			// Docking runs from the last control to the first, so the fill control comes first.
			Controls.Add(_tabs);
			Controls.Add(_belowStrip);
			Controls.Add(_topStrip);
			Dock = DockStyle.Top;
			RibbonAppButton.UpdateView(_appButton);
			UpdateHeight();
		}

		public KryptonCollection<KryptonRibbonTab> RibbonTabs { get; }
		public KryptonCollection<KryptonRibbonQATButton> QATButtons { get; }
		public RibbonAppButton RibbonAppButton { get; }

		public KryptonRibbonTab SelectedTab
		{
			get
			{
				foreach (KryptonRibbonTab tab in RibbonTabs)
				{
					if (tab.Page == _tabs.SelectedTab)
					{
						return tab;
					}
				}
				return null;
			}
			set
			{
				_selectedTab = value;
				if (value != null && _tabs.TabPages.Contains(value.Page))
				{
					_tabs.SelectedTab = value.Page;
				}
			}
		}

		public bool MinimizedMode
		{
			get { return _minimizedMode; }
			set
			{
				_minimizedMode = value;
				UpdateHeight();
			}
		}

		public QATLocation QATLocation
		{
			get { return _qatLocation; }
			set
			{
				_qatLocation = value;
				SyncQAT();
			}
		}

		internal void UpdateAppButton()
		{
			RibbonAppButton.UpdateView(_appButton);
		}

		/// <summary>Shows the pages of the visible tabs in their order, keeping the selected one where it can.</summary>
		internal void SyncTabs()
		{
			KryptonRibbonTab selected = _selectedTab;
			_tabs.TabPages.Clear();
			foreach (KryptonRibbonTab tab in RibbonTabs)
			{
				if (tab.Visible)
				{
					_tabs.TabPages.Add(tab.Page);
				}
			}
			if (selected != null && _tabs.TabPages.Contains(selected.Page))
			{
				_tabs.SelectedTab = selected.Page;
			}
			_selectedTab = SelectedTab;
			ArrangeGroups();
		}

		/// <summary>Puts the quick access buttons on the strip their location names, after the application button.</summary>
		private void SyncQAT()
		{
			ToolStrip target = _qatLocation == QATLocation.Above ? _topStrip : _belowStrip;
			int index = target == _topStrip ? 1 : 0;
			foreach (KryptonRibbonQATButton button in QATButtons)
			{
				button.View.Owner?.Items.Remove(button.View);
				target.Items.Insert(index++, button.View);
			}
			_belowStrip.Visible = QATBelow;
			UpdateHeight();
		}

		private bool QATBelow => _qatLocation == QATLocation.Below && QATButtons.Count > 0;

		private void UpdateHeight()
		{
			int tabs = _minimizedMode ? TabHeaderHeight : TabHeaderHeight + GroupHeight + 8;
			Height = _topStrip.Height + tabs + (QATBelow ? _belowStrip.Height : 0);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			ArrangeGroups();
		}

		/// <summary>Lays the groups of every tab out from left to right; until the ribbon is shown this waits for it.</summary>
		internal void ArrangeGroups()
		{
			if (!IsHandleCreated)
			{
				return;
			}
			foreach (KryptonRibbonTab tab in RibbonTabs)
			{
				tab.Arrange();
			}
		}
	}

	/// <summary>The application button: its menu items and recent documents make up its drop-down when it opens.</summary>
	public class RibbonAppButton
	{
		private readonly KryptonRibbon _ribbon;
		private string _appButtonText = "ファイル";
		private Image _appButtonImage;

		internal RibbonAppButton(KryptonRibbon ribbon)
		{
			_ribbon = ribbon;
			AppButtonMenuItems = new KryptonCollection<KryptonContextMenuItemBase>(null, null);
			AppButtonRecentDocs = new KryptonCollection<KryptonRibbonRecentDoc>(null, null);
		}

		public KryptonCollection<KryptonContextMenuItemBase> AppButtonMenuItems { get; }
		public KryptonCollection<KryptonRibbonRecentDoc> AppButtonRecentDocs { get; }

		public string AppButtonText
		{
			get { return _appButtonText; }
			set
			{
				_appButtonText = value;
				_ribbon.UpdateAppButton();
			}
		}

		public Image AppButtonImage
		{
			get { return _appButtonImage; }
			set
			{
				_appButtonImage = value;
				_ribbon.UpdateAppButton();
			}
		}

		internal void UpdateView(ToolStripDropDownButton view)
		{
			view.Text = _appButtonText;
			view.Image = _appButtonImage;
		}

		internal void BuildMenu(ToolStripItemCollection target)
		{
			target.Clear();
			foreach (KryptonContextMenuItemBase item in AppButtonMenuItems)
			{
				item.AddTo(target);
			}
			if (AppButtonRecentDocs.Count == 0)
			{
				return;
			}
			target.Add(new ToolStripSeparator());
			target.Add(new ToolStripLabel("最近利用したファイル"));
			foreach (KryptonRibbonRecentDoc doc in AppButtonRecentDocs)
			{
				KryptonRibbonRecentDoc clicked = doc;
				target.Add(new ToolStripMenuItem(doc.Text, doc.Image, (s, e) => clicked.PerformClick()));
			}
		}
	}

	/// <summary>An entry of the application menu's recent document list; Click is raised with the entry as sender.</summary>
	public class KryptonRibbonRecentDoc : System.ComponentModel.Component
	{
		public string Text { get; set; } = "";
		public Image Image { get; set; }
		public object Tag { get; set; }

		public event EventHandler Click;

		public void PerformClick()
		{
			Click?.Invoke(this, EventArgs.Empty);
		}
	}

	public class KryptonRibbonQATButton : System.ComponentModel.Component
	{
		internal readonly ToolStripButton View = new ToolStripButton();

		public KryptonRibbonQATButton()
		{
			View.Click += (s, e) => PerformClick();
			Update();
		}

		private string _text = "QAT Button";
		private Image _image;

		/// <summary>Shown as the tool tip, or as the button's text while it has no image.</summary>
		public string Text
		{
			get { return _text; }
			set
			{
				_text = value;
				Update();
			}
		}

		public Image Image
		{
			get { return _image; }
			set
			{
				_image = value;
				Update();
			}
		}

		public bool Visible
		{
			get { return View.Available; }
			set { View.Available = value; }
		}

		public bool Enabled
		{
			get { return View.Enabled; }
			set { View.Enabled = value; }
		}

		public event EventHandler Click;

		public void PerformClick()
		{
			Click?.Invoke(this, EventArgs.Empty);
		}

		private void Update()
		{
			View.Text = _text;
			View.ToolTipText = _text;
			View.Image = _image;
			View.DisplayStyle = _image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
		}
	}

	public class KryptonRibbonTab : System.ComponentModel.Component
	{
		internal readonly TabPage Page = new TabPage("Tab");
		private bool _visible = true;

		public KryptonRibbonTab()
		{
			Groups = new KryptonCollection<KryptonRibbonGroup>(g => { g.Tab = this; Ribbon?.ArrangeGroups(); }, g => { g.Tab = null; Page.Controls.Remove(g.View); Ribbon?.ArrangeGroups(); });
		}

		internal KryptonRibbon Ribbon { get; set; }

		public KryptonCollection<KryptonRibbonGroup> Groups { get; }

		public string Text
		{
			get { return Page.Text; }
			set { Page.Text = value; }
		}

		public bool Visible
		{
			get { return _visible; }
			set
			{
				_visible = value;
				Ribbon?.SyncTabs();
			}
		}

		internal void Arrange()
		{
			int x = 2;
			foreach (KryptonRibbonGroup group in Groups)
			{
				if (group.View.Parent != Page)
				{
					Page.Controls.Add(group.View);
				}
				group.Arrange();
				group.View.Location = new Point(x, 2);
				x += group.View.Width + 2;
			}
		}
	}
}
