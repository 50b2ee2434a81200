namespace Dorlevel.Applications.FutonKago.Forms.ChildForms
{
	/// <summary>
	/// Step 5, 水位: the front ground and water heights, the back water height and the unit weights under water.
	/// </summary>
	public class WaterForm : InputPropertiesForm
	{
		public WaterForm() : base("水位")
		{
			this.Name = "WaterForm";
			this.Text = "水位";
		}
	}
}
