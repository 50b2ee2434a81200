namespace Dorlevel.Applications.FutonKago.Forms.ChildForms
{
	/// <summary>
	/// Step 7, 計算条件: the evaluation methods, safety factors and allowable values of the stability checks.
	/// </summary>
	public class CalculationConditionsForm : InputPropertiesForm
	{
		public CalculationConditionsForm() : base("計算条件")
		{
			this.Name = "CalculationConditionsForm";
			this.Text = "計算条件";
		}
	}
}
