// Stand-in for the Krypton ribbon's groups and group items (ComponentFactory.Krypton.Ribbon): each group is a
// framed panel on its tab's page; buttons, check boxes, radio buttons, galleries and custom controls are plain
// Windows Forms controls laid out in it by their containers (a triple side by side, lines three to a column).
using ComponentFactory.Krypton.Toolkit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Ribbon
{
	public class KryptonRibbonGroup : Component
	{
		private const int CaptionHeight = 16;

		internal readonly Panel View = new Panel();
		private string _caption = "";
		private string _textLine1 = "Group";
		private string _textLine2 = "";

		public KryptonRibbonGroup()
		{
			Items = new KryptonCollection<KryptonRibbonGroupContainer>(c => { c.Group = this; RequestLayout(); }, c => { c.Group = null; c.RemoveViews(); RequestLayout(); });
			View.BorderStyle = BorderStyle.FixedSingle;
			View.Height = KryptonRibbon.GroupHeight;
			View.Paint += (s, e) =>
			{
				Rectangle band = new Rectangle(0, View.ClientSize.Height - CaptionHeight, View.ClientSize.Width, CaptionHeight);
				e.Graphics.FillRectangle(SystemBrushes.ControlLight, band);
				TextRenderer.DrawText(e.Graphics, _caption, View.Font, band, SystemColors.ControlText,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			};
			UpdateCaption();
		}

		internal KryptonRibbonTab Tab { get; set; }

		public KryptonCollection<KryptonRibbonGroupContainer> Items { get; }

		public string TextLine1
		{
			get { return _textLine1; }
			set
			{
				_textLine1 = value;
				UpdateCaption();
			}
		}

		public string TextLine2
		{
			get { return _textLine2; }
			set
			{
				_textLine2 = value;
				UpdateCaption();
			}
		}

		private void UpdateCaption()
		{
			_caption = (_textLine1 + " " + _textLine2).Trim();
			View.Invalidate();
			RequestLayout();
		}

		internal void RequestLayout()
		{
			Tab?.Ribbon?.ArrangeGroups();
		}

		internal void Arrange()
		{
			int x = 3;
			foreach (KryptonRibbonGroupContainer container in Items)
			{
				x += container.Arrange(View, x, 3);
			}
			int captionWidth = TextRenderer.MeasureText(_caption, View.Font).Width + 8;
			View.Width = Math.Max(x + 3, captionWidth);
		}

		/// <summary>The items of every container of the group, e.g. the radio buttons that exclude each other.</summary>
		internal IEnumerable<KryptonRibbonGroupItem> AllItems()
		{
			foreach (KryptonRibbonGroupContainer container in Items)
			{
				foreach (KryptonRibbonGroupItem item in container.Children)
				{
					yield return item;
				}
			}
		}
	}

	public abstract class KryptonRibbonGroupItem : Component
	{
		private bool _visible = true;
		private bool _enabled = true;

		internal KryptonRibbonGroupContainer OwnerContainer { get; set; }

		internal virtual KryptonRibbonGroup OwnerGroup => OwnerContainer?.OwnerGroup;

		public bool Visible
		{
			get { return _visible; }
			set
			{
				_visible = value;
				RequestLayout();
			}
		}

		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				_enabled = value;
				RequestLayout();
			}
		}

		/// <summary>The plain control that shows the item.</summary>
		internal virtual Control View => null;

		/// <summary>Brings the view up to date for a large (triple) or small (lines) slot and returns its size.</summary>
		internal virtual Size Prepare(bool large)
		{
			return Size.Empty;
		}

		internal void RequestLayout()
		{
			OwnerGroup?.RequestLayout();
		}
	}

	public abstract class KryptonRibbonGroupContainer : KryptonRibbonGroupItem
	{
		internal KryptonRibbonGroup Group { get; set; }

		internal override KryptonRibbonGroup OwnerGroup => Group;

		internal virtual IEnumerable<KryptonRibbonGroupItem> Children => new KryptonRibbonGroupItem[0];

		/// <summary>Places the views at x, y in the group's panel; returns the width taken, 0 when hidden.</summary>
		internal abstract int Arrange(Control host, int x, int y);

		internal virtual void RemoveViews()
		{
			foreach (KryptonRibbonGroupItem item in Children)
			{
				item.View?.Parent?.Controls.Remove(item.View);
			}
		}

		/// <summary>Shows or hides each child's view; returns the visible ones with their prepared sizes.</summary>
		protected List<KeyValuePair<Control, Size>> PrepareChildren(Control host, bool large)
		{
			List<KeyValuePair<Control, Size>> shown = new List<KeyValuePair<Control, Size>>();
			foreach (KryptonRibbonGroupItem item in Children)
			{
				Control view = item.View;
				if (view.Parent != host)
				{
					host.Controls.Add(view);
				}
				bool show = Visible && item.Visible;
				view.Visible = show;
				view.Enabled = Enabled && item.Enabled;
				if (show)
				{
					shown.Add(new KeyValuePair<Control, Size>(view, item.Prepare(large)));
				}
			}
			return shown;
		}
	}

	/// <summary>Up to three items side by side, each the full height of the group (large buttons).</summary>
	public class KryptonRibbonGroupTriple : KryptonRibbonGroupContainer
	{
		public KryptonRibbonGroupTriple()
		{
			Items = new KryptonCollection<KryptonRibbonGroupItem>(i => { i.OwnerContainer = this; RequestLayout(); }, i => { i.OwnerContainer = null; i.View?.Parent?.Controls.Remove(i.View); RequestLayout(); });
		}

		public KryptonCollection<KryptonRibbonGroupItem> Items { get; }

		internal override IEnumerable<KryptonRibbonGroupItem> Children => Items;

		internal override int Arrange(Control host, int x, int y)
		{
			int width = 0;
			foreach (KeyValuePair<Control, Size> shown in PrepareChildren(host, true))
			{
				shown.Key.Bounds = new Rectangle(x + width, y, shown.Value.Width, shown.Value.Height);
				width += shown.Value.Width + 2;
			}
			return width;
		}
	}

	/// <summary>Small items stacked three to a column.</summary>
	public class KryptonRibbonGroupLines : KryptonRibbonGroupContainer
	{
		private const int LineHeight = 24;

		public KryptonRibbonGroupLines()
		{
			Items = new KryptonCollection<KryptonRibbonGroupItem>(i => { i.OwnerContainer = this; RequestLayout(); }, i => { i.OwnerContainer = null; i.View?.Parent?.Controls.Remove(i.View); RequestLayout(); });
		}

		public KryptonCollection<KryptonRibbonGroupItem> Items { get; }

		internal override IEnumerable<KryptonRibbonGroupItem> Children => Items;

		internal override int Arrange(Control host, int x, int y)
		{
			int column = x;
			int columnWidth = 0;
			int line = 0;
			foreach (KeyValuePair<Control, Size> shown in PrepareChildren(host, false))
			{
				if (line == 3)
				{
					column += columnWidth + 4;
					columnWidth = 0;
					line = 0;
				}
				shown.Key.Bounds = new Rectangle(column, y + line * LineHeight, shown.Value.Width, LineHeight - 2);
				columnWidth = Math.Max(columnWidth, shown.Value.Width);
				line++;
			}
			return line == 0 ? 0 : column + columnWidth + 4 - x;
		}
	}

	public class KryptonRibbonGroupSeparator : KryptonRibbonGroupContainer
	{
		private readonly Label _view = new Label();

		public KryptonRibbonGroupSeparator()
		{
			_view.BorderStyle = BorderStyle.Fixed3D;
		}

		internal override int Arrange(Control host, int x, int y)
		{
			if (_view.Parent != host)
			{
				host.Controls.Add(_view);
			}
			_view.Visible = Visible;
			_view.Bounds = new Rectangle(x + 2, y, 2, 3 * 24 - 2);
			return Visible ? 8 : 0;
		}

		internal override void RemoveViews()
		{
			_view.Parent?.Controls.Remove(_view);
		}
	}

	public class KryptonRibbonGroupButton : KryptonRibbonGroupItem
	{
		private readonly Button _view = new Button();
		private string _textLine1 = "Button";
		private string _textLine2 = "";
		private Image _imageSmall;
		private Image _imageLarge;

		public KryptonRibbonGroupButton()
		{
			_view.FlatStyle = FlatStyle.Flat;
			_view.FlatAppearance.BorderSize = 0;
			_view.Click += (s, e) => PerformClick();
		}

		public string TextLine1
		{
			get { return _textLine1; }
			set
			{
				_textLine1 = value;
				RequestLayout();
			}
		}

		public string TextLine2
		{
			get { return _textLine2; }
			set
			{
				_textLine2 = value;
				RequestLayout();
			}
		}

		public Image ImageSmall
		{
			get { return _imageSmall; }
			set
			{
				_imageSmall = value;
				RequestLayout();
			}
		}

		public Image ImageLarge
		{
			get { return _imageLarge; }
			set
			{
				_imageLarge = value;
				RequestLayout();
			}
		}

		public event EventHandler Click;

		public void PerformClick()
		{
			Click?.Invoke(this, EventArgs.Empty);
		}

		internal override Control View => _view;

		internal override Size Prepare(bool large)
		{
			string text = large && _textLine2.Length > 0 ? _textLine1 + "\n" + _textLine2 : (_textLine1 + " " + _textLine2).Trim();
			Image image = large ? _imageLarge ?? _imageSmall : _imageSmall ?? _imageLarge;
			_view.Text = text;
			_view.Image = image;
			_view.TextImageRelation = large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
			_view.ImageAlign = large ? ContentAlignment.TopCenter : ContentAlignment.MiddleLeft;
			_view.TextAlign = large ? ContentAlignment.BottomCenter : ContentAlignment.MiddleLeft;
			Size textSize = TextRenderer.MeasureText(text, _view.Font);
			Size imageSize = image?.Size ?? Size.Empty;
			if (large)
			{
				return new Size(Math.Max(textSize.Width, imageSize.Width) + 12, 3 * 24 - 2);
			}
			return new Size(textSize.Width + imageSize.Width + 16, 22);
		}
	}

	public class KryptonRibbonGroupCheckBox : KryptonRibbonGroupItem
	{
		private readonly CheckBox _view = new CheckBox();
		private bool _checked;
		private string _textLine1 = "CheckBox";
		private string _textLine2 = "";

		public KryptonRibbonGroupCheckBox()
		{
			_view.AutoCheck = false;
			// The view only mirrors Checked, whatever the control itself does on focus or click.
			_view.CheckedChanged += (s, e) => _view.Checked = _checked;
			_view.Click += (s, e) =>
			{
				Checked = !Checked;
				Click?.Invoke(this, EventArgs.Empty);
			};
		}

		public string TextLine1
		{
			get { return _textLine1; }
			set
			{
				_textLine1 = value;
				RequestLayout();
			}
		}

		public string TextLine2
		{
			get { return _textLine2; }
			set
			{
				_textLine2 = value;
				RequestLayout();
			}
		}

		public bool Checked
		{
			get { return _checked; }
			set
			{
				if (_checked == value)
				{
					return;
				}
				_checked = value;
				_view.Checked = value;
				CheckedChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public event EventHandler Click;
		public event EventHandler CheckedChanged;

		internal override Control View => _view;

		internal override Size Prepare(bool large)
		{
			_view.Text = (_textLine1 + " " + _textLine2).Trim();
			return new Size(TextRenderer.MeasureText(_view.Text, _view.Font).Width + 24, 22);
		}
	}

	/// <summary>Checking one unchecks the other radio buttons of the same group.</summary>
	public class KryptonRibbonGroupRadioButton : KryptonRibbonGroupItem
	{
		private readonly RadioButton _view = new RadioButton();
		private bool _checked;
		private string _textLine1 = "RadioButton";
		private string _textLine2 = "";

		public KryptonRibbonGroupRadioButton()
		{
			_view.AutoCheck = false;
			// The view only mirrors Checked, whatever the control itself does on focus or click.
			_view.CheckedChanged += (s, e) => _view.Checked = _checked;
			_view.Click += (s, e) =>
			{
				Checked = true;
				Click?.Invoke(this, EventArgs.Empty);
			};
		}

		public string TextLine1
		{
			get { return _textLine1; }
			set
			{
				_textLine1 = value;
				RequestLayout();
			}
		}

		public string TextLine2
		{
			get { return _textLine2; }
			set
			{
				_textLine2 = value;
				RequestLayout();
			}
		}

		public bool Checked
		{
			get { return _checked; }
			set
			{
				if (_checked == value)
				{
					return;
				}
				_checked = value;
				_view.Checked = value;
				if (value)
				{
					IEnumerable<KryptonRibbonGroupItem> others = OwnerGroup?.AllItems() ?? OwnerContainer?.Children ?? new KryptonRibbonGroupItem[0];
					foreach (KryptonRibbonGroupItem item in others)
					{
						if (item != this && item is KryptonRibbonGroupRadioButton radio)
						{
							radio.Checked = false;
						}
					}
				}
				CheckedChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public event EventHandler Click;
		public event EventHandler CheckedChanged;

		internal override Control View => _view;

		internal override Size Prepare(bool large)
		{
			_view.Text = (_textLine1 + " " + _textLine2).Trim();
			return new Size(TextRenderer.MeasureText(_view.Text, _view.Font).Width + 24, 22);
		}
	}

	/// <summary>The images of an image list as a row of buttons; clicking one selects it.</summary>
	public class KryptonRibbonGroupGallery : KryptonRibbonGroupItem
	{
		private readonly FlowLayoutPanel _view = new FlowLayoutPanel();
		private ImageList _imageList;
		private int _selectedIndex = -1;

		public KryptonRibbonGroupGallery()
		{
			_view.WrapContents = false;
			_view.Margin = Padding.Empty;
		}

		public ImageList ImageList
		{
			get { return _imageList; }
			set
			{
				_imageList = value;
				RequestLayout();
			}
		}

		public int SelectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				if (_selectedIndex == value)
				{
					return;
				}
				_selectedIndex = value;
				RequestLayout();
				SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public event EventHandler SelectedIndexChanged;

		internal override Control View => _view;

		internal override Size Prepare(bool large)
		{
			int count = _imageList?.Images.Count ?? 0;
			while (_view.Controls.Count > count)
			{
				_view.Controls.RemoveAt(_view.Controls.Count - 1);
			}
			while (_view.Controls.Count < count)
			{
				int index = _view.Controls.Count;
				Button button = new Button();
				button.FlatStyle = FlatStyle.Flat;
				button.Margin = new Padding(1);
				button.Click += (s, e) => SelectedIndex = index;
				_view.Controls.Add(button);
			}
			if (count == 0)
			{
				return Size.Empty;
			}
			Size cell = _imageList.ImageSize + new Size(6, 6);
			for (int i = 0; i < count; i++)
			{
				Button button = (Button)_view.Controls[i];
				button.Image = _imageList.Images[i];
				button.Size = cell;
				button.FlatAppearance.BorderSize = i == _selectedIndex ? 2 : 0;
			}
			// Each image gets its own button in one unwrapped row, so the gallery's width grows
			// with the image count; the Krypton gallery instead shows a limited number of items
			// with scroll and drop-down buttons.
			return new Size(count * (cell.Width + 2), Math.Min(cell.Height + 2, 3 * 24 - 2));
		}
	}

	/// <summary>Hosts any control in the group at the control's own size.</summary>
	public class KryptonRibbonGroupCustomControl : KryptonRibbonGroupItem
	{
		private readonly Panel _empty = new Panel();
		private Control _customControl;

		public Control CustomControl
		{
			get { return _customControl; }
			set
			{
				if (_customControl != null && _customControl.Parent == OwnerGroup?.View)
				{
					_customControl.Parent.Controls.Remove(_customControl);
				}
				_customControl = value;
				RequestLayout();
			}
		}

		internal override Control View => _customControl ?? _empty;

		internal override Size Prepare(bool large)
		{
			return _customControl?.Size ?? Size.Empty;
		}
	}
}
