using Dorlevel.Applications.FutonKago.Files;
using System.Collections.Generic;

namespace Dorlevel.Applications.FutonKago.Forms
{
    /// <summary>
    /// アプリケーション全体で共有する製品情報と入力の流れです。
    /// </summary>
    public static class ProductInfo
    {
        /// <summary>
        /// The live result table is shown and kept calculated while this is true.
        /// </summary>
        public static bool RealTimeCalculateVisible { get; set; }

        public static string ApplicationName
        {
            get { return "Futonkago"; }
        }

        /// <summary>
        /// The position of each step in the flow. Flow button i stands for the step whose value is
        /// i + 1.
        /// </summary>
        public static Dictionary<InputFlowType, int> GetInputFlowOrder()
        {
            Dictionary<InputFlowType, int> order = new Dictionary<InputFlowType, int>();
            for (InputFlowType type = InputFlowType.Start; type <= InputFlowType.Calculated; type++)
            {
                order.Add(type, (int)type - 1);
            }
            return order;
        }

        /// <summary>
        /// 入力の各段階の表示名です。
        /// </summary>
        public static Dictionary<InputFlowType, string> GetInputFlowDictionary()
        {
            Dictionary<InputFlowType, string> names = new Dictionary<InputFlowType, string>();
            names.Add(InputFlowType.Start, "スタート");
            names.Add(InputFlowType.SelectionBook, "設計施工条件");
            names.Add(InputFlowType.Structure, "函体の設計");
            names.Add(InputFlowType.CalculationModel, "検討モデル");
            names.Add(InputFlowType.BackSoil, "土圧の計算");
            names.Add(InputFlowType.Water, "水圧の計算");
            names.Add(InputFlowType.Fluid, "流体力と掃流力");
            names.Add(InputFlowType.CalculationConditions, "設計条件");
            names.Add(InputFlowType.CalculationResults, "計算結果");
            names.Add(InputFlowType.Calculated, "計算済み");
            return names;
        }
    }
}
