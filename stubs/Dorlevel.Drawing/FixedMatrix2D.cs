// Stand-in for the maker's drawing library Dorlevel.Drawing.Matrix: a 2D transform made of a scale and an offset.
using System;
using System.Drawing;
using Dorlevel.Geometry;

namespace Dorlevel.Drawing.Matrix
{
	public interface IFixedMatrix2D
	{
		Vector Scale { get; set; }
		Vector Offset { get; set; }

		/// <summary>True when y grows downwards in the target (a screen): y' = Offset.Y - y * Scale.Y.</summary>
		bool InvertsY { get; }

		T TransformPoint<T>(Vector point);
		T TransformPoint<T>(double x, double y);
		double TransformWidth(double width);
		double TransformHeight(double height);
	}

	/// <summary>x' = x * Scale.X + Offset.X; y' = y * Scale.Y + Offset.Y, or Offset.Y - y * Scale.Y when InvertsY.</summary>
	public class FixedMatrix2D : IFixedMatrix2D
	{
		private Vector _scale = new Vector(1d, 1d);
		private Vector _offset = new Vector(0d, 0d);

		public FixedMatrix2D()
		{
		}

		public FixedMatrix2D(bool invertsY)
		{
			InvertsY = invertsY;
		}

		public FixedMatrix2D(FixedMatrix2D source)
		{
			_scale = new Vector(source.Scale.X, source.Scale.Y);
			_offset = new Vector(source.Offset.X, source.Offset.Y);
			InvertsY = source.InvertsY;
		}

		public Vector Scale
		{
			get { return _scale; }
			set { _scale = new Vector(value.X, value.Y); }
		}

		public Vector Offset
		{
			get { return _offset; }
			set { _offset = new Vector(value.X, value.Y); }
		}

		public bool InvertsY { get; }

		public T TransformPoint<T>(Vector point)
		{
			return TransformPoint<T>(point.X, point.Y);
		}

		public T TransformPoint<T>(double x, double y)
		{
			double tx = x * _scale.X + _offset.X;
			double ty = InvertsY ? _offset.Y - y * _scale.Y : y * _scale.Y + _offset.Y;
			object result;
			if (typeof(T) == typeof(PointF))
			{
				result = new PointF((float)tx, (float)ty);
			}
			else if (typeof(T) == typeof(Point))
			{
				result = new Point((int)Math.Round(tx), (int)Math.Round(ty));
			}
			else
			{
				result = new Vector(tx, ty);
			}
			return (T)result;
		}

		public double TransformWidth(double width)
		{
			return width * Math.Abs(_scale.X);
		}

		public double TransformHeight(double height)
		{
			return height * Math.Abs(_scale.Y);
		}
	}
}
