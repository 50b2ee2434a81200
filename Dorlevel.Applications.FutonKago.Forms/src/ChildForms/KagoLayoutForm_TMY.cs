namespace Dorlevel.Applications.FutonKago.Forms.ChildForms
{
	/// <summary>
	/// Step 2 for the 網部一体ふとん籠擁壁工法 book: the layout of KagoLayoutForm, and below it the
	/// mesh part (網部) width and unit weights and the TMY material names.
	/// </summary>
	public class KagoLayoutForm_TMY : KagoLayoutForm
	{
		public KagoLayoutForm_TMY() : base("函体の設計", "網部一体")
		{
			this.Name = "KagoLayoutForm_TMY";
			this.Text = "函体の設計 (網部一体)";
		}
	}
}
