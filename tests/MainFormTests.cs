/*
 * Drives the main window through reflection: private controls and shared data holders are fetched
 * by field name, then clicked, checked or read, and the Windows Forms message loop is pumped after
 * each action so the handlers finish before an assertion runs. Most tests start from the new-file
 * menu item, open steps with the flow buttons, and confirm or cancel on whichever child form
 * ChildFormManager holds open. Modal boxes and file dialogs are answered by a Windows Forms timer
 * that ticks inside their modal loop. Files go to the temp folder under fresh GUID names.
 */
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using Dorlevel;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Files;
using Dorlevel.Applications.FutonKago.Forms;
using Dorlevel.Applications.FutonKago.Forms.Billboard;
using Dorlevel.Applications.FutonKago.Forms.ChildForms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Xunit;

namespace FutonKago.Tests
{
	/// <summary>
	/// The main window built the way Program builds it (the tests begin behind the protection check) and
	/// driven through its menu, flow buttons and the steps' OK and キャンセル buttons.
	/// </summary>
	public class MainFormTests : IDisposable
	{
		/// <summary>
		/// xUnit builds one instance of the class per test, so each test gets its own window, which
		/// Dispose releases.
		/// </summary>
		private readonly MainForm _form = new MainForm();

		public MainFormTests()
		{
			// Button.PerformClick only raises Click when the button can be selected, which needs a
			// visible form, so the window is shown before any test clicks a flow or OK button.
			_form.Show();
			// The result table starts on, whatever an earlier test left in the settings.
			((KryptonRibbonGroupRadioButton)member(_form, "resultTableVislbleRadioButton")).Checked = true;
			// Pumps the messages queued by Show and the radio change so their handlers have run
			// before the test body starts.
			Application.DoEvents();
		}

		public void Dispose()
		{
			_form.Dispose();
		}

