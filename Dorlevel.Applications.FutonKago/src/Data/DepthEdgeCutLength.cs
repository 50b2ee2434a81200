/*
 * Left and right cut lengths, in metres, for one row's ends.
 */
using System;

namespace Dorlevel.Applications.FutonKago.Data
{
	/// <summary>段の両端のカット長 (m)</summary>
	[Serializable]
	public class DepthEdgeCutLength
	{
		public double Left { get; set; }
		public double Right { get; set; }
	}
}
