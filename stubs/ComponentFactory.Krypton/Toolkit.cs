// Stand-in for the Krypton toolkit (ComponentFactory.Krypton.Toolkit): plain Windows Forms controls for the
// Krypton form, button, numeric up-down and the context-menu items of the ribbon's application menu.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
	public class KryptonForm : Form
	{
	}

	public class KryptonButton : Button
	{
	}

	public class KryptonNumericUpDown : NumericUpDown
	{
	}

	/// <summary>The child collections of the ribbon and menus: AddRange as the designer writes it; the owner hears of each change.</summary>
	public class KryptonCollection<T> : Collection<T>
	{
		private readonly Action<T> _added;
		private readonly Action<T> _removed;

		internal KryptonCollection(Action<T> added, Action<T> removed)
		{
			_added = added;
			_removed = removed;
		}

		public void AddRange(T[] items)
		{
			foreach (T item in items)
			{
				Add(item);
			}
		}

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			_added?.Invoke(item);
		}

		protected override void SetItem(int index, T item)
		{
			T old = this[index];
			base.SetItem(index, item);
			_removed?.Invoke(old);
			_added?.Invoke(item);
		}

		protected override void RemoveItem(int index)
		{
			T old = this[index];
			base.RemoveItem(index);
			_removed?.Invoke(old);
		}

		protected override void ClearItems()
		{
			List<T> old = new List<T>(this);
			base.ClearItems();
			foreach (T item in old)
			{
				_removed?.Invoke(item);
			}
		}
	}

	/// <summary>An entry of a Krypton context menu; the menu is turned into a ToolStrip drop-down each time it opens.</summary>
	public abstract class KryptonContextMenuItemBase : Component
	{
		internal abstract void AddTo(ToolStripItemCollection target);
	}

	public class KryptonContextMenuItem : KryptonContextMenuItemBase
	{
		public KryptonContextMenuItem()
		{
		}

		public KryptonContextMenuItem(string text)
		{
			Text = text;
		}

		public string Text { get; set; } = "";
		public Image Image { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Visible { get; set; } = true;

		public event EventHandler Click;

		public void PerformClick()
		{
			Click?.Invoke(this, EventArgs.Empty);
		}

		internal override void AddTo(ToolStripItemCollection target)
		{
			if (!Visible)
			{
				return;
			}
			ToolStripMenuItem view = new ToolStripMenuItem(Text, Image);
			view.Enabled = Enabled;
			view.Click += (s, e) => PerformClick();
			target.Add(view);
		}
	}

	public class KryptonContextMenuSeparator : KryptonContextMenuItemBase
	{
		internal override void AddTo(ToolStripItemCollection target)
		{
			target.Add(new ToolStripSeparator());
		}
	}

	/// <summary>A run of items shown in line with the items around it.</summary>
	public class KryptonContextMenuItems : KryptonContextMenuItemBase
	{
		public KryptonContextMenuItems()
		{
			Items = new KryptonCollection<KryptonContextMenuItemBase>(null, null);
		}

		public KryptonCollection<KryptonContextMenuItemBase> Items { get; }

		internal override void AddTo(ToolStripItemCollection target)
		{
			foreach (KryptonContextMenuItemBase item in Items)
			{
				item.AddTo(target);
			}
		}
	}

	public class KryptonContextMenu : Component
	{
		public KryptonContextMenu()
		{
			Items = new KryptonCollection<KryptonContextMenuItemBase>(null, null);
		}

		public KryptonCollection<KryptonContextMenuItemBase> Items { get; }
	}
}