		/// <summary>
		/// Walks up the base types because GetField with NonPublic finds no private field declared
		/// on a base class; the first match wins, so a derived field hides a base field of the same
		/// name.
		/// </summary>
		private static object member(object owner, string name)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo info = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (info != null)
				{
					return info.GetValue(owner);
				}
			}
			// A renamed or removed field fails the test here instead of yielding null further on.
			throw new MissingFieldException(name);
		}

		private ChildFormManager manager => (ChildFormManager)member(_form, "_childFormManager");
		/// <summary>
		/// Progress is kept in the file data, not in the design, so it is read through a different
		/// holder than data.
		/// </summary>
		private InputFlowType progress => ((SharedObject<ApplicationFileData>)member(_form, "_applicationFileData")).Value.CurrentInputFlowStep;
		private FutonKagoApplicationData data => ((SharedObject<FutonKagoApplicationData>)member(_form, "_applicationData")).Value;
		/// <summary>
		/// The copy the open step's controls change: in CancelBringsBackTheDataAsItWas a check box
		/// alters it while data keeps the confirmed values.
		/// </summary>
		private FutonKagoApplicationData editedData => ((SharedObject<FutonKagoApplicationData>)member(_form, "_tempolaryApplicationData")).Value;
		private FutonKagoApplicationResultData editedResult => ((SharedObject<FutonKagoApplicationResultData>)member(_form, "_tempolaryResultData")).Value;
		private FutonKagoApplicationResultData result => ((SharedObject<FutonKagoApplicationResultData>)member(_form, "_resultData")).Value;

		/// <summary>
		/// The buttons are numbered 1 to 8 in flow order, matching the InputFlowType sequence
		/// asserted in the first test.
		/// </summary>
		private Button flowButton(int step) => (Button)member(_form, "kpFlowButton" + step);

		private void menu(string item)
		{
			((KryptonContextMenuItem)member(_form, item)).PerformClick();
			Application.DoEvents();
		}

		/// <summary>Clicks the step's flow button; returns the step that opened.</summary>
		private InputFlowType open(int step)
		{
			flowButton(step).PerformClick();
			Application.DoEvents();
			// A disabled step button raises no Click, so nothing opens and this reads
			// InputFlowType.None, as AnOptionalStepSwitchedOffIsSkipped relies on.
			return manager.OpenedFlowType;
		}

		private void press(string button)
		{
			((Button)member(manager.OpendChildForm, button)).PerformClick();
			Application.DoEvents();
		}

		private void check(string box, bool value)
		{
			((CheckBox)member(manager.OpendChildForm, box)).Checked = value;
			Application.DoEvents();
		}

		/// <summary>Opens and confirms the steps from..to in turn.</summary>
		private void confirm(int from, int to)
		{
			// Both ends are inclusive: confirm(1, 4) opens and confirms steps 1, 2, 3 and 4.
			for (int step = from; step <= to; step++)
			{
				open(step);
				press("okButton");
			}
		}

		private static byte[] bytes(object value)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				// Two objects count as equal when their serialised bytes match, which compares
				// every serialised field without relying on an Equals override.
				new BinaryFormatter().Serialize(stream, value);
				return stream.ToArray();
			}
		}

		/// <summary>Answers the next message box of this thread (e.g. a warning) with answer.</summary>
		private static void answerMessageBox(DialogResult answer)
		{
			// A Windows Forms timer ticks on this thread, so it runs inside the modal loop of the
			// message box that the next synchronous call opens, and can answer it from there.
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				// The open forms are copied to a list first because closing a form changes
				// Application.OpenForms during the loop.
				foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				{
					if (form.Modal)
					{
						timer.Dispose();
						// Setting DialogResult on a modal form closes it and ends the modal loop
						// with that answer.
						form.DialogResult = answer;
					}
				}
			};
			timer.Start();
		}

		private string saveAs()
		{
			string path = Path.Combine(Path.GetTempPath(), "design-" + Guid.NewGuid().ToString("N") + ".fkg");
			// What the Save As dialog leaves behind: the chosen file name.
			typeof(MainForm).GetField("_currentFileName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_form, path);
			menu("saveFileMenuItem");
			return path;
		}

		private KryptonRibbonRecentDoc recentDoc(string path)
		{
			// Each recent entry keeps its full path in Tag; a path that is not listed gives null.
			foreach (KryptonRibbonRecentDoc doc in ((KryptonRibbon)member(_form, "kryptonRibbon")).RibbonAppButton.AppButtonRecentDocs)
			{
				if ((string)doc.Tag == path)
				{
					return doc;
				}
			}
			return null;
		}

		[Fact]
		public void ANewDesignGoesThroughTheEightStepsToTheCalculatedResultAndItsTable()
		{
			menu("newFileMenuItem");
			List<InputFlowType> opened = new List<InputFlowType>();
			for (int step = 1; step <= 8; step++)
			{
				opened.Add(open(step));
				// The water and fluid steps turn on only if these boxes are checked on step 3;
				// without them, steps 5 and 6 would be skipped and the list would differ.
				if (step == 3)
				{
					// The water and fluid steps apply only with front water and the fluid force.
					check("waterCheck", true);
					check("fluidCheck", true);
				}
				press("okButton");
			}

			Assert.Equal(new[] { InputFlowType.SelectionBook, InputFlowType.Structure, InputFlowType.CalculationModel, InputFlowType.BackSoil,
				InputFlowType.Water, InputFlowType.Fluid, InputFlowType.CalculationConditions, InputFlowType.CalculationResults }, opened.ToArray());
			Assert.Equal(InputFlowType.Calculated, progress);
			Assert.True(result.HasCalculated);
			Assert.True(data.ConsidersFrontWater && data.ConsidersFruid);

			((Control)member(_form, "drawingPanel")).Refresh();
			// The Refresh above paints synchronously, which lays out the table drawer; without a
			// paint its rectangle stays empty.
			TableDrawer table = (TableDrawer)member(_form, "_tableDrawer");
			Assert.False(table.TableRectangle.IsEmpty);
			List<string[]> checks = ResultDrawingTableCreator.GetCheckLines(data, result);
			// One header row plus one row per check line; column 1 of line i appears in table row
			// i + 1, and column 3 holds the verdict.
			Assert.Equal(checks.Count + 1, table.DrawingTable.RowCount);
			for (int i = 0; i < checks.Count; i++)
			{
				Assert.Contains(checks[i][3], new[] { "OK", "NG" });
				Assert.Equal(checks[i][1], table.DrawingTable.Texts[i + 1, 1]);
			}
		}

		[Fact]
		public void AnOptionalStepSwitchedOffIsSkipped()
		{
			menu("newFileMenuItem");
			// A new design has front water off, so confirming step 4 moves progress straight to
			// step 7.
			confirm(1, 4);

			// A new design has no front water: the water and fluid steps are passed over.
			Assert.Equal(InputFlowType.CalculationConditions, progress);
			Assert.False(flowButton(5).Enabled);
			Assert.False(flowButton(6).Enabled);
			Assert.True(flowButton(7).Enabled);
			Assert.Equal(InputFlowType.None, open(5));
		}

		[Fact]
		public void TheResultTableSwitchesTheRealTimeCalculation()
		{
			menu("newFileMenuItem");
			confirm(1, 2);
			((KryptonRibbonGroupRadioButton)member(_form, "resultTableUnvislbleRadioButton")).Checked = true;
			// With the table hidden, editing the design must leave the edited result uncalculated.
			open(3);
			check("backSoilCheck", false);
			Assert.False(editedResult.HasCalculated);
			Assert.False(((KryptonRibbonGroupRadioButton)member(_form, "resultTableVislbleRadioButton")).Checked);

			// Switching it on calculates the design being edited at once, and every change after.
			((KryptonRibbonGroupRadioButton)member(_form, "resultTableVislbleRadioButton")).Checked = true;
			Assert.True(editedResult.HasCalculated);
			// The flag is cleared by hand so the next assertion shows a fresh calculation from the
			// following change, not a leftover true.
			editedResult.HasCalculated = false;
			check("backSoilCheck", true);
			Assert.True(editedResult.HasCalculated);
		}

		[Fact]
		public void TheResultTableOfATMYDesignChecksTheWallAsOneBlock()
		{
			menu("newFileMenuItem");
			editedData.ReferenceBook = ReferencesBookType.TMY;
			// The new-file command leaves step 1 open, so its OK is pressed without calling
			// open(1).
			press("okButton");
			confirm(2, 4);
			confirm(7, 8);

			List<string> names = ResultDrawingTableCreator.GetCheckLines(data, result).Select(l => l[0]).ToList();
			Assert.Equal(1, names.Count(n => n.StartsWith("転倒 Fs")));
			Assert.Equal(1, names.Count(n => n.StartsWith("滑動 Fs")));
			// A TMY design yields one overturning line and one sliding line, and no line
			// containing 段目.
			Assert.DoesNotContain(names, n => n.Contains("段目"));
		}

		[Fact]
		public void CancelBringsBackTheDataAsItWas()
		{
			menu("newFileMenuItem");
			confirm(1, 2);
			// The snapshot is taken once step 2 is confirmed, before step 3 changes anything.
			byte[] before = bytes(data);
			open(3);
			check("backSoilCheck", false);
			Assert.False(editedData.ConsidersEarthPressure);

			press("cancelButton");

			Assert.Equal(before, bytes(editedData));
			Assert.Equal(before, bytes(data));
			// Step 3 was cancelled, not confirmed, so progress still points at it.
			Assert.Equal(InputFlowType.CalculationModel, progress);
		}

		[Fact]
		public void SavingThenOpeningBringsBackTheDataAndTheProgress()
		{
			menu("newFileMenuItem");
			confirm(1, 2);
			open(3);
			check("waterCheck", true);
			press("okButton");
			byte[] saved = bytes(data);
			// By now step 3 has been confirmed with front water on, so progress is at step 4.
			string path = saveAs();

			menu("newFileMenuItem");
			Assert.Equal(InputFlowType.SelectionBook, progress);
			recentDoc(path).PerformClick();
			Application.DoEvents();

			Assert.Equal(saved, bytes(data));
			Assert.Equal(saved, bytes(editedData));
			Assert.Equal(InputFlowType.BackSoil, progress);
			// Front water is on, yet step 5 stays off because the saved progress has only reached
			// step 4.
			Assert.True(flowButton(4).Enabled && !flowButton(5).Enabled);
			File.Delete(path);
		}

		[Fact]
		public void ARecentFileThatNoLongerExistsIsRemovedFromTheList()
		{
			menu("newFileMenuItem");
			string path = saveAs();
			File.Delete(path);

			// The timer is armed before the click, whose missing-file message box would otherwise
			// block the test.
			answerMessageBox(DialogResult.OK);
			recentDoc(path).PerformClick();

			Assert.Null(recentDoc(path));
			RecentFileInfo stored = new RecentFileInfo();
			// The list is also read back from RecentFiles.txt, so the path must be gone from the
			// stored file as well as from the ribbon.
			stored.Load(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ProductInfo.ApplicationName, "RecentFiles.txt"));
			Assert.DoesNotContain(path, stored.Files);
		}

		[Fact]
		public void ADesignOfTheTMYBookIsLaidOutInTheTMYForm()
		{
			menu("newFileMenuItem");
			editedData.ReferenceBook = ReferencesBookType.TMY;
			press("okButton");

			open(2);

			// The TMY book picks its own layout form for step 2.
			Assert.IsType<KagoLayoutForm_TMY>(manager.OpendChildForm);
			// The open step's button is highlighted, though the TMY form is not a key of the button map.
			Assert.NotEqual(flowButton(3).BackColor, flowButton(2).BackColor);
		}

		/// <summary>Clicks an output button; answers the drawing-kind question with kind and the file dialog with path.</summary>
		private void output(string button, string path, DialogResult kind = DialogResult.None)
		{
			((SaveFileDialog)member(_form, "outputFileDialog")).FileName = path;
			// Each tick clicks Save on any open file dialog and gives kind to every other modal
			// form, such as the drawing-kind question or a message box.
			Timer timer = new Timer { Interval = 300 };
			timer.Tick += (s, e) =>
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
				{
					// The file dialog is Mono's form of a CommonDialog; its accept button saves.
					if (form.GetType().Name == "DialogForm")
					{
						((Button)form.AcceptButton).PerformClick();
					}
					else
					{
						form.DialogResult = kind;
					}
				}
			};
			timer.Start();
			((KryptonRibbonGroupButton)member(_form, button)).PerformClick();
			// Disposed once the click returns, so no later tick answers an unrelated dialog.
			timer.Dispose();
			Application.DoEvents();
		}

		[Fact]
		public void TheWordAndCadCommandsWriteTheirFilesForTheCalculatedDesign()
		{
			menu("newFileMenuItem");
			confirm(1, 4);
			confirm(7, 8);
			string report = Path.Combine(Path.GetTempPath(), "report-" + Guid.NewGuid().ToString("N") + ".docx");
			string drawing = Path.ChangeExtension(report, "dxf");

			output("wordButton", report);
			output("cadButton", drawing, DialogResult.No);

			// The report holds the calculated sliding factor; the drawing is the developed one, on the sheet.
			using (DocumentFormat.OpenXml.Packaging.WordprocessingDocument document = DocumentFormat.OpenXml.Packaging.WordprocessingDocument.Open(report, false))
			{
				Assert.Contains(result.EachRow[0].Sliding.Fs.ToString("0.000"), document.MainDocumentPart.Document.Body.InnerText);
			}
			string dxf = File.ReadAllText(drawing);
			// DXF text stores non-ASCII characters as \U+ escapes, so the expected title is
			// searched for in that escaped form.
			Assert.Contains(@"\U+6570\U+91CF\U+6839\U+62E0\U+56F3", dxf);
			File.Delete(report);
			File.Delete(drawing);

			// A placement that cannot be calculated gives its message and no file.
			editedData.N = 1;
			// N = 1 makes the placement impossible to calculate; the timer answers the message box
			// that the Word command shows instead of writing.
			answerMessageBox(DialogResult.OK);
			output("wordButton", report);
			Assert.False(File.Exists(report));
		}

		[Fact]
		public void TheCadCommandOnAQuadrangleDesignWritesItsStandardDrawing()
		{
			menu("newFileMenuItem");
			editedData.RetainingWall = RetainingWallType.Leaning;
			editedData.KagoMethod = KagoMethodType.Quadrangle;
			press("okButton");
			confirm(2, 4);
			confirm(7, 8);
			string drawing = Path.Combine(Path.GetTempPath(), "drawing-" + Guid.NewGuid().ToString("N") + ".dxf");

			// Were the drawing kind asked, 「いいえ」 would ask for the developed drawing, which has no placed baskets to number.
			output("cadButton", drawing, DialogResult.No);

			// The quadrangle method with a leaning wall gives the standard drawing, found here by
			// its escaped title.
			Assert.Contains(@"\U+6A19\U+6E96\U+56F3", File.ReadAllText(drawing));
			File.Delete(drawing);
		}

		[Fact]
		public void ALayerCheckBoxShowsOrHidesItsLayerOnTheDrawing()
		{
			menu("newFileMenuItem");
			confirm(1, 4);
			confirm(7, 8);
			Dorlevel.Drawing.Renderers.EntityRenderer renderer = (Dorlevel.Drawing.Renderers.EntityRenderer)member(_form, "_renderer");
			Func<Dorlevel.Drawing.EnLayer> wedgeLayer = () => renderer.PaperView.Entities.OfType<Dorlevel.Drawing.IEnPartialView>()
				.SelectMany(v => v.Entities.OfType<Dorlevel.Drawing.EnLayer>()).Single(l => l.Caption == "試行くさび");
			Assert.NotEmpty(wedgeLayer().Entities);
			Assert.True(wedgeLayer().Visibled.Value);

			KryptonRibbonGroupCheckBox trialWedge = (KryptonRibbonGroupCheckBox)member(_form, "trialWedgeCheckBox");
			Assert.True(trialWedge.Enabled);
			trialWedge.Checked = false;
			Assert.False(wedgeLayer().Visibled.Value);
			trialWedge.Checked = true;
			Assert.True(wedgeLayer().Visibled.Value);

			// Without real-time calculation the layer check boxes are off.
			((KryptonRibbonGroupRadioButton)member(_form, "resultTableUnvislbleRadioButton")).Checked = true;
			// Hiding the result table turns real-time calculation off, and with it the layer check
			// boxes.
			Assert.False(trialWedge.Enabled);
		}
	}
}
