using System;
using System.Collections.Generic;
using System.Linq;
using Dorlevel.Geometry;
using Dorlevel.Applications.FutonKago.Data;

namespace Dorlevel.Applications.FutonKago.Calc
{
	/// <summary>
	/// 任意配置 (RetainingWallType.Free) のかごの配置。The baskets stand in front of the back
	/// border line (the face of the existing structure), row i holding RowN[i] baskets whose back
	/// touches the line. The result is ordered like KagoPlacementPolygons: bottom row first, front
	/// to back, vertices front-bottom, front-top, back-top, back-bottom.
	/// </summary>
	public static class FreeBlocksMaker
	{
		private const double Tolerance = 1E-06;

		/// <summary>1次配置: 各段を背面境界線に接して並べる</summary>
		public static List<Polygon> MakePlacement1st(FutonKagoApplicationData data)
		{
			var blocks = new List<Polygon>();
			double top = data.BackBorderLine.Last().Y;
			for (int i = 0; i < data.RowN.Length; i++)
			{
				double y0 = data.H * i;
				if (y0 >= top - Tolerance)
				{
					break;
				}
				// The row may not cut into the line anywhere over its own height.
				double back = Math.Min(BorderX(data.BackBorderLine, y0), BorderX(data.BackBorderLine, Math.Min(y0 + data.H, top)));
				for (int k = 0; k < data.RowN[i]; k++)
				{
					blocks.Add(MakeBlock(back - (data.RowN[i] - k) * data.B, y0, data.B, data.H));
				}
			}
			return blocks;
		}

		/// <summary>2次配置: CutTopBlocks のとき背面境界線の天端より上に出る段を除く</summary>
		public static List<Polygon> MakePlacement2nd(FutonKagoApplicationData data)
		{
			double top = data.BackBorderLine.Last().Y;
			return data.FirstAutoPlacementBlocks
				.Where(p => !data.CutTopBlocks || p[1].Y <= top + Tolerance)
				.Select(p => DeepCopyUtils.DeepCopy(p))
				.ToList();
		}

		/// <summary>3次配置: 上の段の前端のかごが中心で支えられるよう、下の段の前にかごを足す</summary>
		public static List<Polygon> AddBlocks(FutonKagoApplicationData data)
		{
			var rows = data.SecondAutoPlacementBlocks
				.GroupBy(p => (int)Math.Round(p[0].Y / data.H))
				.OrderBy(g => g.Key)
				.Select(g => g.Select(p => DeepCopyUtils.DeepCopy(p)).ToList())
				.ToList();
			for (int i = rows.Count - 1; i > 0; i--)
			{
				double supported = rows[i].Min(p => p[0].X) + data.B / 2d;
				var below = rows[i - 1];
				double front = below.Min(p => p[0].X);
				while (front > supported + Tolerance)
				{
					front -= data.B;
					below.Add(MakeBlock(front, below[0][0].Y, data.B, data.H));
				}
			}
			return rows.SelectMany(r => r.OrderBy(p => p[0].X)).ToList();
		}

		private static Polygon MakeBlock(double x, double y, double b, double h)
		{
			return new Polygon { new Vector(x, y), new Vector(x, y + h), new Vector(x + b, y + h), new Vector(x + b, y) };
		}

		/// <summary>高さ y での背面境界線の X (段差では手前側)</summary>
		private static double BorderX(List<Vector> line, double y)
		{
			if (y <= line[0].Y)
			{
				return line[0].X;
			}
			double x = double.MaxValue;
			for (int j = 0; j < line.Count - 1; j++)
			{
				var a = line[j];
				var b = line[j + 1];
				if (Math.Min(a.Y, b.Y) - Tolerance <= y && y <= Math.Max(a.Y, b.Y) + Tolerance)
				{
					x = Math.Min(x, Math.Abs(b.Y - a.Y) < Tolerance ? Math.Min(a.X, b.X) : a.X + (b.X - a.X) * (y - a.Y) / (b.Y - a.Y));
				}
			}
			return x == double.MaxValue ? line.Last().X : x;
		}
	}
}
