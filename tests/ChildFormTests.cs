/*
 * Opens the input-step child forms inside a shown main window and checks what they do. The open
 * helper wires each form's requests into an ordered event log and answers calculation requests
 * with a fresh result for the same data object. Edits go through the form's PropertyGrid rows or
 * its check boxes. The tests then check the log, the event arguments the form passed on, and the
 * data it changed. Every step form must be opened through open, since the logs, captured arguments
 * and handed-back result all live in this instance's fields.
 */
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Files;
using Dorlevel.Applications.FutonKago.Forms.ChildForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace FutonKago.Tests
{
	/// <summary>The input steps, driven the way ChildFormManager drives them.</summary>
	public class ChildFormTests : IDisposable
	{
		/// <summary>
		/// Shown in the constructor so that child forms added to it can become visible, and
		/// disposed after each test.
		/// </summary>
		private readonly Form _mainWindow = new Form();
		/// <summary>
		/// Records, in order, each request and notification the opened forms raise; tests compare
		/// it with the whole expected sequence.
		/// </summary>
		private readonly List<string> _events = new List<string>();
		private ChildFormEventArgs _saving;
		private ChildFormEventArgs _closing;
		/// <summary>
		/// The result last given to a form in RequestCalculate, kept so tests can check with
		/// Assert.Same that the form passes on that very object.
		/// </summary>
		private FutonKagoApplicationResultData _handedBack;

		public ChildFormTests()
		{
			_mainWindow.Show();
		}

		public void Dispose()
		{
			_mainWindow.Dispose();
		}

		/// <summary>
		/// Hosts the form as a hidden child window, answers its requests as the manager does, then
		/// fills and shows it as ShowChildForm does.
		/// </summary>
		private T open<T>(T form, FutonKagoApplicationData data, bool haveToRecalculate = true) where T : ChildForm
		{
			// A form must stop being top-level before it can be added to another control's
			// Controls collection; WinForms refuses a top-level form as a child.
			form.TopLevel = false;
			_mainWindow.Controls.Add(form);
			form.Hide();
			form.HaveToRecalculate = haveToRecalculate;
			form.RequestChangeDrawing += (s, e) => _events.Add("draw");
			// Recalculates from the same data object the form edits, so the result reflects the
			// form's current input.
			form.RequestCalculate += (s, e) =>
			{
				_events.Add("calc");
				e.ResultData = _handedBack = TestDesigns.Calculate(data);
			};
			form.Saving += (s, e) =>
			{
				// The suffix records whether the form was already hidden when it raised the event;
				// a plain "saving" means it was still visible.
				_events.Add(form.Visible ? "saving" : "saving after hiding");
				_saving = e;
			};
			form.BeforeClose += (s, e) =>
			{
				_events.Add(form.Visible ? e.DialogResult.ToString() : e.DialogResult + " after hiding");
				_closing = e;
			};
			// CancelDrawing is on only while the form is filled and shown, and is cleared before
			// any test edit.
			form.CancelDrawing = true;
			form.SetApplicationData(data, TestDesigns.Calculate(data), new ApplicationFileData());
			// Reset after filling, so a later true reading comes only from the test's own edits.
			form.HasChangedInputData = false;
			form.ShowAsChild(_mainWindow);
			form.CancelDrawing = false;
			return form;
		}

		private static IEnumerable<GridItem> shownItems(PropertyGrid grid)
		{
			// Climbs from the selected item to the root so that every row of the grid is listed,
			// not only the selected item's neighbours.
			GridItem root = grid.SelectedGridItem;
			while (root.Parent != null)
			{
				root = root.Parent;
			}
			// Category rows are replaced by their children; only this one level of categories is
			// flattened.
			return root.GridItems.Cast<GridItem>().SelectMany(i => i.GridItemType == GridItemType.Category ? i.GridItems.Cast<GridItem>() : new[] { i });
		}

		private static IEnumerable<string> shownMembers(Form form)
		{
			return form.Controls.OfType<PropertyGrid>().SelectMany(shownItems).Select(i => i.PropertyDescriptor.Name);
		}

		/// <summary>Enters a value in the grid row of the member, as the user does.</summary>
		private static void edit(Form form, string member, object value)
		{
			foreach (PropertyGrid grid in form.Controls.OfType<PropertyGrid>())
			{
				GridItem item = shownItems(grid).FirstOrDefault(i => i.PropertyDescriptor.Name == member);
				if (item == null)
				{
					continue;
				}
				// Read before SetValue because the event arguments carry the value from before the
				// edit.
				object oldValue = item.Value;
				item.PropertyDescriptor.SetValue(grid.SelectedObject, value);
				// SetValue alone raises no grid event, so the grid's non-public
				// OnPropertyValueChanged is invoked to make the form react as it does to a user's
				// edit.
				typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(grid, new object[] { new PropertyValueChangedEventArgs(item, oldValue) });
				return;
			}
			// Reached only when no grid on the form shows the member, so a test fails instead of
			// silently skipping the edit.
			throw new InvalidOperationException(member + " is not shown");
		}

		private static CheckBox check(Form form, string name)
		{
			// Searches nested containers too, and Single fails unless exactly one control has the
			// name.
			return (CheckBox)form.Controls.Find(name, true).Single();
		}

		[Fact]
		public void EveryInputIsEditedInExactlyOneStep()
		{
			var data = TestDesigns.Gravity();
			var steps = new List<IEnumerable<string>>
			{
				shownMembers(open(new SelectionBookForm(), data)),
				shownMembers(open(new KagoLayoutForm_TMY(), data)),
				// The calculation model step sets these with its check boxes.
				new[] { "ConsidersEarthPressure", "ConsiderEarthquakeDoatsu", "ConsidersFrontWater", "ConsidersWaterShield", "ConsidersBackWater",
					"ConsidersWaterPressure", "ConsidersWaterPressureVerticalForce", "ConsidersFruid", "CalculatesTractive" },
				shownMembers(open(new BackSoilForm(), data)),
				shownMembers(open(new WaterForm(), data)),
				shownMembers(open(new FluidAndTractiveForm(), data)),
				shownMembers(open(new CalculationConditionsForm(), data)),
			};
			var edited = steps.SelectMany(s => s).ToList();
			// B2 is always the calculation's own (RowN[0]·B, or from B1, H1 and N1).
			var inputs = TypeDescriptor.GetProperties(typeof(FutonKagoApplicationData)).Cast<PropertyDescriptor>()
				.Where(p => p.IsBrowsable && !p.IsReadOnly && p.Name != "B2").Select(p => p.Name);

			// No input may be listed by two steps.
			Assert.Empty(edited.GroupBy(n => n).Where(g => g.Count() > 1).Select(g => g.Key));
			// Together the steps must cover exactly the browsable, writable inputs apart from B2.
			Assert.Equal(inputs.OrderBy(n => n), edited.OrderBy(n => n));
			// The standard layout leaves out the mesh part of the TMY book.
			Assert.Equal(steps[1].Except(new[] { "BG", "GammaG", "GammaH", "TMYContentsName", "TMYMeshZoneName", "TMYNonwovenName" }).OrderBy(n => n),
				shownMembers(open(new KagoLayoutForm(), data)).OrderBy(n => n));
		}

		[Fact]
		public void SaveAndCloseHandsTheEditedDataAndTheNewResultToTheManager()
		{
			var data = TestDesigns.Water();
			var form = open(new WaterForm(), data);

			edit(form, "Hd", 0.8);
			form.SaveAndClose();

			// With recalculation on, saving calculates, then redraws, then saves, and closes with
			// OK while the form is still visible.
			Assert.Equal(new[] { "calc", "draw", "saving", "OK" }, _events);
			Assert.True(form.HasChangedInputData);
			Assert.False(form.Visible);
			// The form edits the data object it was given in place rather than handing back a
			// copy.
			Assert.Same(data, _saving.TempolaryApplicationData);
			Assert.Equal(0.8, _saving.TempolaryApplicationData.Hd);
			Assert.Same(_handedBack, _saving.TempolaryResultData);
			Assert.Same(_handedBack, _closing.TempolaryResultData);
		}

		[Fact]
		public void CancelClosesWithoutSaving()
		{
			// Opened with recalculation off, so an edit should not raise a calculation request.
			var form = open(new KagoLayoutForm(), TestDesigns.Gravity(), false);

			edit(form, "H", 0.6);
			((Button)form.Controls.Find("cancelButton", true).Single()).PerformClick();

			// Without real-time calculation an edit only asks for a redraw.
			Assert.Equal(new[] { "draw", "Cancel" }, _events);
			Assert.Equal(DialogResult.Cancel, _closing.DialogResult);
			Assert.Null(_saving);
			Assert.False(form.Visible);
		}

		[Fact]
		public void CalculationModelWaterCheckSetsTheWaterCases()
		{
			var data = TestDesigns.Water();
			data.ConsidersWaterShield = true;
			data.ConsidersWaterPressureVerticalForce = true;
			data.CalculatesTractive = true;
			var form = open(new CalculationModelForm(), data, false);

			// Unchecking water clears every water case and disables the dependent check boxes.
			check(form, "waterCheck").Checked = false;

			Assert.False(data.ConsidersFrontWater);
			Assert.False(data.ConsidersWaterShield || data.ConsidersBackWater || data.ConsidersWaterPressure
				|| data.ConsidersWaterPressureVerticalForce || data.ConsidersFruid || data.CalculatesTractive);
			Assert.False(check(form, "sheetCheck").Enabled || check(form, "waterPressureCheck").Enabled || check(form, "fluidCheck").Enabled);
			Assert.True(form.HasChangedInputData);

			// Water on turns the tractive force check on for the Jakago book only.
			check(form, "waterCheck").Checked = true;
			Assert.True(data.ConsidersFrontWater && data.CalculatesTractive);
			var donou = TestDesigns.Gravity();
			donou.ReferenceBook = ReferencesBookType.Donou;
			// This second form is hosted in the same window, and its events go to the same log.
			check(open(new CalculationModelForm(), donou, false), "waterCheck").Checked = true;
			Assert.True(donou.ConsidersFrontWater);
			Assert.False(donou.CalculatesTractive);
		}

		[Fact]
		public void EachHelpButtonOfTheModelStepShowsItsOwnTextWithItsCloseButtonInside()
		{
			var form = open(new CalculationModelForm(), TestDesigns.Water(), false);
			var shown = new List<string>();
			// Each timer is started before the click because PerformClick blocks in the modal
			// dialog's loop; the timer then ticks inside that loop.
			foreach (string button in new[] { "button2", "EarthPressureReferenceButton" })
			{
				// Reads the dialog the button opens, then closes it with its 閉じる button.
				Timer timer = new Timer { Interval = 100 };
				timer.Tick += (s, e) =>
				{
					// Ticks that come before the dialog appears find no modal form and wait for
					// the next tick.
					Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
					if (dialog == null)
					{
						return;
					}
					// Disposed first so that the timer cannot fire again while this dialog is
					// closing.
					timer.Dispose();
					Button close = (Button)dialog.Controls.Find("button1", true).Single();
					shown.Add(dialog.Text + ": " + dialog.Controls.Find("label1", true).Single().Text);
					shown.Add(dialog.ClientRectangle.Contains(close.Bounds) ? "閉じる inside" : "閉じる outside");
					close.PerformClick();
				};
				timer.Start();
				((Button)form.Controls.Find(button, true).Single()).PerformClick();
			}

			// Two entries per button: the dialog's caption and text, then where its close button
			// lies.
			Assert.Equal(4, shown.Count);
			Assert.StartsWith("遮水シート: 遮水シートは、", shown[0]);
			Assert.StartsWith("地震時の土圧設定: 地震時の検討を行う場合に、", shown[2]);
			Assert.Equal("閉じる inside", shown[1]);
			Assert.Equal("閉じる inside", shown[3]);
		}
	}
}
