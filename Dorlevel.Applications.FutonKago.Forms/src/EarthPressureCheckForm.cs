/*
 * Lists trial-wedge earth pressures in a five-column details view. UpdateData clears the list and
 * refills it from the shared result: first one line per row with that row's largest wedge, then
 * the wedges of the first row's AroundMaxList. The constructor does not read the shared cells, so
 * the list shows nothing until UpdateData runs and changes only when UpdateData runs again.
 */
using Dorlevel.Applications.FutonKago.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Dorlevel.Applications.FutonKago.Forms
{
    /// <summary>
    /// 試行くさびによる土圧の確認画面です。各段で土圧が最大となるくさびと、最下段の最大付近の
    /// くさびを一覧にします。
    /// </summary>
    public class EarthPressureCheckForm : Form
    {
        private SharedObject<FutonKagoApplicationData> _applicationData;
        private SharedObject<FutonKagoApplicationResultData> _resultData;
        private ListView wedgeListView;

        public EarthPressureCheckForm(SharedObject<FutonKagoApplicationData> applicationData,
            SharedObject<FutonKagoApplicationResultData> resultData)
        {
            _applicationData = applicationData;
            _resultData = resultData;
            wedgeListView = new ListView();
            wedgeListView.Dock = DockStyle.Fill;
            wedgeListView.View = View.Details;
            wedgeListView.FullRowSelect = true;
            wedgeListView.GridLines = true;
            foreach (string header in new[] { "段", "すべり角 ω (°)", "P (kN/m)", "Ph (kN/m)", "Pv (kN/m)" })
            {
                wedgeListView.Columns.Add(header, 110);
            }
            Controls.Add(wedgeListView);
            ClientSize = new Size(570, 400);
            Text = "土圧の確認";
        }

        /// <summary>
        /// The list stays empty until this runs, and again while the result is not calculated.
        /// </summary>
        public void UpdateData()
        {
            wedgeListView.Items.Clear();
            FutonKagoApplicationResultData result = _resultData.Value;
            // An uncalculated result, or a design without earth pressure, leaves the list empty
            // after the Clear above.
            if (result == null || !result.HasCalculated || !_applicationData.Value.ConsidersEarthPressure)
            {
                return;
            }
            // Row labels count from 1. A row with no Doatsu or no maximum wedge is skipped, and
            // the labels keep each row's own number, for example 1段目 followed by 3段目.
            for (int i = 0; i < result.EachRow.Count; i++)
            {
                TotalKusabiDoatsu doatsu = result.EachRow[i].Doatsu;
                if (doatsu != null && doatsu.MaxDoatsu() != null)
                {
                    addWedge((i + 1) + "段目 最大", doatsu.MaxDoatsu());
                }
            }
            if (result.EachRow.Count > 0 && result.EachRow[0].Doatsu != null && result.EachRow[0].Doatsu.AroundMaxList != null)
            {
                foreach (KusabiDoatsu wedge in result.EachRow[0].Doatsu.AroundMaxList)
                {
                    addWedge("1段目 最大付近", wedge);
                }
            }
        }

        private void addWedge(string name, KusabiDoatsu wedge)
        {
            // ω is shown to one decimal place and P, Ph and Pv to three, formatted with the
            // current culture.
            wedgeListView.Items.Add(new ListViewItem(new[] { name, wedge.Omega.ToString("0.0"),
                wedge.P.ToString("0.000"), wedge.Ph.ToString("0.000"), wedge.Pv.ToString("0.000") }));
        }
    }
}
