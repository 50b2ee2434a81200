namespace Dorlevel.Applications.FutonKago.Forms.ChildForms
{
	/// <summary>
	/// Step 1, 設計施工条件: the reference book, the kago method, the wall type and the earthquake case, which the later steps depend on.
	/// </summary>
	public class SelectionBookForm : InputPropertiesForm
	{
		public SelectionBookForm() : base("設計施工条件")
		{
			this.Name = "SelectionBookForm";
			this.Text = "設計施工条件";
			this.ClientSize = new System.Drawing.Size(364, 230);
		}
	}
}
