// Stand-in for the maker's CAD library Dorlevel.Cad: the point, the enums and the drawer interface the CAD export uses.
using System;

namespace Dorlevel.Cad
{
	/// <summary>用紙サイズ</summary>
	public enum PaperSize
	{
		A0,
		A1,
		A2,
		A3,
		A4
	}

	/// <summary>用紙の方向</summary>
	public enum PaperDirection
	{
		Landscape,					//横
		Portrait					//縦
	}

	/// <summary>線の種類</summary>
	public enum LineStyle
	{
		LT_SOLID,					//実線
		LT_DOT2						//二点鎖線
	}

	/// <summary>
	/// 文字の基準点。名前の左・中・右で横位置が決まり、縦はどれも文字の上端（文字は基準点から下に下がる）。
	/// </summary>
	public enum TextOffset
	{
		OffsetCC,
		OffsetCL,
		OffsetBR,
		TC,
		BL,
		MIDDLE,
		TOP_LEFT,
		RIGHT
	}

	/// <summary>寸法値の表し方。どちらもメートルの寸法をmmの数字で書く。</summary>
	public enum DimensionTextUnit
	{
		Meter,
		ToNoUnitString
	}

	/// <summary>図面座標の点[m]</summary>
	public class PosD
	{
		public double X;
		public double Y;

		public PosD()
		{
		}

		public PosD(double x, double y)
		{
			X = x;
			Y = y;
		}

		public PosD(PosD p)
		{
			X = p.X;
			Y = p.Y;
		}

		public static PosD operator +(PosD a, PosD b)
		{
			return new PosD(a.X + b.X, a.Y + b.Y);
		}

		public static PosD operator /(PosD a, double d)
		{
			return new PosD(a.X / d, a.Y / d);
		}

		/// <summary>反時計回りにrad回した点</summary>
		public PosD Rotate(double rad)
		{
			double cos = Math.Cos(rad), sin = Math.Sin(rad);
			return new PosD(X * cos - Y * sin, X * sin + Y * cos);
		}
	}

	/// <summary>一枚の図面をCr5genに描くもの</summary>
	public interface IcadDrawer
	{
		void Draw(Cr5gen gcr5, PaperSize size, PaperDirection dir, int scale);
	}
}
