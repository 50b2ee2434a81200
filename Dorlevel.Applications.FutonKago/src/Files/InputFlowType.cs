/*
 * Steps of input in order, numbered from 0 for None through 10 for Calculated.
 */
namespace Dorlevel.Applications.FutonKago.Files
{
	/// <summary>
	/// 入力の流れ
	/// </summary>
	public enum InputFlowType
	{
		None = 0,
		Start = 1,
		SelectionBook = 2,
		Structure = 3,
		CalculationModel = 4,
		BackSoil = 5,
		Water = 6,
		Fluid = 7,
		CalculationConditions = 8,
		CalculationResults = 9,
		Calculated = 10,
	}
}
