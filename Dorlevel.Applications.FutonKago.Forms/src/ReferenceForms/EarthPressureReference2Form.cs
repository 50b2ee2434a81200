namespace Dorlevel.Applications.FutonKago.Forms.ReferenceForms
{
	/// <summary>
	/// Help dialog for the earthquake earth-pressure choice (地震時の土圧設定) of the calculation model step.
	/// </summary>
	public class EarthPressureReference2Form : ReferenceTextForm
	{
		public EarthPressureReference2Form() : base("地震時の土圧設定", "地震時の検討を行う場合に、地震時に用いる土圧を選びます。\r\n\r\n" +
				"常時土圧を使用\r\n" +
				"　地震時の検討でも、常時と同じ試行くさび法の土圧を用います。\r\n\r\n" +
				"地震時土圧を使用\r\n" +
				"　地震時合成角 θ = tan⁻¹ kh を考慮した試行くさび法の土圧を用います。\r\n" +
				"　粘着力 c がある場合は、粘着高 z = 2c / γ · tan(45° + φ/2) を考慮します。\r\n" +
				"　壁面摩擦角を φ から定める場合は、2φ/3 に代えて φ/2 とします。\r\n\r\n" +
				"背面土を考慮しない場合、または地震時の検討を行わない場合は選べません。", 200)
		{
		}
	}
}
