namespace Dorlevel.Applications.FutonKago.Forms.ChildForms
{
	/// <summary>
	/// Step 2, 函体の設計: the baskets, their layout along the wall and in depth, the wall shape of a
	/// virtual wall, the back border of a free placement, and the material names of the quantities.
	/// </summary>
	public class KagoLayoutForm : InputPropertiesForm
	{
		public KagoLayoutForm() : this("函体の設計")
		{
		}

		protected KagoLayoutForm(params string[] categories) : base(categories)
		{
			this.Name = "KagoLayoutForm";
			this.Text = "函体の設計";
		}
	}
}
