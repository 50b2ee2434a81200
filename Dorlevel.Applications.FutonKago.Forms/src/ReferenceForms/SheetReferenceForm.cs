namespace Dorlevel.Applications.FutonKago.Forms.ReferenceForms
{
	/// <summary>
	/// Help dialog for the waterproof sheet (遮水シート) check of the calculation model step.
	/// </summary>
	public class SheetReferenceForm : ReferenceTextForm
	{
		public SheetReferenceForm() : base("遮水シート", "遮水シートは、かごの背面に張って、背面の水を前面の水と分けるものです。\r\n" +
				"かごを配置する計算方法で前面の水位を考慮する場合に使えます (網部一体ふとん籠擁壁工法を除く)。\r\n\r\n" +
				"遮水シートを使うと背面の水位を考慮し、背面の水位 H2 を入力します。\r\n" +
				"・かごの重量: 最前列のかごと、その背面のかごを分け、それぞれの水位で水中重量を求めます。\r\n" +
				"・土圧: 背面土の水位を前面の水位 Df + Hd ではなく H2 とします。\r\n" +
				"・水圧: 前面は Df + Hd まで、背面は H2 までの水圧とします。\r\n" +
				"・掃流力: 水深を H2 - Df とします。\r\n" +
				"・数量: 材料表に遮水シートを加えます。", 190)
		{
		}
	}
}
