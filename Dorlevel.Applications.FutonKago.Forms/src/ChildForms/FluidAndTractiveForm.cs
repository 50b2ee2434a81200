namespace Dorlevel.Applications.FutonKago.Forms.ChildForms
{
	/// <summary>
	/// Step 6, 流体力と掃流力: the flow velocities and drag for the fluid force, the filling for the tractive force check.
	/// </summary>
	public class FluidAndTractiveForm : InputPropertiesForm
	{
		public FluidAndTractiveForm() : base("流体力と掃流力")
		{
			this.Name = "FluidAndTractiveForm";
			this.Text = "流体力と掃流力";
		}
	}
}
