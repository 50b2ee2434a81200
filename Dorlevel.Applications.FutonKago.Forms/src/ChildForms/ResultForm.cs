/*
 * Shows the checks from ResultDrawingTableCreator.GetCheckLines in a list, with a judgement label
 * above it. Loading data first asks for a calculation, then rebuilds the list from the form's
 * fields.
 */
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Forms.Billboard;
using System.Drawing;
using System.Windows.Forms;

namespace Dorlevel.Applications.FutonKago.Forms.ChildForms
{
    /// <summary>
    /// Step 8, 計算結果: opening it calculates the temporary data; the list shows every check of every
    /// row with its judgement, NG in red, and the line above it whether the design passes them all.
    /// </summary>
    public class ResultForm : ChildForm
    {
        private ListView resultListView;
        private Label judgementLabel;

        public ResultForm(MainForm mainForm) : base()
        {
            SuspendLayout();
            resultListView = new ListView();
            resultListView.Dock = DockStyle.Fill;
            resultListView.View = View.Details;
            resultListView.FullRowSelect = true;
            resultListView.GridLines = true;
            // This cast requires ResultTableBackBrush to be a SolidBrush; any other brush throws
            // here.
            resultListView.BackColor = ((SolidBrush)mainForm.ResultTableBackBrush).Color;
            foreach (string header in ResultDrawingTableCreator.Headers)
            {
                // The item column is 150 px wide and the other columns are 66 px.
                resultListView.Columns.Add(header, header == ResultDrawingTableCreator.Headers[0] ? 150 : 66);
            }
            judgementLabel = new Label();
            judgementLabel.Dock = DockStyle.Top;
            judgementLabel.Height = 28;
            judgementLabel.TextAlign = ContentAlignment.MiddleLeft;
            Controls.Add(judgementLabel);
            Controls.Add(resultListView);
            // Bringing the label, then the list, to the front puts the list first in Controls. The
            // list is then docked last, so it fills what the title, the judgement label and the
            // button panel leave.
            judgementLabel.BringToFront();
            resultListView.BringToFront();
            Name = "ResultForm";
            Text = "計算結果";
            OkAndCancelButtonVisible = true;
            ResumeLayout(false);
        }

        protected override void onLoadingApplicationData(FutonKagoApplicationData tempolaryAppData, FutonKagoApplicationResultData tempolaryResultData)
        {
            // The calculation replaces _tempolaryResultData, so the lines below read the fields,
            // not the possibly stale parameter.
            onRequestCalculate();
            resultListView.Items.Clear();
            bool safe = true;
            foreach (string[] line in ResultDrawingTableCreator.GetCheckLines(_tempolaryAppData, _tempolaryResultData))
            {
                ListViewItem item = new ListViewItem(line);
                // Any value other than "OK" counts as failing, including "-" for checks that were
                // not calculated.
                if (line[3] != "OK")
                {
                    item.ForeColor = Color.Red;
                    safe = false;
                }
                resultListView.Items.Add(item);
            }
            // The message for an uncalculated result wins over the others. In that case every line
            // is "-", so safe is false and the text shows red.
            judgementLabel.Text = _tempolaryResultData == null || !_tempolaryResultData.HasCalculated ? "計算できません。入力を見直してください。" :
                safe ? "すべての照査を満たしています。" : "満たさない照査があります (NG)。";
            // Green appears only when every line is "OK".
            judgementLabel.ForeColor = safe ? Color.DarkGreen : Color.Red;
        }
    }
}
