/*
 * Builds the material quantity table for the selected reference book, along with the helpers that
 * count sheets and units from the placement grid. GetCadMaterialTable first writes back into its
 * input: it may recompute m3PerKago and, for bag books, replace L. It then has calcQuantity or
 * calcQuantityTMY fill per-depth quantity lists and turns their sums into rows: a structure row,
 * then either a contents row and an optional water-shield sheet row, or three TMY rows scaled by
 * correction factors. getXlsxInfo reduces the DepthExist grid, indexed by depth, tier and column,
 * to per-depth used counts or lengths and removal totals, which countWaterSheet reads for full-set
 * Jakago sheet areas. GetCalculatableBlockPlacement validates the tier count for manual placement,
 * and CalcGammaD averages two unit weights over the width.
 */
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Esty;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorlevel.Applications.FutonKago.Calc
{
    public partial class FutonKagoCalculator
    {
        /// <summary>
        /// Because values is modified before anything is computed, the caller's data object keeps
        /// the recomputed m3PerKago and any replaced L. Rows are added in a fixed order, structure
        /// row first. The sheet row reads the structure row back by type, so it must come after it.
        /// </summary>
        public MaterialTable GetCadMaterialTable(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
        {
            // Recomputed before the quantity helpers run, so any later read of m3PerKago in this
            // call sees the new value.
            if (values.AutoCalculateBagMaterialVolume)
                values.m3PerKago = CalcM3PerKago(values);

            // The helper chosen below fills these lists by reference, and only their sums are used
            // here. A list the chosen helper does not fill stays empty and sums to 0, such as
            // sheetQuantity on the TMY path or contentQuantityTMY on the other path.
            List<double> quantity = new List<double>();
            List<double> contentQuantity = new List<double>();
            List<double> contentQuantityTMY = new List<double>();
            List<double> nonwovenQuantityTMY = new List<double>();
            List<double> sheetQuantity = new List<double>();

            // For Rubblenet and Donou with AutoCalculateL, L is set equal to B before the
            // quantities and the dimension string are built. A bag with B 1.0 therefore shows
            // L1000 whatever L held before.
            if (values.ReferenceBook == ReferencesBookType.Rubblenet || values.ReferenceBook == ReferencesBookType.Donou)
                if (values.AutoCalculateL)
                    values.L = values.B;

            // TMY uses its own helper, which fills the two TMY-only lists instead of
            // sheetQuantity.
            if (values.ReferenceBook != ReferencesBookType.TMY)
                calcQuantity(values, result, ref quantity, ref contentQuantity, ref sheetQuantity);
            else
                calcQuantityTMY(values, ref quantity, ref contentQuantity
                                      , ref contentQuantityTMY, ref nonwovenQuantityTMY);

            MaterialTable mt = new MaterialTable();
            // The structure row is always the first row in the table, and its four text fields
            // come from the per-book lookups below.
            MaterialTableRow gaboro = new MaterialTableRow(MaterialTableType.構造物);

            // The indexer throws KeyNotFoundException for a reference book missing here. All four
            // lookups must list the same keys. Every entry, including the dimension strings, is
            // built even though only one is read.
            var typeNames = new Dictionary<ReferencesBookType, string>
            {
                { ReferencesBookType.Dourodokou, values.kagoTypeName },
                { ReferencesBookType.Donou, "大型土のう" },
                { ReferencesBookType.Rubblenet, "袋材" },
                { ReferencesBookType.Jakago, "かご" },
                { ReferencesBookType.TMY, "テラメッシュ材料セット" },
            };
            // Dourodokou takes its name, standard, unit and number text from the kago fields in
            // values, while the other books use fixed text or values computed here.
            gaboro.TypeName = typeNames[values.ReferenceBook];

            // Bag and basket standards multiply H, B and L by 1000 and use default formatting, so
            // H 0.5, B 1.0 and L 1.0 give H500×B1000×L1000. The TMY string keeps the raw values
            // with one to three decimals, so L 2 gives W2.0 and 1.2345 gives 1.235.
            var standards = new Dictionary<ReferencesBookType, string>
            {
                { ReferencesBookType.Dourodokou, values.kagoStandardName },
                { ReferencesBookType.Donou ,      "H" + (values.H * 1000).ToString() + "×B" + (values.B * 1000).ToString() + "×L" + (values.L * 1000).ToString() },
                { ReferencesBookType.Rubblenet ,  "H" + (values.H * 1000).ToString() + "×B" + (values.B * 1000).ToString() + "×L" + (values.L * 1000).ToString() },
                { ReferencesBookType.Jakago,      "H" + (values.H * 1000).ToString() + "×B" + (values.B * 1000).ToString() + "×L" + (values.L * 1000).ToString() },
                { ReferencesBookType.TMY ,        "W" + values.L.ToString("0.0##") + "×H" + values.H.ToString("0.0##") + "×b" + values.BG.ToString("0.0##") + "×B" + values.B.ToString("0.0##") },
            };
            gaboro.Standard = standards[values.ReferenceBook];

            var units = new Dictionary<ReferencesBookType, string>
            {
                { ReferencesBookType.Dourodokou, values.kagoUnitName },
                { ReferencesBookType.Donou ,            "袋" },
                { ReferencesBookType.Rubblenet ,        "袋" },
                { ReferencesBookType.Jakago,            "m" },
                { ReferencesBookType.TMY ,              "セット" },
            };
            gaboro.Unit = units[values.ReferenceBook];

            // Sum of every entry the quantity helper produced, shown with one decimal. Dourodokou
            // does not use it and shows kagoNumber instead.
            string GaboroQuantity = quantity.Sum().ToString("0.0");
            var numbers = new Dictionary<ReferencesBookType, string>
            {
                { ReferencesBookType.Dourodokou, values.kagoNumber },
                { ReferencesBookType.Donou ,      GaboroQuantity },
                { ReferencesBookType.Rubblenet,    GaboroQuantity },
                { ReferencesBookType.Jakago,       GaboroQuantity },
                { ReferencesBookType.TMY ,         GaboroQuantity },
            };
            gaboro.Number = numbers[values.ReferenceBook];
            gaboro.Note = "";
            mt.Add(gaboro);

            // Each of the four non-TMY books gets a contents row here, while the TMY rows are
            // built in the separate block below.
            if (values.ReferenceBook == ReferencesBookType.Dourodokou || values.ReferenceBook == ReferencesBookType.Donou
             || values.ReferenceBook == ReferencesBookType.Rubblenet || values.ReferenceBook == ReferencesBookType.Jakago)
            {

                // 中詰め材
                MaterialTableRow contents = new MaterialTableRow(MaterialTableType.中詰材);
                contents.TypeName = "中詰め材";
                contents.Standard = values.kagoContentsStandardName;
                contents.Unit = "m3";
                switch (values.ReferenceBook)
                {
                    // Bag books show the plain sum, and the note gives the per-bag volume from
                    // perContent.
                    case ReferencesBookType.Donou:
                    case ReferencesBookType.Rubblenet:
                        contents.Number = contentQuantity.Sum().ToString("0.0");
                        contents.Note = "1袋当り : " + perContent(values).ToString("0.000") + " m3";
                        break;
                    // Basket contents are scaled by 1 + TumeK and passed to RoundOff with one
                    // place. For example, a sum of 12.34 with TumeK 0.05 gives 12.957 before
                    // rounding.
                    case ReferencesBookType.Jakago:
                        BugaJakago jbuga = values.TankaSetting.Jakago;

                        double jvalue = MathUtils.RoundOff(contentQuantity.Sum() * (1.0 + jbuga.TumeK), 1);
                        contents.Number = jvalue.ToString("0.0");

                        // The sign is printed apart from the absolute value, so TumeK -0.05 reads
                        // as 補正係数 1 - 0.05 rather than 1 + -0.05.
                        string jfugo = jbuga.TumeK >= 0 ? " + " : " - ";
                        contents.Note = "1m当り : " + perContent(values).ToString("0.000") +
                                        " m3 (補正係数 1" + jfugo + "" + Math.Abs(jbuga.TumeK).ToString("0.00") + " )";
                        break;
                    // Reached by Dourodokou, which gets the plain sum and an empty note.
                    default:
                        contents.Number = contentQuantity.Sum().ToString("0.0");
                        contents.Note = "";
                        break;

                }

                mt.Add(contents);

                // The sheet row is added only for the four non-TMY books and only when the water
                // shield is enabled.
                if (values.ConsidersWaterShield)
                {
                    //遮水シート
                    MaterialTableRow sheetAssy = new MaterialTableRow(MaterialTableType.遮水シート);
                    List<double> sheetsWidth = new List<double>();
                    List<double> sheetsPer = new List<double>();
                    // getSheetSize fills the per-unit sheet areas that the note below reads.
                    getSheetSize(values, result, ref sheetsWidth, ref sheetsPer);

                    // The total sheet area comes from sheetQuantity, which calcQuantity filled,
                    // not from the lists getSheetSize just filled.
                    sheetAssy.Number = MathUtils.RoundOff(sheetQuantity.Sum()).ToString("0.0");
                    sheetAssy.TypeName = "遮水シート";
                    
                    sheetAssy.Standard = values.sheetStandardName;
                    sheetAssy.Unit = "m2";

                    // Takes the structure row's unit, giving for example 1袋 for bag books or 1m
                    // for Jakago. That row must already be in mt, or GetRow has nothing to return.
                    string baseUnit = "1" + mt.GetRow(MaterialTableType.構造物).Unit;

                    // Index 1 is shown as the per-unit area and index 0 as the first tier. When
                    // the wall type is not Free, sheetsPer must hold at least two entries. A
                    // Free wall gets an empty note.
                    sheetAssy.Note = values.RetainingWall != RetainingWallType.Free
                                   ? baseUnit + "当り : " + sheetsPer[1].ToString("0.000") + " m2 (1段目 " +
                                     sheetsPer[0].ToString("0.000") + " m2)"
                                   : "";

                    mt.Add(sheetAssy);
                }

            }
            // All three TMY rows follow one pattern: a list sum times 1 + K, rounded, with the
            // per-set value and the signed factor in the note.
            if (values.ReferenceBook == ReferencesBookType.TMY)
            {
                BugaTMY tbuga = values.TankaSetting.TMY;
                // perContentTMY must return at least three values, read as indexes 0, 1 and 2 for
                // stone, mesh-zone fill and nonwoven.
                List<double> quantitySet = perContentTMY(values);

                // 詰石
                double K1 = tbuga.GetValue(BugaTMY.EPrmTMY.TumeK);
                double fac1 = 1.0 + K1;
                MaterialTableRow tumeishi = new MaterialTableRow(MaterialTableType.TMY詰め石);
                tumeishi.TypeName = "詰石";
                tumeishi.Standard = values.TMYContentsName;
                tumeishi.Unit = "m3";
                // Stone uses contentQuantity, so a sum of 20.0 with K1 0.1 gives 22.0. RoundOff is
                // called here without a place count, unlike the Jakago contents row.
                double value1 = MathUtils.RoundOff(contentQuantity.Sum() * fac1);
                tumeishi.Number = value1.ToString("0.0");
                string fugo1 = K1 >= 0 ? " + " : " - ";
                tumeishi.Note = "1セット当り : " + quantitySet[0].ToString("0.000") +
                                " m3 (補正係数 1" + fugo1 + "" + Math.Abs(K1).ToString("0.00") + " )";
                mt.Add(tumeishi);

                // 網部盛土
                double K2 = tbuga.GetValue(BugaTMY.EPrmTMY.MeshZoneK);
                double fac2 = 1.0 + K2;
                MaterialTableRow mojoSet = new MaterialTableRow(MaterialTableType.TMY網部盛土);
                mojoSet.TypeName = "網部盛土";
                mojoSet.Standard = values.TMYMeshZoneName;
                mojoSet.Unit = "m3";
                // Mesh-zone fill is summed from contentQuantityTMY, which only calcQuantityTMY
                // fills.
                double value2 = MathUtils.RoundOff(contentQuantityTMY.Sum() * fac2);
                mojoSet.Number = value2.ToString("0.0");
                string fugo2 = K2 >= 0 ? " + " : " - ";
                mojoSet.Note = "1セット当り : " + quantitySet[1].ToString("0.000") +
                                " m3 (補正係数 1" + fugo2 + "" + Math.Abs(K2).ToString("0.00") + " )";
                mt.Add(mojoSet);

                // 不織布
                double K3 = tbuga.GetValue(BugaTMY.EPrmTMY.NonwovenK);
                double fac3 = 1.0 + K3;
                MaterialTableRow fuSyokufu = new MaterialTableRow(MaterialTableType.TMY不織布);
                fuSyokufu.TypeName = "不織布";
                fuSyokufu.Standard = values.TMYNonwovenName;
                fuSyokufu.Unit = "m2";
                // Nonwoven is an area, summed from nonwovenQuantityTMY and shown in m2 rather than
                // m3.
                double value3 = MathUtils.RoundOff(nonwovenQuantityTMY.Sum() * fac3);
                fuSyokufu.Number = value3.ToString("0.0");
                string fugo3 = K3 >= 0 ? " + " : " - ";
                fuSyokufu.Note = "1セット当り : " + quantitySet[2].ToString("0.000") +
                                 " m2 (補正係数 1" + fugo3 + "" + Math.Abs(K3).ToString("0.00") + " )";
                mt.Add(fuSyokufu);
            }


            return mt;
        }

        /// <summary>
        /// Any method other than Manual returns true with an empty message. The minimum and maximum
        /// checks cannot both fail, so at most one message is set. For example, N 25 with Jakago
        /// fails only the 20-tier limit. Dourodokou and TMY are checked only against the minimum of
        /// 2.
        /// </summary>
        public static bool GetCalculatableBlockPlacement(FutonKagoApplicationData data, out string errorMessage)
        {
            bool isOK = true;
            errorMessage = "";

            if (data.KagoMethod != KagoMethodType.Manual)
                return true;

            // An N of 0 or 1 fails for every book.
            if (data.N < 2)
            {
                errorMessage = "かごの段数を2段以上にして下さい。";
                isOK = false;
            }

            if (data.ReferenceBook == ReferencesBookType.Donou && data.N > 10)
            {
                errorMessage = "かごの段数を10段以内にして下さい。";
                isOK = false;
            }
            if (data.ReferenceBook == ReferencesBookType.Rubblenet || data.ReferenceBook == ReferencesBookType.Jakago)
            {
                if (data.N > 20)
                {
                    errorMessage = "かごの段数を20段以内にして下さい。";
                    isOK = false;
                }
            }

            return isOK;
        }

        /// <summary>
        /// Returns one sheet area per depth entry, or a single 0 when the water shield is off.
        /// Full-set Jakago uses the lengths from getXlsxInfo, and every other combination counts
        /// first-tier units. sheetsWidth needs an entry for each depth visited.
        /// </summary>
        public List<double> countWaterSheet(FutonKagoApplicationData dat, FutonKagoApplicationResultData resDat, List<double> sheetsWidth)
        {
            List<double> outputQuantity = new List<double>();
            if (!dat.ConsidersWaterShield)
            {
                outputQuantity.Add(0);
                return outputQuantity;
            }

            switch (dat.QuantityUnit)
            {
                case QuantityUnitType.FullSet:
                    // Only Jakago returns from this switch. Other books leave through the break
                    // and reach the per-unit count below.
                    switch (dat.ReferenceBook)
                    {
                        case ReferencesBookType.Jakago:
                            List<int> cColumn = new List<int>();
                            List<double> fColumn = new List<double>();
                            List<double> stageTotalRemove = new List<double>();
                            List<double> stageFrontRemove = new List<double>();

                            getXlsxInfo(dat, ref cColumn, ref fColumn
                                       , ref stageTotalRemove, ref stageFrontRemove);


                            for (int i = 0; i < fColumn.Count; i++)
                            {
                                double sheetWidth = sheetsWidth[i];
                                // The first-tier used length is the total used length minus the
                                // length removed from the front tier, times the sheet width plus
                                // H. For example, (10 - 2) * (1.5 + 0.5) gives 16.
                                double matsum = (fColumn[i] - stageFrontRemove[i]) * (sheetWidth + dat.H);

                                outputQuantity.Add(MathUtils.RoundOff(matsum));
                            }

                            return outputQuantity;
                    }
                    break;
            }

            // Counts only tier 0 of each depth. For example, 3 present units with sheet width 1.5,
            // H 0.5 and L 1.0 give a per-sheet area of 2.0 and a depth total of 6.0.
            for (int i = 0; i < dat.DepthExist.Count; i++)
            {
                double value = 0;
                double sheetWidth = sheetsWidth[i];

                int count = 0;
                // The per-sheet area is rounded to DecimalPointRounding before the multiplication,
                // so the total is the count times the rounded value.
                double _perSheetSqre = MathUtils.RoundOff((sheetWidth + dat.H) * dat.L, DecimalPointRounding);
                foreach (var item in dat.DepthExist[i][0])
                {
                    if (item)
                        count++;
                }
                value = MathUtils.RoundOff(count * _perSheetSqre);

                outputQuantity.Add(value);
            }

            return outputQuantity;
        }

        /// <summary>
        /// Appends to the lists passed in, and later steps index them by depth, so they must start
        /// empty. cColumn copies RowN, and what else gets filled depends on QuantityUnit and the
        /// book. Per10m fills only cColumn and fColumn, and full-set Dourodokou returns with only
        /// cColumn filled.
        /// </summary>
        public void getXlsxInfo(FutonKagoApplicationData _appData
                               , ref List<int> cColumn, ref List<double> fColumn
                               , ref List<double> stageTotalRemove
                               , ref List<double> stageFrontRemove)
        {
            for (int i = 0; i < _appData.RowN.Count(); i++)
            {
                cColumn.Add(_appData.RowN[i]);
            }
            // For Donou with a bottom block, one extra unit is added to the first depth's count,
            // so RowN must not be empty in that case.
            if (_appData.ReferenceBook == ReferencesBookType.Donou)
            {
                if(_appData.AddBottomBlock)
                    cColumn[0]+= 1;

            }

            switch (_appData.QuantityUnit)
            {
                case QuantityUnitType.Per10m:
                    double value = 0;
                    switch (_appData.ReferenceBook)
                    {
                        case ReferencesBookType.Donou:
                        case ReferencesBookType.Rubblenet:
                        case ReferencesBookType.TMY:
                            // Gives units per 10: for example, L 1.5 gives 10 / 1.5 rounded to two
                            // places, which is 6.67. Jakago is counted by length, so its value is
                            // 10, and Dourodokou stays 0.
                            value = MathUtils.RoundOff(10.0 / _appData.L, 2);
                            break;
                        case ReferencesBookType.Jakago:
                            value = 10;
                            break;
                        default:
                            break;
                    }

                    //使用数取得
                    for (int i = 0; i < _appData.RowN.Count(); i++)
                    {
                        // The same value is repeated once for each RowN entry.
                        fColumn.Add(value);
                    }
                    break;
                case QuantityUnitType.FullSet:
                    switch (_appData.ReferenceBook)
                    {
                        default:
                            return;
                        case ReferencesBookType.Donou:
                        case ReferencesBookType.Rubblenet:
                        case ReferencesBookType.TMY:
                            // For each depth j, fColumn[j] counts the columns holding a unit in
                            // any tier, and the two removal lists count the missing tiers in those
                            // columns.
                            for (int j = 0; j < _appData.DepthExist.Count; j++)
                            {
                                fColumn.Add(0);

                                stageTotalRemove.Add(0);
                                stageFrontRemove.Add(0);


                                // The column count comes from tier 0, so every tier of the depth
                                // needs at least that many entries.
                                for (int i = 0; i < _appData.DepthExist[j][0].Count; i++)
                                {
                                    bool isExisted = false;
                                    int colCount = 0; //カウント
                                    for (var k = 0; k < _appData.DepthExist[j].Count; k++)
                                    {
                                        colCount++;
                                        if (_appData.DepthExist[j][k][i])
                                        {
                                            isExisted = true;
                                        }
                                        else if (!_appData.DepthExist[j][k][i])
                                        {
                                            //削除回数と削除が行われた回数
                                            // エクセルだと完全カット数
                                            stageTotalRemove[j]++;
                                            if (k == 0)
                                            {
                                                // 0段目の場合は手前側カット回数
                                                stageFrontRemove[j]++;
                                            }
                                        }
                                    }

                                    // A wholly empty column takes back what it added, colCount
                                    // from the total and one from the front, so it contributes
                                    // nothing. For example, tiers [true, false, false] add 1 to
                                    // fColumn and 2 to the total. Tiers [false, true] add 1 to the
                                    // total and 1 to the front, and [false, false] net to zero.
                                    if (isExisted)
                                    {
                                        //袋材は１段あればカウント
                                        fColumn[j] += 1;
                                    }
                                    else
                                    {
                                        stageTotalRemove[j] -= colCount;
                                        stageFrontRemove[j] -= 1;
                                    }
                                }
                            }
                            return;
                        // Jakago works in lengths rather than counts; they are computed in decimal
                        // and converted to double only when stored.
                        case ReferencesBookType.Jakago:

                            decimal jakagoOneLengthMeter = (decimal)_appData.DepthLength;
                            decimal jakagoOnemMeter = (decimal)_appData.L;

                            // Makes one pass per RowN entry, so DepthExist and DepthEdgeCut need
                            // at least as many entries.
                            int jakagoDepthCount = _appData.RowN.Count();


                            for (int i = 0; i < jakagoDepthCount; i++)
                            {
                                fColumn.Add(0);
                                stageFrontRemove.Add(0);
                                stageTotalRemove.Add(0);

                                List<List<bool>> existStageInfo = _appData.DepthExist[i];
                                // The cut window runs from Left up to DepthLength minus Right.
                                decimal jakagoEdgeLeft = (decimal)_appData.DepthEdgeCut[i].Left;
                                decimal jakagoEdgeRight = (decimal)_appData.DepthLength - (decimal)_appData.DepthEdgeCut[i].Right;


                                // A crossed or empty window resets both bounds to 0. With cutting
                                // enabled, every segment then clamps to zero length and the depth
                                // contributes nothing.
                                if (jakagoEdgeLeft >= jakagoEdgeRight)
                                {
                                    jakagoEdgeRight = jakagoEdgeLeft = 0;
                                }

                                List<bool> usedColumns = new List<bool>();
                                List<decimal> lengthOfEachMeter = new List<decimal>();

                                //度、長さ中を0で初期化
                                usedColumns = Enumerable.Repeat(false, existStageInfo[0].Count).ToList();
                                lengthOfEachMeter = Enumerable.Repeat(decimal.Zero, existStageInfo[0].Count).ToList();



                                //縦幅取得のため１段目から回す
                                for (int j = 0; j < 1; j++)
                                {
                                    List<bool> eachstage = existStageInfo[j];
                                    decimal myOffset = _appData.calcJakagoDepthOffset(i);

                                    for (int k = 0; k < eachstage.Count; k++)
                                    {
                                        //分割地点
                                        decimal StartLength = myOffset + jakagoOnemMeter * (decimal)k;
                                        decimal EndLength = StartLength + jakagoOnemMeter;

                                        if (StartLength < 0)
                                            StartLength = 0;
                                        if (EndLength > jakagoOneLengthMeter)
                                            EndLength = jakagoOneLengthMeter;

                                        //のり尻カット対応
                                        if (_appData.DepthEdgeCutEnable)
                                        {
                                            if (StartLength < jakagoEdgeLeft) { StartLength = jakagoEdgeLeft; }
                                            if (EndLength > jakagoEdgeRight) { EndLength = jakagoEdgeRight; }
                                        }

                                        decimal kisa = EndLength - StartLength;
                                        // A negative span, left when clipping pushes the start
                                        // past the end, is stored as 0.
                                        lengthOfEachMeter[k] = Math.Max(kisa, 0);


                                    } // for k


                                } // for j１段目取得

                                // Marks column k in usedColumns when any tier has a unit
                                // there whose clipped segment is non-empty. Columns whose segment
                                // is cut away entirely stay false and add no length below.
                                for (int j = 0; j < existStageInfo.Count; j++)
                                {
                                    List<bool> eachstageMain = existStageInfo[j];
                                    decimal myOffset = _appData.calcJakagoDepthOffset(i);
                                    for (int k = 0; k < eachstageMain.Count; k++)
                                    {

                                        if (eachstageMain[k])//あったら処理
                                        {
                                            // Repeats the first-tier segment calculation for every
                                            // tier that holds a unit in this column.
                                            decimal StartLength = myOffset + jakagoOnemMeter * (decimal)k;
                                            decimal EndLength = StartLength + jakagoOnemMeter;
                                            if (StartLength < 0)
                                                StartLength = 0;
                                            if (EndLength > jakagoOneLengthMeter)
                                                EndLength = jakagoOneLengthMeter;

                                            if (_appData.DepthEdgeCutEnable)
                                            {
                                                if (StartLength < jakagoEdgeLeft) { StartLength = jakagoEdgeLeft; }
                                                if (EndLength > jakagoEdgeRight) { EndLength = jakagoEdgeRight; }
                                            }

                                            if (StartLength < EndLength)
                                            {
                                                usedColumns[k] = true;
                                            }

                                        }

                                    }
                                }


                                decimal jkColumnG = 0;
                                decimal jkColumnH = 0;
                                decimal jkColumnI = 0;

                                for (int j = 0; j < usedColumns.Count; j++)
                                {
                                    if (usedColumns[j])
                                    {
                                        jkColumnI = jkColumnI + lengthOfEachMeter[j];

                                        for (int k = 0; k < existStageInfo.Count; k++)
                                        {
                                            // Reads DepthExist[i] directly, which is the same list
                                            // as existStageInfo.
                                            if (!_appData.DepthExist[i][k][j])
                                            {
                                                jkColumnG = jkColumnG + lengthOfEachMeter[j];

                                                if (k == 0)
                                                {
                                                    jkColumnH = jkColumnH + lengthOfEachMeter[j];
                                                }
                                            }
                                        }
                                    }
                                }

                                // Each total goes through RoundOff as a double. countWaterSheet
                                // reads the results as fColumn and stageFrontRemove.
                                fColumn[i] = MathUtils.RoundOff((double)jkColumnI);

                                stageFrontRemove[i] = MathUtils.RoundOff((double)jkColumnH);
                                stageTotalRemove[i] = MathUtils.RoundOff((double)jkColumnG);
                            }
                            return;

                    }


            }

        }

        /// <summary>
        /// Width-weighted mean of GammaG over BG and GammaH over the remaining B - BG. For example,
        /// GammaG 20, BG 0.5, GammaH 18 and B 1.0 give (10 + 9) / 1.0 = 19. B must be nonzero.
        /// </summary>
        public static double CalcGammaD(FutonKagoApplicationData values)
        {
            double tpGamma = values.GammaG * values.BG
                           + values.GammaH * (values.B - values.BG);

            return MathUtils.RoundOff(tpGamma / values.B);
        }




    }
}
