using Dorlevel.Applications.FutonKago.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dorlevel.Applications.FutonKago.Forms.ChildForms
{
	/// <summary>
	/// 入力ステップの子画面のうち、一時データの項目をプロパティグリッドで編集するもの。Each grid shows
	/// the members of one Category of FutonKagoApplicationData under their display names; the first
	/// fills the form, the others sit below it.
	/// </summary>
	public class InputPropertiesForm : ChildForm
	{
		private List<PropertyGrid> _propertyGrids = new List<PropertyGrid>();

		protected InputPropertiesForm(params string[] categories) : base()
		{
			SuspendLayout();
			// Added from the last: the fill grid must come first in Controls to take the space
			// the docked ones leave.
			for (int i = categories.Length - 1; i >= 0; i--)
			{
				PropertyGrid propertyGrid = new PropertyGrid();
				// Mono's PropertyGrid keeps a new BrowsableAttributes only once its getter has
				// made the default one.
				AttributeCollection defaultAttributes = propertyGrid.BrowsableAttributes;
				propertyGrid.BrowsableAttributes = new AttributeCollection(new CategoryAttribute(categories[i]));
				propertyGrid.Dock = i == 0 ? DockStyle.Fill : DockStyle.Bottom;
				propertyGrid.Height = 110;
				propertyGrid.HelpVisible = false;
				propertyGrid.Name = "propertyGrid" + (i + 1);
				propertyGrid.PropertySort = PropertySort.Alphabetical;
				propertyGrid.TabIndex = i;
				propertyGrid.ToolbarVisible = false;
				propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
				Controls.Add(propertyGrid);
				propertyGrid.BringToFront();
				_propertyGrids.Insert(0, propertyGrid);
			}
			OkAndCancelButtonVisible = true;
			ResumeLayout(false);
		}

		protected override void onLoadingApplicationData(FutonKagoApplicationData tempolaryAppData, FutonKagoApplicationResultData tempolaryResultData)
		{
			foreach (PropertyGrid propertyGrid in _propertyGrids)
			{
				propertyGrid.SelectedObject = _tempolaryAppData;
				propertyGrid.Refresh();
			}
		}

		private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			HasChangedInputData = true;
			if (HaveToRecalculate) { onRequestCalculate(); } //計算が必要な場合は計算
			onRequestChangeDrawing();
			// The calculation sets some inputs from others (RowN from N and TopN, N1, Delta, ...).
			foreach (PropertyGrid propertyGrid in _propertyGrids)
			{
				propertyGrid.Refresh();
			}
		}
	}
}
